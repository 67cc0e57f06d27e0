/*
 * Runs each job of the game end to end. A test builds the scene with Play.Start and drives it with
 * text commands (clicks, taps, swipes, keys, waits) through Run or RunFrames. It then checks the
 * screen text that Run or Show returns, or the values from Play.Saved, Play.Log,
 * PlayerVals.current and the static fields of MainScript. A test that plays a level other than
 * level 1 calls Open on the scene before clicking that level's tile. Play.Start can take an
 * earlier Application.persistentDataPath, so a second start can be checked against what the first
 * one saved.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, each through the scene as the start builds it and the start's commands.
/// </summary>
public class JobTests
{
    // Level 2 is filled by these taps in its three-star count of 3.
    static readonly string[] WinLevel2 = { "click 2", "tap 2 2 0 -x", "swipe up", "tap 1 1 0 -y", "tap 1 1 0 +z" };

    // Seven taps on level 2 that each place cubes but leave the box unfilled: one past its limit of 6.
    static readonly string[] LoseLevel2 = { "swipe up", "tap 1 0 2 +x", "swipe down", "tap 1 0 2 -x", "tap 1 0 2 +y", "swipe up",
        "tap 1 1 0 +x", "swipe down", "tap 1 1 0 +y", "tap 1 1 0 -x", "swipe up", "tap 1 1 0 -y" };

    [Fact]
    public void StartShowsTheFirstPackWithOnlyLevelOneOpen()
    {
        var screen = Play.Start().Show();
        Assert.StartsWith("windows: FrontPage\n", screen);
        Assert.Contains("button 1 [NoStars]\n", screen);
        Assert.Contains("button 2 [Locked]\n", screen);
        Assert.Contains("button 25 [Locked]\n", screen);
        // Tiles 1 to 25 are shown and 26 is not, so the first pack ends at 25.
        Assert.DoesNotContain("button 26", screen);
        Assert.Contains("text StarTally: 0\n", screen);
        Assert.Contains("music: playing\n", screen);
    }

    [Fact]
    public void PacksSwitchBetweenTheTwoHalvesAndStopAtTheEnds()
    {
        var scene = Play.Start();
        // Left on the first pack leaves tile 1 in view, so paging stops at the left end.
        Assert.Contains("button 1 [NoStars]", scene.Run("click Left"));
        // The second Right still shows 26 to 50, so paging also stops at the right end.
        var screen = scene.Run("click Right", "click Right");
        Assert.Contains("button 26 [Locked]", screen);
        Assert.Contains("button 50 [Locked]", screen);
        Assert.DoesNotContain("button 25 ", screen);
        Assert.Contains("button 1 [NoStars]", scene.Run("click Left"));
    }

    [Fact]
    public void SoundAndMusicSwitchTheirIconsAndAreSaved()
    {
        var scene = Play.Start();
        var screen = scene.Run("click Music", "click Sound");
        Assert.Contains("button Music [NoMusic]", screen);
        Assert.Contains("button Sound [NoSound]", screen);
        Assert.Contains("music: off", screen);
        // The saved values are checked as well as the icons, because the test also covers saving.
        Assert.False(Play.Saved().Music);
        Assert.False(Play.Saved().Sounds);
        screen = scene.Run("click Music");
        Assert.Contains("music: playing", screen);
        Assert.True(Play.Saved().Music);
    }

    [Fact]
    public void ATileOpensItsLevelAndALockedOneDoesNot()
    {
        var scene = Play.Start();
        // Before Open, tile 2 is locked, so clicking it leaves the front page showing.
        Assert.StartsWith("windows: FrontPage\n", scene.Run("click 2"));
        scene.Open(2);
        var screen = scene.Run("click 2");
        Assert.StartsWith("windows: GameDisplay, UndoDisplay\n", screen);
        Assert.Contains("text LevelText: Level:2/50", screen);
        Assert.Contains("turns: 0/6 (three stars: 3)", screen);
        // Level 2's box prints as one line per height, top first, each with three groups of three
        // cells.
        Assert.Contains("y=2: ..B ... ...\ny=1: .B. ... ...\ny=0: ... ... .B.\n", screen);
        // The count is taken again after Escape and a second open and must still be 7, so
        // reopening a level does not add a second set of dividers.
        Assert.Equal(7, Dividers());
        scene.Run("key Escape", "click 2");
        Assert.Equal(7, Dividers());
    }

    /// <summary>
    /// Counts every Image in the scene whose name starts with Divider.
    /// </summary>
    static int Dividers() => Object.FindObjectsOfType<Image>().Count(i => i.name.StartsWith("Divider"));

    [Fact]
    public void SwipesTurnTheBoxAndFlipIt()
    {
        var scene = Play.Start();
        scene.Open(2);
        scene.Run("click 2", "swipe left");
        // Trace of the angles: left sets Y to -45, and up sets X to -135 and sets flipped.
        Assert.Equal(-45, MainScript.TargetAngleY);
        scene.Run("swipe up");
        Assert.Equal(-135, MainScript.TargetAngleX);
        Assert.True(MainScript.flipped);
        // Upside down, a swipe to the right turns the box the other way.
        scene.Run("swipe right");
        // While flipped, right moves Y from -45 on to -135, the same way that left turned it.
        Assert.Equal(-135, MainScript.TargetAngleY);
        scene.Run("swipe down");
        // Down moves X from -135 to 45, a half turn, and clears flipped.
        Assert.Equal(45, MainScript.TargetAngleX);
        Assert.False(MainScript.flipped);
        // A swipe begun while a tap's cooldown still runs goes from where it began.
        MainScript.cooldown = 30;
        // The touch starts at the right edge, halfway up, while the cooldown is 30 frames.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width, Screen.height / 2f) } };
        // The touch is held for those 30 frames, then ends at the centre, a move to the left.
        scene.RunFrames(30);
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(Screen.width / 2f, Screen.height / 2f) } };
        scene.Run("wait 1");
        // The swipe still counts: Y goes from -135 to -225.
        Assert.Equal(-225, MainScript.TargetAngleY);
    }

    [Fact]
    public void ATapStretchesTheShapeCountsATurnAndCombinesItsCubes()
    {
        var scene = Play.Start();
        scene.Open(2);
        var screen = scene.Run("click 2", "tap 2 2 0 -x");
        Assert.Contains("turns: 1/6", screen);
        // The row at height 2 goes from ..B to ##B, so the tapped shape stretched across the two
        // empty cells on the -x side. That tap costs one of the six turns.
        Assert.Contains("y=2: ##B ... ...\n", screen);
        Assert.Single(MainScript.combiners);
        Assert.False(MainScript.combiners[0].GetComponent<CombineScript>().stretching);
        // Once the stretch has run, it is a single combiner holding two cubes and is no longer
        // stretching.
        Assert.Equal(2, MainScript.combiners[0].transform.childCount);
    }

    [Fact]
    public void AFullBoxWinsThreeStarsAGiftAndTheNextLevel()
    {
        var scene = Play.Start();
        scene.Open(2);
        var screen = scene.Run(WinLevel2);
        Assert.StartsWith("windows: WinWindow\n", screen);
        Assert.Contains("images: Star1, Star2, Star3", screen);
        Assert.Contains("text GiftText: You Got An Apple!", screen);
        // The two gift texts are compared word for word, each with its own wording.
        Assert.Contains("text GiftWindowText: You Got A Apple!", screen);
        // LevelStars is indexed from zero, so [0, 1] is level 2 in the first pack.
        Assert.Equal(3, Play.Saved().LevelStars[0, 1]);
        screen = scene.Run("click Quit");
        Assert.Contains("button 3 [NoStars]", screen);
        Assert.Contains("button 4 [Locked]", screen);
        Assert.Contains("text StarTally: 4", screen);
    }

    [Fact]
    public void PastTheTurnLimitTheLoseWindowShowsAndItsButtonsWork()
    {
        var scene = Play.Start();
        scene.Open(2);
        scene.Run("click 2");
        // LoseLevel2 is seven taps between five swipes, so the turn count ends at 7 against the
        // limit of 6.
        var screen = scene.Run(LoseLevel2);
        Assert.StartsWith("windows: LoseWindow\n", screen);
        Assert.Contains("turns: 7/6", screen);
        // A lost level keeps no stars.
        Assert.Equal(0, Play.Saved().LevelStars[0, 1]);
        screen = scene.Run("click TryAgain");
        Assert.StartsWith("windows: GameDisplay, UndoDisplay\n", screen);
        Assert.Contains("turns: 0/6", screen);
        // After the lost level is restarted, losing it again and choosing Quit leads back to the
        // front page.
        scene.Run(LoseLevel2);
        Assert.StartsWith("windows: FrontPage\n", scene.Run("click Quit"));
    }

    [Fact]
    public void TheWinWindowGoesOnTriesAgainOrQuits()
    {
        var scene = Play.Start();
        scene.Open(2);
        // Skip wins level 2 at once, and Next opens level 3 with its turn count back at 0.
        var screen = scene.Run("click 2", "click Skip", "click Next");
        Assert.Contains("text LevelText: Level:3/50", screen);
        Assert.Contains("turns: 0/", screen);
        screen = scene.Run("click Skip", "click TryAgain");
        Assert.StartsWith("windows: GameDisplay, UndoDisplay\n", screen);
        Assert.Contains("text LevelText: Level:3/50", screen);
        // Skips start at 2, and the two Skips above used both, so one is given back here for the
        // last Skip to reach the win window.
        PlayerVals.current.skips = 1;
        Assert.StartsWith("windows: FrontPage\n", scene.Run("click Skip", "click Quit"));
    }

    [Fact]
    public void UndoRemovesTheLastTurnAndSpendsAnUndo()
    {
        var scene = Play.Start();
        scene.Open(2);
        // With no turn taken, Undo spends nothing and the count stays at its starting 2.
        Assert.Contains("text UndoCount: 2", scene.Run("click 2", "click Undo"));
        var screen = scene.Run("tap 2 2 0 -x", "click Undo");
        Assert.Contains("turns: 0/6", screen);
        Assert.Contains("y=2: ..B ... ...\n", screen);
        Assert.Contains("text UndoCount: 1", screen);
        Assert.Empty(MainScript.combiners);
        PlayerVals.current.Undos = 0;
        // With no undos left, Undo leaves the turn in place.
        Assert.Contains("turns: 1/6", scene.Run("tap 2 2 0 -x", "click Undo"));
    }

    [Fact]
    public void SkipSpendsASkipForAThreeStarWinButNotOnTheLastLevel()
    {
        var scene = Play.Start();
        // Open(50) makes the last level reachable as well as level 2.
        scene.Open(50);
        var screen = scene.Run("click 2", "click Skip");
        Assert.StartsWith("windows: WinWindow\n", screen);
        Assert.Contains("images: Star1, Star2, Star3", screen);
        // Skipping spent one of the two starting skips.
        Assert.Equal(1, Play.Saved().skips);
        Assert.Equal(3, Play.Saved().LevelStars[0, 1]);
        scene.Run("click Quit", "click Right");
        // Right moves to the second pack. On level 50, Skip leaves the level playing and keeps the
        // one skip.
        Assert.StartsWith("windows: GameDisplay", scene.Run("click 50", "click Skip"));
        Assert.Equal(1, PlayerVals.current.skips);
        PlayerVals.current.skips = 0;
        // With no skips left, Skip on level 49 also keeps the level playing.
        Assert.StartsWith("windows: GameDisplay", scene.Run("key Escape", "click 49", "click Skip"));
    }

    [Fact]
    public void MorePanelsPlayARewardedAdForUndosOrASkip()
    {
        var scene = Play.Start();
        scene.Open(2);
        var screen = scene.Run("click 2", "click MoreUndos", "click Yes");
        Assert.Contains("Ad shown: rewardedVideo", Play.Log.ToString());
        // The watched ad raised undos from 2 to 7 (plus five), both on screen and in the save.
        Assert.Contains("text UndoCount: 7", screen);
        Assert.Equal(7, Play.Saved().Undos);
        screen = scene.Run("click MoreSkips", "click Yes");
        // The ad for skips raised them from 2 to 3 (plus one).
        Assert.Contains("text SkipCount: 3", screen);
        Assert.Equal(3, Play.Saved().skips);
        // No closes the panel and changes nothing.
        screen = scene.Run("click MoreSkips", "click No");
        Assert.StartsWith("windows: GameDisplay, UndoDisplay\n", screen);
        Assert.Contains("text SkipCount: 3", screen);
    }

    /// <summary>
    /// Each pass opens level 2 and leaves it with Escape, which counts as one play.
    /// </summary>
    static void PlayLevelTwo(Scene scene, int times)
    {
        for (int i = 0; i < times; i++)
            scene.Run("click 2", "key Escape");
    }

    [Fact]
    public void EveryFifthPlayShowsAnAdUnlessAdsAreRemoved()
    {
        var scene = Play.Start();
        scene.Open(2);
        PlayLevelTwo(scene, 4);
        Assert.DoesNotContain("Ad shown", Play.Log.ToString());
        PlayLevelTwo(scene, 1);
        // Exactly one log line is "Ad shown" itself, so the rewarded-ad lines, which carry a
        // suffix, are not counted.
        Assert.Single(Play.Log.ToString().Split('\n'), line => line == "Ad shown");
        PlayerVals.current.NoAds = true;
        PlayLevelTwo(scene, 5);
        // With NoAds set, five more plays add no ad.
        Assert.Single(Play.Log.ToString().Split('\n'), line => line == "Ad shown");
    }

    [Fact]
    public void TheSeventhPlayAsksForARating()
    {
        // The first pass starts with no save. The second starts from the first pass's data path,
        // so the answer Maybe is still saved when the second pass runs.
        string save = null;
        foreach (var answer in new[] { "Maybe", "Yes" })
        {
            var scene = Play.Start(save);
            save = Application.persistentDataPath;
            scene.Open(2);
            PlayLevelTwo(scene, 6);
            Assert.DoesNotContain("RateWindow", scene.Show());
            Assert.Contains("windows: GameDisplay, UndoDisplay, RateWindow", scene.Run("click 2"));
            Assert.StartsWith("windows: GameDisplay, UndoDisplay\n", scene.Run("click " + answer));
            // Only Yes saves hasRated.
            Assert.Equal(answer == "Yes", Play.Saved().hasRated);
        }
        // The Yes answer opens a web address, which the log records.
        Assert.Contains("Opened https://", Play.Log.ToString());
        var again = Play.Start(save);
        again.Open(2);
        PlayLevelTwo(again, 6);
        // A start from a save with hasRated set does not ask again on the seventh play.
        Assert.DoesNotContain("RateWindow", again.Run("click 2"));
    }

    [Fact]
    public void RemovingAdsAsksTheStoreAndOnlyAPurchaseRemovesThem()
    {
        var scene = Play.Start();
        Assert.StartsWith("windows: FrontPage, NoAdsWindow\n", scene.Run("click NoAds"));
        scene.Run("click Yes");
        Assert.Contains("Store: no_ads not paid", Play.Log.ToString());
        // Yes only asks the store, which answers not paid, so ads stay on.
        Assert.False(PlayerVals.current.NoAds);
        // Ads are removed only once the IAPmanager's ProcessPurchase is called, and that result is
        // saved.
        Object.FindObjectsOfType<IAPmanager>()[0].ProcessPurchase(new PurchaseEventArgs());
        Assert.True(Play.Saved().NoAds);
    }

    [Fact]
    public void WinsUnlockAchievementsAndTheLeaderboardShowsTheStars()
    {
        var scene = Play.Start();
        Assert.True(Social.localUser.authenticated);
        scene.Open(2);
        scene.Run("click 2", "click Skip", "click Quit", "click Achievements", "click Leaderboard");
        var platform = (PlayGamesPlatform)Social.Active;
        // The unlocked ids are sorted, so the check does not depend on the order in which they
        // were unlocked.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_COLLECT_ONE", "ACHIEVEMENT_ID_PLAY_ONE" }, platform.achievements.OrderBy(a => a));
        Assert.Contains("Achievements: ACHIEVEMENT_ID_COLLECT_ONE, ACHIEVEMENT_ID_PLAY_ONE", Play.Log.ToString());
        // The leaderboard receives 4, the same tally that the front page shows after level 2 is
        // won with three stars.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 4", Play.Log.ToString());
    }

    [Fact]
    public void TheTutorialShowsItsStepsAndTapsThenPlayGoesOn()
    {
        var scene = Play.Start();
        Assert.Contains("text TutorialText: Welcome To Fill The Box!", scene.Run("click 1"));
        // Each shown swipe or flip turns the box every 100 frames, one way and then back.
        Assert.Contains("text TutorialText: Swipe Left or Right", scene.Run("click Next"));
        scene.RunFrames(90);
        // After 90 frames the box is still on its first turn, with Y at 135.
        Assert.Equal(135, MainScript.TargetAngleY);
        Assert.Contains("text TutorialText: Swipe Up or Down", scene.Run("click Next"));
        scene.RunFrames(90);
        Assert.Equal(-135, MainScript.TargetAngleX);
        var screen = scene.Run("click Next");
        Assert.Contains("text TutorialText: Tap the sides To extend!", screen);
        // Next stays hidden while the tutorial shows its taps.
        Assert.DoesNotContain("button Next", screen);
        screen = scene.Run("wait 600");
        Assert.Contains("button Next", screen);
        // After 600 frames the three shown taps are done: 3 of 9 turns on a box with four cells on
        // each side.
        Assert.Contains("turns: 3/9", screen);
        Assert.Contains("y=3: ###. .... .#.. ....\ny=2: ###. .... .B.. ....\ny=1: ##B. .... .... ....\n", screen);
        Assert.Contains("text TutorialText: Good Luck!", scene.Run("click Next", "click Next", "click Next", "click Next"));
        // One more Next after Good Luck closes the tutorial.
        Assert.DoesNotContain("Tutorial", scene.Run("click Next"));
        screen = scene.Run("swipe up", "tap 2 1 0 -y", "tap 2 1 0 +z", "tap 1 2 2 +x");
        // A swipe and three taps then fill level 1 for three stars.
        Assert.Contains("images: Star1, Star2, Star3", screen);
    }

    [Fact]
    public void InfoOpensTheCreditsAndEscapeGoesBackThenQuits()
    {
        var scene = Play.Start();
        Assert.StartsWith("windows: Credits\n", scene.Run("click Info"));
        Assert.StartsWith("windows: FrontPage\n", scene.Run("key Escape"));
        // Escape from the credits or from a level only goes back. Only Escape on the front page
        // quits.
        Assert.False(Application.quit);
        Assert.StartsWith("windows: FrontPage\n", scene.Run("click 1", "key Escape"));
        Assert.False(Application.quit);
        scene.Run("key Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void WhatIsSavedIsThereAfterARestart()
    {
        var scene = Play.Start();
        // A new save starts with no stars, 2 undos, 2 skips, and music and sounds on.
        Assert.Equal((0, 2, 2, true, true), (PlayerVals.current.LevelStars.Cast<int>().Sum(), PlayerVals.current.Undos,
            PlayerVals.current.skips, PlayerVals.current.Music, PlayerVals.current.Sounds));
        scene.Run("click 1", "click Skip", "click Quit", "click Music");
        // A second start from the first start's data path reloads the music switch, level 1's
        // stars and the spent skip.
        var screen = Play.Start(Application.persistentDataPath).Show();
        Assert.Contains("button Music [NoMusic]", screen);
        Assert.Contains("music: off", screen);
        Assert.Contains("button 1 [ThreeStars]", screen);
        Assert.Contains("button 2 [NoStars]", screen);
        Assert.Equal(1, PlayerVals.current.skips);
    }
}
