/*
 * Drives the game through text commands sent to Host.Run, then checks the results in Host.Status,
 * the saved data, PlayerPrefs and the captured console log, with one test per player-facing job.
 * Each test starts from the fresh engine, temp data folder and started host set up by GameTest, so
 * the defaults the assertions rely on are 3 keys in 3 slots and 4 coins. Tests that call Restart
 * check what survives a new start on the same data folder.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a job, through the scenes as the example joins them.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Start_OpensMainPageWithSavedData()
    {
        // The base constructor has already started the host, so the world is reset first and the
        // save file is written before the next Start reads it.
        Engine.Reset();
        File.WriteAllText(DataSaver.GetSaveFileName(), "{\"coins\":9,\"levelsCompleted\":2}");
        Host.Start();
        Assert.Contains("coins 9 levels 2", Status);
        Assert.EndsWith("page 0 Main", Status);
    }

    [Fact]
    public void Pages_ShowOneAtATime_EscapeGoesBackThenQuits()
    {
        Run("click Store");
        // Single passes only when exactly one page object is active after the click.
        Assert.Single(UIManager.instance.states, s => s.gameObject.activeSelf);
        Assert.Contains("page 4 Store", Status);
        // Escape from a sub-page goes back to Main, and only a second escape, on Main, quits the
        // engine.
        Run("key escape");
        Assert.Contains("page 0 Main", Status);
        Assert.False(Engine.hasQuit);
        Run("key escape");
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void Levels_OpenUpToCompleted_UnlockAndLoadSpendsKey()
    {
        Data.levelsCompleted = 1;
        Run("click Play");
        // With levelsCompleted at 1, the first two levels are open, and the header shows the
        // default 3 keys and 4 coins.
        Assert.EndsWith("Keys 3 | Coins 4 | open: Level1 Level2", Status);
        // After Unlock and Level3, levelsCompleted is 2 and one key is spent (3 to 2). Keys below
        // the slot count also store a lastKey time.
        Run("click Unlock", "click Level3");
        Assert.Equal(2, Data.levelsCompleted);
        Assert.Contains("Keys 2", Status);
        Assert.NotEqual("", PlayerPrefs.GetString("lastKey"));
        // The scene named "3" is active only after the 62-frame wait.
        Run("wait 62");
        Assert.Equal("3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void KeysButton_OpensSlotsWhenFullAndTimerWhenNot()
    {
        // With keys equal to slots the button opens Slots, and after one key is removed it opens
        // KeyTimer instead.
        Run("click Play", "click KeysButton");
        Assert.Contains("page 3 Slots", Status);
        Data.RemoveKeys(1);
        Run("click Back", "click KeysButton");
        Assert.Contains("page 6 KeyTimer", Status);
    }

    [Fact]
    public void KeyTimer_CountsDownAndGivesKeyWhenIntervalPassed()
    {
        Data.RemoveKeys(1);
        // lastKey holds DateTime ticks as a string. 475 s elapsed against the 600 s interval
        // leaves 125 s, shown as 02 : 05, or 02 : 04 if a second passes before the read.
        PlayerPrefs.SetString("lastKey", (DateTime.Now - TimeSpan.FromSeconds(475)).Ticks.ToString());
        Run("click Play", "click KeysButton");
        Assert.Matches("Timer 02 : 0[45]", Status);
        // Moving lastKey 601 s back passes a full interval, so one frame grants the key (2 to 3)
        // and switches to the Levels page.
        PlayerPrefs.SetString("lastKey", (DateTime.Now - TimeSpan.FromSeconds(601)).Ticks.ToString());
        Run("wait 1");
        Assert.Equal(3, Data.keys);
        Assert.Contains("page 2 Levels", Status);
    }

    [Fact]
    public void Store_SellsFillAndSlots_NoCoinsPageWhenShort()
    {
        // With full keys and only 4 coins, FillKeys opens NoCoins.
        Run("click Store", "click FillKeys");
        Assert.Contains("page 5 NoCoins", Status);
        // The player now has 4 + 31 = 35 coins and 1 key, so FillKeys refills to 3 keys for 5
        // coins, leaving 30.
        Data.AddCoins(31);
        Data.RemoveKeys(2);
        Run("click Back", "click FillKeys");
        Assert.Contains("keys 3/3 coins 30", Status);
        // Both slot purchases together take all 30 coins, and each one raises keys along with
        // slots, ending at 6/6.
        Run("click Slots", "click BuySlot1", "click BuySlot2");
        Assert.Contains("keys 6/6 coins 0", Status);
        Data.RemoveKeys(1);
        // BuyKey brings the keys from 5 back up to 6.
        Run("click Back", "click Back", "click Store", "click BuyKey");
        Assert.Equal(6, Data.keys);
        // The free-key button is disabled here to show that the shop turns it back on by itself
        // within one frame.
        FindObject<InGameShop>().freeKey.interactable = false;
        Run("wait 1");
        Assert.True(FindObject<InGameShop>().freeKey.interactable);
    }

    [Fact]
    public void RewardedAds_GiveKeyAndCoin_VideoAtLevelFinish()
    {
        Data.RemoveKeys(1);
        // The rewarded FreeKey raises keys from 2 to 3 and moves to the Levels page.
        Run("click Store", "click FreeKey");
        Assert.Contains("keys 3/3", Status);
        Assert.Contains("page 2 Levels", Status);
        Run("click Back", "click Store", "click FreeCoin");
        // FreeCoin adds one coin to the default 4.
        Assert.Contains("coins 5", Status);
        EnterLevel(1);
        // Putting the player on Finish ends the level, and the video ad is logged at that point.
        Find("Player").position = Find("Finish").position;
        Run("wait 1");
        Assert.Contains("Ad shown: video", log.ToString());
    }

    [Fact]
    public void Options_SaveQualityAndApplyItAtStart_SetMixers_ResetData()
    {
        // The Low toggle stores qIndex 0, and after Restart the status shows that quality applied
        // at start.
        Run("click Settings", "toggle Low");
        Assert.Equal(0, Data.qIndex);
        Restart();
        Assert.Contains("quality 0", Status);
        Run("click Settings", "slider Music -20", "slider Sfx -5");
        var options = FindObject<Options>();
        // Each slider writes its value straight to its mixer's Volume parameter.
        Assert.True(options.music.GetFloat("Volume", out float music) && music == -20f);
        Assert.True(options.sfx.GetFloat("Volume", out float sfx) && sfx == -5f);
        Run("click ResetData");
        // ResetData deletes the save file itself.
        Assert.False(File.Exists(DataSaver.GetSaveFileName()));
    }

    [Fact]
    public void Rating_AfterLevelFourUnratedReturnsToRatePage_FeedbackOpensForm()
    {
        // With four levels completed and no rating stored, leaving a level lands on Rating instead
        // of Levels.
        Data.levelsCompleted = 4;
        EnterLevel(1);
        Run("click Pause", "click Exit", "wait 62");
        Assert.Contains("page 7 Rating", Status);
        Run("click Rate");
        // OpenURL calls are written to the captured log. Rate stores rated as 1 and moves on to
        // Levels.
        Assert.Contains("OpenURL https://store.example/rate", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));
        Assert.Contains("page 2 Levels", Status);
        Run("click Back", "click Feedback");
        Assert.Contains("OpenURL https://forms.example/feedback", log.ToString());
    }

    [Fact]
    public void Saving_KeepsDataAcrossRuns()
    {
        // 3 − 1 = 2 keys, 4 + 6 = 10 coins, 3 + 1 = 4 slots, and Medium is quality index 1. All of
        // these must read back after Restart.
        Data.RemoveKeys(1);
        Data.AddCoins(6);
        Data.AddKeySlot(1);
        Data.levelsCompleted = 2;
        Run("click Settings", "toggle Medium");
        Restart();
        Assert.Contains("keys 2/4 coins 10 levels 2 | quality 1", Status);
    }

    [Fact]
    public void Moving_FollowsCameraAxes_TurnsToMoveAndCameraFollows()
    {
        EnterLevel(1);
        // The camera's z is read before moving so its follow can be measured.
        float cameraZ = Find("Main Camera").position.z;
        Run("axis Vertical 1", "wait 30");
        // From the start at z −4, vertical input moves the player along z only, by at least 1.5
        // units in 30 frames, with x staying at 0.
        Assert.True(Find("Player").position.z > -2.5f);
        Assert.Equal(0f, Find("Player").position.x, 3);
        Assert.True(Find("Main Camera").position.z > cameraZ + 1f);
        Run("axis Vertical 0", "axis Horizontal 1", "wait 30");
        Assert.True(Find("Player").position.x > 0.5f);
        // Horizontal input moves the player along +x and turns them to face it.
        Assert.True(Find("Player").forward.x > 0.9f);
    }

    [Fact]
    public void Mirrors_PickCarryTurnAndDrop_PickableRemoved()
    {
        EnterLevel(1);
        // Standing at (0, 1, −1) puts the mirror in pick range, which the status reports as Pick.
        Place("Player", 0f, 1f, -1f);
        Run("wait 1");
        Assert.Contains("Pick", Status);
        Run("press Pick");
        Transform mirror = Find("Mirror");
        // Picking up parents the mirror under MirrorHold, so it moves with the player.
        Assert.Equal("MirrorHold", mirror.parent.gameObject.name);
        // Holding left for 10 frames turns the mirror so that its forward gains +x.
        Run("hold left", "wait 10", "release left");
        Assert.True(mirror.forward.x > 0.1f);
        Run("press Pick");
        Assert.Null(mirror.parent);
        // Dropping unparents the mirror and sets its height to 0.75.
        Assert.Equal(0.75f, mirror.position.y, 3);
        Place("Player", -3f, 1f, -4f);
        Run("wait 1");
        // Reaching (−3, 1, −4) removes the object named Pickable.
        Assert.Null(GameObject.Find("Pickable"));
    }

    [Fact]
    public void Beam_BouncesOntoSwitch_OpensDoorClosesGate_UndoesWhenLeft_SensorHoldsDoor()
    {
        EnterLevel(1);
        // A layer-8 collider at the beam's height and depth still leaves the beam at 2 points,
        // ending at (194, 1, 4), so it neither stops nor bends the beam.
        var glass = new GameObject("Glass") { layer = 8 };
        glass.AddComponent<BoxCollider>();
        glass.transform.position = new Vector3(-3f, 1f, 4f);
        Run("wait 30");
        Assert.Contains("beam 2 points, end (194.00, 1.00, 4.00) | Door 3.00 Gate 0.90 | light off", Status);
        Transform mirror = Find("Mirror");
        // A mirror at (−0.7, 1, 4) adds a third point and turns the beam to end at z 9.5. The Door
        // then goes from 3.00 to 0.90, the Gate from 0.90 to 3.00, and the light turns on.
        mirror.position = new Vector3(-0.7f, 1f, 4f);
        Run("wait 30");
        Assert.Matches(@"beam 3 points, end \(-0\.\d+, 1\.00, 9\.50\) \| Door 0\.90 Gate 3\.00 \| light on", Status);
        // Moving the mirror off the path returns both doors to their starting sizes and turns the
        // light off.
        mirror.position = new Vector3(-0.7f, 1f, 0f);
        Run("wait 30");
        Assert.Contains("Door 3.00 Gate 0.90 | light off", Status);
        // With the player standing at (3, 1, 6), lighting the switch again still raises the Gate,
        // but the Door stays at 3.00.
        Place("Player", 3f, 1f, 6f);
        Run("wait 1");
        mirror.position = new Vector3(-0.7f, 1f, 4f);
        Run("wait 30");
        Assert.Contains("Door 3.00 Gate 3.00 | light on", Status);
    }

    [Fact]
    public void LevelEnd_RecordsLevelSendsEventAndFadesBack_DeathZoneRestarts()
    {
        EnterLevel(1);
        // At z −9 the player is sent back to the start at z −4 within 2 frames.
        Place("Player", 0f, 1f, -9f);
        Run("wait 2");
        Assert.Equal(-4f, Find("Player").position.z, 1);
        Find("Player").position = Find("Finish").position;
        Run("wait 1");
        // Reaching Finish logs the analytics event and records level 1 as completed.
        Assert.Contains("Analytics event Finish", log.ToString());
        Assert.Equal(1, Data.levelsCompleted);
        // 62 frames later the LevelSelect scene is showing the Levels page.
        Run("wait 62");
        Assert.Contains("scene LevelSelect", Status);
        Assert.Contains("page 2 Levels", Status);
    }

    [Fact]
    public void Pause_TogglesMenuAgainstControls_RestartAndExit()
    {
        EnterLevel(1);
        Run("key escape");
        // Only one of PauseMenu and Controls is shown at a time.
        Assert.EndsWith("shown: PauseMenu", Status);
        Run("click Resume");
        Assert.EndsWith("shown: Controls", Status);
        Place("Player", 5f, 1f, 5f);
        // Restart moves the player from (5, 1, 5) back to z −4.
        Run("click Pause", "click Restart", "wait 1");
        Assert.Equal(-4f, Find("Player").position.z, 1);
        Run("click Pause", "click Exit", "wait 62");
        Assert.Contains("page 2 Levels", Status);
    }

    [Fact]
    public void Tutorial_MoveHintInLevelOne_ChainInLevelTwo()
    {
        Data.levelsCompleted = 1;
        EnterLevel(1);
        // One frame of movement followed by 125 idle frames brings up MoveHelp, and moving again
        // hides it.
        Run("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 125");
        Assert.Contains("MoveHelp", Status);
        Run("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.DoesNotContain("MoveHelp", Status);
        // Level2 is open because levelsCompleted is 1.
        Run("click Pause", "click Exit", "wait 62", "click Level2", "wait 62");
        Run("hold right", "wait 2", "release right");
        // Resetting the rotation after the turn leaves the player facing +z again.
        Find("Player").rotation = Quaternion.identity;
        Place("Mirror", -0.7f, 1f, 4f);
        Run("wait 2");
        // With the mirror in the beam path, MirrorHelp is shown beside Controls.
        Assert.EndsWith("shown: Controls, MirrorHelp", Status);
        Place("Mirror", 0f, 1f, 0f);
        Place("Player", 0f, 1f, -1f);
        Run("wait 1");
        // The hints then follow one another: standing near the mirror shows PickupHelp, picking it
        // up shows RotateHelp, and 26 frames of turning right show TriggerHelp.
        Assert.Contains("PickupHelp", Status);
        Run("press Pick");
        Assert.Contains("RotateHelp", Status);
        Run("hold right", "wait 26", "release right");
        Assert.Contains("TriggerHelp", Status);
        // Walking to (0, 1, 3.3) with the mirror held lights the switch and completes the level.
        Place("Player", 0f, 1f, 3.3f);
        Run("wait 2");
        Assert.Contains("light on", Status);
        Assert.EndsWith("LevelComplete", Status);
    }

    [Fact]
    public void Music_MenuFadesIn_LevelFadesToAmbient_MenuFadesBack()
    {
        Run("wait 60");
        // The first status line carries the music track and its volume. After 60 frames the main
        // menu music is at 1.00.
        Assert.EndsWith("music MainMenu 1.00", Status.Split('\n')[0]);
        EnterLevel(1);
        Run("wait 65");
        // Inside a level, 65 frames are enough to reach one of the two ambient tracks at full
        // volume.
        Assert.Matches("music Ambient[12] 1.00$", Status.Split('\n')[0]);
        // Eight restarts check that each reload still ends on an ambient track at 1.00.
        for (int restart = 0; restart < 8; restart++) {
            Run("click Pause", "click Restart", "wait 65");
            Assert.Matches("music Ambient[12] 1.00$", Status.Split('\n')[0]);
        }
        // Exit needs 127 frames: the level's fade-out plus the menu music fading back in.
        Run("click Pause", "click Exit", "wait 127");
        Assert.EndsWith("music MainMenu 1.00", Status.Split('\n')[0]);
    }
}
