/*
 * Tests for the server message types. They cover JSON round trips of the event classes, defaults
 * kept for unknown enum names, the time windows of CustomPrice and SpecialEvent, best-score
 * merging in LevelsStatus, and the serialized form of UpdateDataRequest.
 */
using System;
using Xunit;

public class ServerMessageTests
{
    /// <summary>
    /// Now is read once for the class. The test windows lie 1 to 120 seconds from it, so test run
    /// time does not change the results.
    /// </summary>
    static readonly long Now = Utils.UnixTimeMillis();

    [Fact]
    public void EventsDecodeTheirFieldsAndEncodeThemBack()
    {
        string special = "{\"_t\":\"SpecialEvent\",\"id\":12,\"eventType\":\"SALE_POPUP\",\"gameId\":\"jelly\",\"startFrom\":1000,\"startTo\":2000,\"place\":\"map\"}";
        // Serialize must reproduce the input exactly: the same field order, and fields absent from
        // the input, such as startTo for the sale, left out.
        Assert.Equal(special, SpecialEvent.Deserialize(special).Serialize());

        string sale = "{\"_t\":\"SaleEvent\",\"triggerData\":\"t\",\"offerData\":\"o\",\"cooldownHours\":24,\"durationHours\":2,\"id\":3,\"eventType\":\"SALE_POPUP\",\"gameId\":\"jelly\",\"startFrom\":5,\"place\":\"shop\"}";
        SaleEvent saleEvent = SaleEvent.Deserialize(sale);
        Assert.Equal(24, saleEvent.cooldownHours);
        Assert.Equal(sale, saleEvent.Serialize());

        string challenge = "{\"_t\":\"ChallengeEvent\",\"levels\":5,\"rewardType\":\"RUBIES\",\"rewardAmount\":50,\"durationHours\":48,\"id\":4,\"eventType\":\"SALE_POPUP\",\"gameId\":\"jelly\",\"startTo\":9,\"place\":\"map\"}";
        ChallengeEvent challengeEvent = ChallengeEvent.Deserialize(challenge);
        Assert.Equal(50, challengeEvent.rewardAmount);
        Assert.Equal(challenge, challengeEvent.Serialize());

        string video = "{\"_t\":\"VideoAdEvent\",\"cooldownSeconds\":30,\"rewardType\":\"RUBIES\",\"rewardAmount\":5,\"rewardName\":\"gift\",\"limitPerDay\":3,\"limitAtOnce\":1,\"showPeriod\":60,\"adType\":\"None\",\"data\":\"d\",\"id\":6,\"eventType\":\"SALE_POPUP\",\"gameId\":\"jelly\",\"place\":\"map\"}";
        VideoAdEvent videoEvent = VideoAdEvent.Deserialize(video);
        Assert.Equal(3, videoEvent.limitPerDay);
        Assert.Equal(video, videoEvent.Serialize());
    }

    [Fact]
    public void UnknownEnumNamesKeepTheMessageDefaults()
    {
        // The unknown names GOLD and PARTY keep RUBIES and SALE_POPUP, and Pony keeps None.
        var challenge = ChallengeEvent.Deserialize("{\"rewardType\":\"GOLD\",\"eventType\":\"PARTY\"}");
        Assert.Equal(RewardType.RUBIES, challenge.rewardType);
        Assert.Equal(SpecialEventType.SALE_POPUP, challenge.eventType);
        Assert.Equal(PurchaseKind.None, CustomPrice.Deserialize("{\"originProductId\":\"Pony\"}").originProductId);
    }

    [Fact]
    public void CustomPriceIsActiveOnlyInsideItsWindow()
    {
        CustomPrice Price(long from, long to)
        {
            return CustomPrice.Deserialize("{\"originProductId\":\"None\",\"startFrom\":" + from + ",\"startTo\":" + to + "}");
        }

        Assert.True(Price(Now - 60000, Now + 60000).Active());
        CustomPrice expired = Price(Now - 60000, Now - 1000);
        Assert.True(expired.Expired());
        Assert.False(expired.Active());
        CustomPrice notStarted = Price(Now + 60000, Now + 120000);
        Assert.True(notStarted.NotStarted());
        Assert.False(notStarted.Active());
        // A price with no window at all counts as expired.
        Assert.True(CustomPrice.Deserialize("{}").Expired());

        var special = SpecialEvent.Deserialize("{\"startFrom\":" + (Now - 1000) + ",\"startTo\":" + (Now + 60000) + "}");
        Assert.True(special.Active());
    }

    [Fact]
    public void LevelsStatusReadsScoresPerCampaignAndKeepsTheBest()
    {
        // The key "+2" is read as level 2.
        var status = LevelsStatus.Deserialize("{\"levels\":{\"FirstCampaign\":{\"lastLevel\":2,\"levelScores\":{\"1\":300,\"+2\":450}}}}");
        CampaignInfo first = status.levels[Campaign.FirstCampaign];
        Assert.Equal(450, first.levelScores[2]);

        // AddScore keeps the higher score: 400 leaves 450 in place, while 350 replaces 300. For a
        // new campaign it records lastLevel 4 but stores no zero score.
        status.AddScore(Campaign.FirstCampaign, 2, 400);
        status.AddScore(Campaign.FirstCampaign, 1, 350);
        status.AddScore(Campaign.SecondCampaign, 4, 0);
        Assert.Equal(450, first.levelScores[2]);
        Assert.Equal(350, first.levelScores[1]);
        Assert.Equal(4, status.levels[Campaign.SecondCampaign].lastLevel);
        Assert.Empty(status.levels[Campaign.SecondCampaign].levelScores);
    }

    [Fact]
    public void UpdateDataRequestWritesItsDataForTheUpdateAddress()
    {
        var request = new UpdateDataRequest { data = "{\"rubies\":5}" };
        // data is written as an escaped JSON string inside the message.
        Assert.Equal("{\"_t\":\"UpdateDataRequest\",\"data\":\"{\\\"rubies\\\":5}\"}", request.Serialize());
        Assert.Equal("account/updateData", request.url);
        request.blockNotifications = true;
        // blockNotifications is appended at the end once it is set to true.
        Assert.EndsWith(",\"blockNotifications\":true}", request.Serialize());
    }
}
