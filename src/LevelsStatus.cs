/*
 * Tracks per-campaign level progress: LevelsStatus maps each campaign to a CampaignInfo holding
 * the highest level reached and the best score for each level. Both classes decode from JSON in
 * which campaign names and level numbers are object keys. LevelsStatus.AddScore creates a
 * campaign's entry on first use and passes the score on to CampaignInfo.AddScore, which keeps only
 * improvements.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelsStatus
{
    public Dictionary<Campaign, CampaignInfo> levels = new Dictionary<Campaign, CampaignInfo>();

    public LevelsStatus()
    {

    }
    
    public static LevelsStatus Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    public static LevelsStatus DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        LevelsStatus result = new LevelsStatus();
        JsonObject levelsJson = source.GetObject("levels");
        if (levelsJson != null)
        {
            result.levels = new Dictionary<Campaign, CampaignInfo>();
            // Keys are enum names; a key that fails to parse is logged and skipped.
            foreach (var pair in levelsJson)
            {
                // An empty key becomes Campaign.None; if two keys resolve to the same campaign,
                // Dictionary.Add throws.
                Campaign campaign = Campaign.None;
                try
                {
                    string enumStr = Utils.DecodeEncodedNonAsciiCharacters(pair.Key);
                    if (enumStr != String.Empty)
                        campaign = (Campaign)Enum.Parse(typeof(Campaign), enumStr);
                }
                catch (Exception e)
                {
                    Debug.LogError("Enum parse error " + e);
                    continue;
                }
                // A null object value gives a null CampaignInfo entry.
                CampaignInfo info = CampaignInfo.DeserializeJson(pair.Value.Obj);
                result.levels.Add(campaign, info);
            }
        }
 	    return result;
    }

    public void AddScore(Campaign campaign, int level, int score)
    {
        CampaignInfo campaignInfo;
        if (!this.levels.ContainsKey(campaign))
        {
            campaignInfo = new CampaignInfo();
            this.levels[campaign] = campaignInfo;
        }
        else
        {
            campaignInfo = this.levels[campaign];
        }
        campaignInfo.AddScore(level, score);
    }
};

public class CampaignInfo
{
    public int lastLevel = 0;
    public Dictionary<int, int> levelScores = new Dictionary<int, int>();

    public CampaignInfo()
    {

    }

    public static CampaignInfo Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    public static CampaignInfo DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        CampaignInfo result = new CampaignInfo();
        result.lastLevel = (int)source.GetLong("lastLevel");
        JsonObject scoresJson = source.GetObject("levelScores");
        if (scoresJson != null)
        {
            result.levelScores = new Dictionary<int, int>();
            foreach (var pair in scoresJson)
            {
                int levelIndex;
                // A leading plus sign is stripped. A key that TryParse rejects leaves levelIndex
                // at 0, so two such keys make Add throw. Example: "+5" gives 5, "abc" gives 0.
                int.TryParse(pair.Key.TrimStart(new[] {'+'}), out levelIndex);
                int score = (int) pair.Value.Long;
                result.levelScores.Add(levelIndex, score);
            }
        }
        return result;
    }

    /// <summary>
    /// lastLevel only rises. A score is stored only if it beats the stored one, with 0 assumed for
    /// a new level, so a score of 0 or less never creates an entry. Example: with {3:100},
    /// AddScore(3, 80) changes nothing and AddScore(2, 150) adds 2:150.
    /// </summary>
    public void AddScore(int level, int score)
    {
        if(level > this.lastLevel)
        {
            this.lastLevel = level;
        }
        int existing = 0;
        if(this.levelScores.ContainsKey(level))
        {
            existing = this.levelScores[level];
        }
        if(score > existing)
        {
            this.levelScores[level] = score;
        }
    }

    /// <summary>
    /// Pairs come in the dictionary's enumeration order, each written as key=value followed by two
    /// spaces.
    /// </summary>
    public override string ToString()
    {
        string levelScoresStr = String.Empty;
        foreach (var pair in this.levelScores)
        {
            levelScoresStr += String.Empty + pair.Key + "=" + pair.Value + "  ";         
        }
        return string.Format("Last level: {0}, levelScores count: {1}, levelScores: {2}", this.lastLevel, this.levelScores.Count, levelScoresStr);
    }
};
