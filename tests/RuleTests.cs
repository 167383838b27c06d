/*
 * Checks the edge rules behind the jobs: door blocking, key and coin bounds, slot prices, the
 * key-timer arithmetic, the beam's bounce limit and how long the rating page stays due. Each test
 * runs from GameTest's fresh state of 3 keys in 3 slots and 4 coins.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Door_StartsByInverse_IgnoresTriggerWhileBlocked()
    {
        EnterLevel(1);
        Run("wait 30");
        // Door and Gate start at opposite sizes, 3.00 and 0.90.
        Assert.Contains("Door 3.00 Gate 0.90", Status);
        var door = Find("Door").GetComponent<Door>();
        // StopScaling(false) makes the following DoorTrigger do nothing, while StopScaling(true)
        // lets it through, so the door then moves to 0.90.
        door.StopScaling(false);
        door.DoorTrigger(true);
        Run("wait 30");
        Assert.Contains("Door 3.00", Status);
        door.StopScaling(true);
        door.DoorTrigger(true);
        Run("wait 30");
        Assert.Contains("Door 0.90", Status);
        // Triggering the Gate moves it the other way, from 0.90 to 3.00.
        Find("Gate").GetComponent<Door>().DoorTrigger(true);
        Run("wait 30");
        Assert.Contains("Gate 3.00", Status);
    }

    [Fact]
    public void PlayerData_CapsKeysAtSlots_ClampsAtZero_IgnoresNonPositive()
    {
        // Keys cap at the 3 slots, removals stop at 0, and negative coins or zero slots are
        // ignored.
        Data.AddKeys(5);
        Assert.Equal(3, Data.keys);
        Data.RemoveKeys(9);
        Data.RemoveCoins(9);
        Assert.Equal(0, Data.keys);
        Assert.Equal(0, Data.coins);
        Data.AddCoins(-2);
        Data.AddKeySlot(0);
        Assert.Equal(0, Data.coins);
        Assert.Equal(3, Data.keySlots);
    }

    [Fact]
    public void Shop_UnknownSlotChargesNothing_CanBuyChargesOnce()
    {
        Data.AddCoins(21);
        Run("click Store");
        var shop = FindObject<InGameShop>();
        // Slot 3 is not a known slot: it opens NoCoins and leaves 4 + 21 = 25 coins untouched.
        shop.buyKeySlot(3);
        Assert.Contains("page 5 NoCoins", Status);
        Assert.Contains("keys 3/3 coins 25", Status);
        // Slot 2 costs 20 coins (25 to 5), raising slots to 5 and filling the keys. A later
        // buyKeySlot(1) with 5 coins changes nothing.
        shop.buyKeySlot(2);
        Assert.Contains("keys 5/5 coins 5", Status);
        shop.buyKeySlot(1);
        Assert.Contains("keys 5/5 coins 5", Status);
    }

    [Fact]
    public void TimeReward_StartsWaitWhenNoTimeStored_GivesOneKeyPerPassedInterval()
    {
        Data.RemoveKeys(1);
        Assert.Equal("", PlayerPrefs.GetString("lastKey"));
        // With keys below slots and no lastKey stored, one frame stores the current time, leaving
        // 598 to 600 s of the 600 s interval.
        Run("wait 1");
        Assert.NotEqual("", PlayerPrefs.GetString("lastKey"));
        Assert.InRange(TimeReward.instance.TimeRemainingTillNextKey(), 598, 600);
        Data.RemoveKeys(2);
        // 1500 s holds two full intervals, so keys go from 0 to 2, and the 300 s left over leave
        // 298 to 300 s to wait.
        PlayerPrefs.SetString("lastKey", (DateTime.Now - TimeSpan.FromSeconds(1500)).Ticks.ToString());
        Run("wait 1");
        Assert.Equal(2, Data.keys);
        Assert.InRange(TimeReward.instance.TimeRemainingTillNextKey(), 298, 300);
    }

    [Fact]
    public void Beam_StopsAfterReflectionLimit_EndsTwoHundredUnitsPastLastBounce()
    {
        EnterLevel(1);
        Transform mirror = Find("Mirror");
        // A mirror turned 45° at (0, 1, 4) sends the beam toward −z, and ending 200 units past
        // that bounce gives z −196.
        mirror.position = new Vector3(0f, 1f, 4f);
        mirror.rotation = Quaternion.AngleAxis(45f, Vector3.up);
        Run("wait 1");
        Assert.Matches(@"beam 3 points, end \(-?0\.\d+, 1\.00, -196\.00\)", Status);
        mirror.position = new Vector3(-3f, 1f, 4f);
        mirror.rotation = Quaternion.AngleAxis(90f, Vector3.up);
        // A second mirror-tagged collider at x −9, facing the first, keeps the beam bouncing
        // between the two, and the point count stops at 27.
        var back = new GameObject("Back");
        back.tag = "Mirror";
        back.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 0.1f);
        back.transform.position = new Vector3(-9f, 1f, 4f);
        back.transform.rotation = mirror.rotation;
        Run("wait 1");
        Assert.Contains("beam 27 points", Status);
    }

    [Fact]
    public void RatingPage_StaysDueUntilAnswered_NeverStopsIt()
    {
        Data.levelsCompleted = 4;
        // Even with a return to page 2 pending, Rating takes priority at start, and returning
        // stays set so the return is still owed.
        UIManager.returning = true;
        UIManager.returnPage = 2;
        Restart();
        Assert.Contains("page 7 Rating", Status);
        Assert.True(UIManager.returning);
        // Never stores rated as 2, so the next start makes the pending return to Levels and clears
        // returning.
        Run("click Never");
        Assert.Equal(2, PlayerPrefs.GetInt("rated"));
        Restart();
        Assert.Contains("page 2 Levels", Status);
        Assert.False(UIManager.returning);
    }
}
