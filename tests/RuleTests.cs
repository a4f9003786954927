/*
 * Checks the rules beneath the features: how many levels a stored count opens, one-shot
 * completion, the parking timer and speed limit, purchase grants and traffic stops. It also checks
 * the stored blocks that CopyEncoder writes, reading them back with the framework's DeflateStream
 * to show they form valid DEFLATE data.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches that the features rest on.</summary>
public class RuleTests
{
    public RuleTests() => Boot();

    [Fact]
    public void Level_check_opens_exactly_the_stored_number_of_levels()
    {
        // A stored count of 3 enables exactly the first three of the ten level buttons, and the
        // unlock-all button is still offered.
        PlayerPrefs.SetInt(GameConstants.unlockedPref, 3);
        Menu.playButton();
        var open = Menu.level.Select(level => level.GetComponent<UnityEngine.UI.Button>().interactable).ToArray();
        Assert.Equal(new[] { true, true, true, false, false, false, false, false, false, false }, open);
        Assert.True(Live("UnlockAllButton"));
    }

    [Fact]
    public void Replaying_an_earlier_level_unlocks_nothing()
    {
        // Replaying a lower level keeps the count at 3 but still pays 500 coins.
        PlayerPrefs.SetInt(GameConstants.unlockedPref, 3);
        Level(2);
        Game.level_complete_dailoug();
        Assert.Equal(3, PlayerPrefs.GetInt(GameConstants.unlockedPref));
        Assert.Equal(500, GameConstants.getCoins());
    }

    [Fact]
    public void Completion_is_one_shot_and_blocks_a_later_fail()
    {
        Level(1);
        // A second completion and a later fail are both ignored: coins stay at 500, no fail dialog
        // appears, and only one ad is shown.
        Game.level_complete_dailoug();
        Game.level_complete_dailoug();
        Game.level_fail_dailoug();
        Assert.Equal(500, GameConstants.getCoins());
        Assert.False(Live("LevelFailDialog"));
        Assert.Equal(1, Count("Ad: interstitial at placement 2"));
    }

    [Fact]
    public void Parking_starts_over_when_the_truck_leaves_or_moves_too_fast()
    {
        Level(1);
        Enter("PickUp1");
        Wait(4);
        Exit("PickUp1");
        Assert.False(Live("ParkingBar"));
        // Leaving the zone hides the bar and restarts the timer; a speed of 10 resets the fill to
        // 0 while 9 does not, and the pickup then fires between 4 and 5.1 s of parking.
        Enter("PickUp1");
        Wait(4);
        Find("CarCarrier(Clone)").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Frames(1);
        Assert.Equal(0, Game.parkingImage.fillAmount);
        Find("CarCarrier(Clone)").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
        Wait(4);
        Assert.Equal(0, Count("PickUpTriggerEntered"));
        Wait(1.1f);
        Assert.Equal(1, Count("PickUpTriggerEntered"));
    }

    [Fact]
    public void Paid_purchases_grant_each_product_and_restore_grants_them_again()
    {
        // Paid purchases leave the sheet open; a restore on cleared prefs grants all three
        // products again, and with RemoveAds set an interstitial request logs nothing.
        GSSInAppPurchases.answersPaid = true;
        Menu.RemoveAdsButtonPressed();
        Assert.False(Live("RemoveAdsButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Menu.unlockAllButtonPressed();
        Assert.All(Menu.level, level => Assert.True(level.GetComponent<UnityEngine.UI.Button>().interactable));
        Menu.unlockAllVehiclesPressed();
        Assert.All(Enumerable.Range(0, 4), car => Assert.Equal(1, GameConstants.unlockedCars(car)));
        Assert.True(Live("InAppSheet"));

        PlayerPrefs.values.Clear();
        Menu.RestoreButtonClick();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(10, PlayerPrefs.GetInt(GameConstants.unlockedPref));
        Assert.Equal(1, GameConstants.unlockedCars(3));
        ConsoliGSSUtills.showAd(2);
        Assert.Equal(0, Count("Ad: interstitial"));
    }

    [Fact]
    public void Traffic_car_also_stops_for_other_traffic_but_its_trigger_only_for_the_player()
    {
        Level(1);
        // Other traffic is ignored by the trigger but stops the car on its own collider; the car
        // moves again only after both the other car and the player have left it.
        var other = new GameObject("OtherCar") { tag = "Traffic" }.AddComponent<Collider>();
        Engine.Enter(Collider("TrafficTrigger"), other);
        Assert.True(Find("TrafficCar").GetComponent<SWS.splineMove>().moving);
        Engine.Enter(Collider("TrafficCar"), other);
        Assert.False(Find("TrafficCar").GetComponent<SWS.splineMove>().moving);
        Enter("TrafficCar");
        Engine.Exit(Collider("TrafficCar"), other);
        Wait(0.6f);
        Assert.False(Find("TrafficCar").GetComponent<SWS.splineMove>().moving);
        Exit("TrafficCar");
        Wait(0.6f);
        Assert.True(Find("TrafficCar").GetComponent<SWS.splineMove>().moving);
    }

    /// <summary>
    /// Writes one block into a buffer of room bytes and returns only the bytes written; null data
    /// gives an empty block.
    /// </summary>
    static byte[] Encode(byte[] data, bool isFinal, int room)
    {
        var buffer = new byte[room];
        var output = new OutputBuffer(buffer);
        new CopyEncoder().GetBlock(data == null ? null : new DeflateInput { Buffer = data, Count = data.Length }, output, isFinal);
        return buffer.Take(output.BytesWritten).ToArray();
    }

    static byte[] Inflate(byte[] block)
    {
        using var inflater = new DeflateStream(new MemoryStream(block), CompressionMode.Decompress);
        var result = new MemoryStream();
        inflater.CopyTo(result);
        return result.ToArray();
    }

    [Fact]
    public void Stored_block_inflates_back_to_its_bytes()
    {
        var data = System.Text.Encoding.UTF8.GetBytes("Deliver the cargo to the drop point.");
        var block = Encode(data, true, 64);
        // Stored-block header: 1 marks the final block with no compression, then the length 36 and
        // its complement 219, both little-endian.
        Assert.Equal(new byte[] { 1, (byte)data.Length, 0, (byte)~data.Length, 0xFF }, block.Take(5));
        Assert.Equal(data, Inflate(block));
    }

    [Fact]
    public void Non_final_and_empty_blocks_and_the_length_cap()
    {
        var nonFinal = Encode(new byte[] { 7, 8 }, false, 16);
        // The non-final header is 0, then length 2 and its complement 0xFFFD, then the data; an
        // empty final block is appended so the stream ends on a final block.
        Assert.Equal(new byte[] { 0, 2, 0, 0xFD, 0xFF, 7, 8 }, nonFinal);
        Assert.Equal(new byte[] { 7, 8 }, Inflate(nonFinal.Concat(Encode(null, true, 8)).ToArray()));
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, Encode(null, true, 8));

        var large = new byte[70000];
        // Seed 1 makes the random bytes the same on every run.
        new System.Random(1).NextBytes(large);
        var capped = Encode(large, true, 70016);
        // Bytes past 65531 are left out even though there is room for them: 5 header bytes plus
        // 65531 data bytes make 65536.
        Assert.Equal(65531, capped.Length - 5);
        Assert.Equal(large.Take(65531), Inflate(capped));
    }
}
