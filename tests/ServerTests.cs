/*
 * Tests of traffic to a local GameServer, whose Received list pairs each request path with its
 * body. Statistics are sent only when the setup enables them. Level start, level result and logged
 * errors each go out as their own stat/update batch, and friend scores are read from a friend's
 * campaigns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests
{
    /// <summary>
    /// Returns the bodies sent to one path, in the order they arrived.
    /// </summary>
    static List<string> Bodies(GameServer server, string path)
    {
        return server.Received.Where(r => r.Key == path).Select(r => r.Value).ToList();
    }

    [Fact]
    public void StartingALevelSendsTheUnauthorizedGameInitWhenStatisticsAreOn()
    {
        using (var server = new GameServer())
        {
            PlayHelper.Start(PlayHelper.Data("chain.json"), new GlobalSetup { statisticEnabled = true, serverAddress = server.Address });
            // The only request so far is a single GameUpdate carrying the device id and a GameInit
            // with token "unauthorized".
            string update = Assert.Single(Bodies(server, "stat/update"));
            Assert.StartsWith("{\"_t\":\"GameUpdate\",\"clientid\":\"" + GlobalSetup.deviceID + "\",\"stats\":[{\"_t\":\"GameInit\",\"token\":\"unauthorized\"", update);
            Assert.Single(server.Received);

            PlayHelper.Start(PlayHelper.Data("chain.json"), new GlobalSetup { statisticEnabled = true, levelOfStatistic = 1, serverAddress = server.Address });
            PlayHelper.Start(PlayHelper.Data("chain.json"), new GlobalSetup { statisticEnabled = false, serverAddress = server.Address });
            Debug.LogError("Not kept: statistics are off");
            // Neither later start, nor an error logged while statistics are off, adds a request.
            Assert.Single(server.Received);
        }
    }

    [Fact]
    public void FinishingALevelSendsItsResultAndALoggedErrorSendsAnErrorEventEachInABatchOfItsOwn()
    {
        using (var server = new GameServer())
        {
            PlayHelper.Start(PlayHelper.Data("win.json"), new GlobalSetup { statisticEnabled = true, serverAddress = server.Address });
            PlayHelper.Run("click Play");
            PlayHelper.Run("drag 0,0 0,1 0,2");
            PlayHelper.WaitForPopup();
            Debug.LogError("Something broke");

            List<string> updates = Bodies(server, "stat/update");
            // There are three batches: the start's GameInit, the LevelResult for the win, and the
            // ErrorEvent.
            Assert.Equal(3, updates.Count);
            Assert.Contains("\"stats\":[{\"_t\":\"LevelResult\",\"evnt\":\"level_win\"", updates[1]);
            Assert.Contains("\"score\":" + (int) The.gameLogic.score + ",\"stars\":3,\"win\":true", updates[1]);
            Assert.Contains("\"stats\":[{\"_t\":\"ErrorEvent\",\"errorType\":\"Error\",\"logString\":\"Something broke\"", updates[2]);
        }
    }

    [Fact]
    public void UpdateDataRequestPostsItsDataToTheUpdateAddress()
    {
        using (var server = new GameServer())
        {
            // Only the server address is set, and no level is started.
            The.setup = new GlobalSetup { serverAddress = server.Address };
            UpdateDataRequest request = UpdateDataRequest.GetUpdateDataRequest("{\"lives\":3}");
            Assert.Equal("{\"lives\":3}", request.data);
            // The request is posted before GetUpdateDataRequest returns.
            var received = Assert.Single(server.Received);
            Assert.Equal("account/updateData", received.Key);
            Assert.Equal("{\"_t\":\"UpdateDataRequest\",\"data\":\"{\\\"lives\\\":3}\"}", received.Value);
        }
    }

    [Fact]
    public void FriendsScoreIsFoundAndAMissingCampaignOrLevelGivesZero()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("chain.json"));
        var friend = new FriendInfo { friendInfoResponse = new FriendInfoResponse { campaigns = LevelsStatus.Deserialize("{\"levels\":{\"FirstCampaign\":{\"levelScores\":{\"2\":700}}}}") } };
        // The friend's score for level 2 of the first campaign is 700. A different level, a
        // different campaign, or a friend with no response each give 0.
        Assert.Equal(700, game.GetScore(friend, The.level));
        The.level.Index = 3;
        Assert.Equal(0, game.GetScore(friend, The.level));
        The.level.Campaign = Campaign.SecondCampaign;
        Assert.Equal(0, game.GetScore(friend, The.level));
        Assert.Equal(0, game.GetScore(new FriendInfo(), The.level));
    }
}
