/*
 * Drives the game end to end through HostDriver. Each test boots or starts a scene, feeds scripted
 * commands to Do (waits, taps, drags, key presses, toggles and messages sent to named objects),
 * then checks the text snapshot Do returns, the board cells Board reads from it, and counts of log
 * lines. The tests share static state through PlayerPrefs, MyProfile.profile, Play,
 * Advertisement.showResult and PlayGamesPlatform.bSignInAllowed, so each test starts with Boot,
 * Start or Tutorial before it changes any of it. Most commands are followed by a wait so that
 * timed effects can finish before the snapshot is read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Defines;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static HostDriver;

/// <summary>
/// Each fact is one player-visible scenario. Where Layout is called, its arguments are read as
/// value and cell pairs on a 25-cell board.
/// </summary>
public class JobTests
{
    [Fact]
    public void IntroSignsInShowsLogoAndLoadsPlay()
    {
        // Boot returns the first snapshot, which is still the intro scene.
        Assert.StartsWith("== scene 0", Boot());
        // After half a second sign-in has finished and the game is not paused, but the logo is not
        // yet on screen.
        string s = Do("wait 0.5");
        Assert.Contains("| sign-in: signed in", s);
        Assert.DoesNotContain("paused", s);
        Assert.DoesNotContain("CI", Shown(s));
        Assert.Contains("CI", Shown(Do("wait 1.5")));
        // At six seconds in total the intro has handed over to the Play scene, which waits for a
        // tap.
        s = Do("wait 4");
        Assert.StartsWith("== scene 1 (Play)", s);
        Assert.Contains("TapToStartText: tap to start", s);
    }

    [Fact]
    public void StartBuildsBoardAndDeploysThreeDice()
    {
        Boot();
        // Setting the Tutorial flag before the start skips the tutorial, so the board is a random
        // opening.
        PlayerPrefs.SetInt("Tutorial", 1);
        string s = Do("wait 6");
        // The board stays empty until OnStartPlay builds it.
        Assert.Empty(Board(s));
        s = Do("send PlayScene OnStartPlay", "wait 1");
        Assert.DoesNotContain("tap to start", s);
        Assert.Contains("Score: Score : 0\n", s);
        Assert.Contains("TurnHighScore: turn high score : 0", s);
        Assert.Contains("Turn: Turn : 1", s);
        Assert.Contains("RollLeft: Roll left : 100", s);
        Assert.Contains("Push: Push\n", s);
        Assert.Contains("popups: none", s);
        // The board has 25 cells, three of them dice, and exactly one die is bracketed as the
        // selected die.
        Assert.Equal(25, Board(s).Length);
        Assert.Equal(3, Board(s).Count(c => c != "."));
        Assert.Single(Board(s), c => c.StartsWith("["));
    }

    [Fact]
    public void TutorialRunsItsStagesOnce()
    {
        Boot();
        // No Tutorial flag is set, so starting play enters the tutorial with its fixed layout and
        // the 6 at cell 2 selected.
        string s = Do("wait 6", "send PlayScene OnStartPlay", "wait 1");
        Assert.Contains("TutoTitleText: ACTION1 : Roll the dice!", s);
        Assert.Equal(". . [6] . . . . . . . . 1 . 3 . 2 . 2 . 4 . . . . .", string.Join(" ", Board(s)));
        // The flag is written as soon as the tutorial starts, so a restart does not repeat it.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Contains("TutoDescText: Check the top number.", Do("press TutoTitle", "wait 1"));
        // During the tutorial a tap on another die leaves the scripted die selected.
        Assert.Equal("[6]", Board(Do("tap 3", "wait 1"))[2]);
        Assert.Contains("Choose and roll a dice to match", Do("press TutoDesc", "wait 1"));
        // Rolling two rows down from cell 2 to cell 12 sets off a chain worth 270, leaving a
        // merged die at 12.
        s = Do("drag 2 12", "wait 3");
        Assert.Contains("Score: Score : 270", s);
        Assert.Equal("[4:4]", Board(s)[12]);
        Assert.Contains("TutoDescText: When matched, one dice disappear", s);
        s = Do("press TutoDesc", "wait 1", "press TutoDesc", "wait 1", "press TutoDesc", "wait 1");
        Assert.Contains("TutoTitleText: ACTION2: Push the dice!", s);
        Assert.Equal(". . . . . . . [1] . . . 1 . 3 . 2 . 2 . 4 . . . . .", string.Join(" ", Board(s)));
        Assert.Contains("TutoDescText: Choose a dice and click empty block.", Do("press TutoTitle", "wait 1", "press TutoDesc", "wait 1"));
        // Tapping the cell below the selected die at 7 pushes it onto 12, and the resulting match
        // doubles the score to 540.
        s = Do("tap 12", "wait 3");
        Assert.Equal("[4:4]", Board(s)[12]);
        Assert.Contains("Score: Score : 540", s);
        Assert.Contains("TutoDescText: Push will be available every 10 turn.", s);
        // The last description closes the tutorial and starts a normal game with the score reset
        // and three fresh dice.
        s = Do("press TutoDesc", "wait 1");
        Assert.Contains("popups: none", s);
        Assert.Contains("Score: Score : 0\n", s);
        Assert.Equal(3, Board(s).Count(c => c != "."));
    }

    [Fact]
    public void TapSelectsADieOutsideTheTutorial()
    {
        Start();
        // Places a 2 at cell 0 and a 5 at cell 24; the first pair is the selected die.
        Layout(2, 0, 5, 24);
        string s = Do("tap 24", "wait 0.1");
        Assert.Equal("[5]", Board(s)[24]);
        Assert.Equal("2", Board(s)[0]);
        Assert.Contains("top die: 5", s);
        Assert.Contains("marker: cell 24", s);
        Assert.Equal(1, Count("| sound: SelectDice"));
        // Inside the tutorial a tap on cell 11 does not take the selection away from the scripted
        // die at cell 2.
        Tutorial();
        Assert.Equal("[6]", Board(Do("tap 11", "wait 0.1"))[2]);
    }

    [Fact]
    public void DragRollsCellByCellAndEndsTheTurn()
    {
        Start();
        // A lone 1 at cell 10, dragged three cells to the right to 13.
        Layout(1, 10);
        string s = Do("drag 10 13", "wait 1");
        Assert.Equal("[3]", Board(s)[13]);
        // One roll sound plays for each of the three cells crossed.
        Assert.Equal(3, Count("| sound: RollDice at 0.8"));
        Assert.Contains("top die: 3", s);
        Assert.Contains("Turn: Turn : 2", s);
        // Once the turn ends the roll counter is back at its maximum of 100, and a new die is
        // added.
        Assert.Contains("RollLeft: Roll left : 100", s);
        Assert.Equal(2, Board(s).Count(c => c != "."));
    }

    [Fact]
    public void TapNextToTheDiePushesItAndStartsTheCooldown()
    {
        Start();
        // While the push is ready its icon shows the yellow sprite.
        Assert.Contains("PushIcon[button_push_yellow]", Layout(4, 12));
        // A tap on the empty cell next to the die pushes it there without rolling, so the top
        // stays 4 and no roll sound plays.
        string s = Do("tap 13", "wait 1");
        Assert.Equal("[4]", Board(s)[13]);
        // The push then waits nine turns, and the icon switches to the not-yet sprite.
        Assert.Contains("Push: Push 9", s);
        Assert.Contains("PushIcon[button_push_notyet]", s);
        Assert.Contains("Turn: Turn : 2", s);
        Assert.Equal(0, Count("RollDice"));
    }

    [Fact]
    public void ChainsMergeScoreAndVibrateOnADevice()
    {
        Tutorial("--device");
        // Turns vibration on through the options popup. The toggle shows checked for off, and
        // vibration starts checked.
        Do("send PlayScene OnOption", "wait 1", "toggle VibeToggle", "send OptionPopup Close", "wait 1");
        string s = Do("drag 2 12", "wait 3");
        Assert.Equal(". . . . . . . . . . . . [4:4] . . 2 . . . 4 . . . . .", string.Join(" ", Board(s)));
        Assert.Contains("Score: Score : 270", s);
        Assert.Contains("TurnHighScore: turn high score : 270", s);
        Assert.Contains("LinkNotice: Chain", s);
        // Each of the three merges in the chain plays a combine sound and vibrates once.
        Assert.Equal(3, Count("| sound: CombineDice"));
        Assert.Equal(3, Count("| vibrate"));
    }

    [Fact]
    public void FillingTheLastCellOpensGameOver()
    {
        Start();
        // Fills cells 0 to 23 with 1s, with cell 23 selected, leaving only cell 24 empty.
        Layout(new[] { 1, 23 }.Concat(Enumerable.Range(0, 23).SelectMany(i => new[] { 1, i })).ToArray());
        // After the roll cell 23 is free, but the new die for the next turn takes it, so the board
        // is full and the game is over.
        string s = Do("drag 23 24", "wait 1");
        Assert.DoesNotContain(".", Board(s));
        Assert.Contains("popups: GameoverPopup", s);
        Assert.Contains("GameoverScore: 0", s);
        Assert.Contains("AdOffer: Watch an ad to continue", s);
        Assert.DoesNotContain("LastChance", s);
        // With one continue left the popup adds a last-chance label. With none left, the ad offer
        // and its icon are hidden.
        Play.leftContinue = 1;
        Play.totalScore = 77;
        s = Do("send PlayScene GameOver", "wait 1");
        Assert.Contains("GameoverScore: 77", s);
        Assert.Contains("LastChance: Last chance!", s);
        Play.leftContinue = 0;
        s = Do("send PlayScene GameOver", "wait 1");
        Assert.DoesNotContain("AdOffer", s);
        Assert.DoesNotContain("AdIcon", Shown(s));
    }

    [Fact]
    public void AdContinueFreesTheCentreOrGivesANotice()
    {
        Start();
        // Fills all 25 cells, with the first die placed at cell 12.
        Layout(Enumerable.Range(0, 25).SelectMany(i => new[] { 1, (i + 12) % 25 }).ToArray());
        // Skipped and failed ads each give a notice, keep the game-over popup and use up no
        // continue; leftContinue stays at 2.
        Advertisement.showResult = ShowResult.Skipped;
        string s = Do("send PlayScene OnAds", "wait 0.5");
        Assert.Contains("NoticeLabel: ADs Skipped.", s);
        Assert.Contains("popups: GameoverPopup", s);
        Advertisement.showResult = ShowResult.Failed;
        Assert.Contains("NoticeLabel: ADs Failed.", Do("send PlayScene OnAds", "wait 0.5"));
        Assert.Equal(2, Play.leftContinue);
        Advertisement.showResult = ShowResult.Finished;
        // A finished ad closes the popup, uses one continue and clears the 3×3 centre (cells 6–8,
        // 11–13 and 16–18), leaving 16 dice, one of them selected.
        s = Do("send PlayScene OnAds", "wait 1");
        Assert.Contains("| ad: rewardedVideo Finished", Log);
        Assert.Contains("popups: none", s);
        Assert.Equal(1, Play.leftContinue);
        string[] b = Board(s);
        Assert.All(new[] { 6, 7, 8, 11, 12, 13, 16, 17, 18 }, i => Assert.Equal(".", b[i]));
        Assert.Equal(16, b.Count(c => c != "."));
        Assert.Single(b, c => c.StartsWith("["));
        // An offline start reports that ads are not ready and never calls the ad service.
        Start("--offline");
        Assert.Contains("NoticeLabel: Ads not ready.", Do("send PlayScene OnAds", "wait 0.5"));
        Assert.Equal(0, Count("| ad:"));
    }

    [Fact]
    public void NewGameKeepsTheScoreAsBest()
    {
        Start();
        Play.totalScore = 300;
        // Starting a new game saves the score in both PlayerPrefs and the profile, but only when
        // it beats the stored best, so 100 leaves 300 in place.
        string s = Do("send PlayScene OnNewGame", "wait 1");
        Assert.Equal(300, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(300, MyProfile.profile.bestScore);
        Assert.Contains("Score: Score : 0\n", s);
        Assert.Equal(3, Board(s).Count(c => c != "."));
        Play.totalScore = 100;
        Do("send PlayScene OnNewGame", "wait 1");
        Assert.Equal(300, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(300, MyProfile.profile.bestScore);
        // Without the device flag no leaderboard call is made.
        Assert.Equal(0, Count("leaderboard"));
        // A fresh device start has no stored best, so 120 becomes the best. Because sign-in is
        // allowed, OnNewGame signs in before it reports the score.
        Start("--device", "--offline");
        PlayGamesPlatform.bSignInAllowed = true;
        Play.totalScore = 120;
        s = Do("send PlayScene OnNewGame", "wait 1");
        Assert.Contains("| sign-in: signed in", Log);
        Assert.Contains("| leaderboard: reported 120 to YOUR_LEADERBOARD_ID", Log);
        Assert.Equal(120, PlayerPrefs.GetInt("BestScore"));
        Assert.Contains("Score: Score : 0\n", s);
    }

    [Fact]
    public void OptionsShowSettingsSaveTogglesAndResume()
    {
        Start();
        PlayerPrefs.SetInt("BestScore", 88);
        MyProfile.profile.bestScore = 88;
        Layout(2, 0, 5, 24);
        string s = Do("send PlayScene OnOption", "wait 1");
        Assert.Contains("popups: OptionPopup", s);
        Assert.Contains("BestScore: 88", s);
        // Checked means off, so sound starts on and vibration starts off.
        Assert.Contains("SoundToggle: [ ]", s);
        Assert.Contains("VibeToggle: [x]", s);
        // A tap while the options popup is open is ignored, so the die at cell 0 stays selected.
        Assert.Equal("[2]", Board(Do("toggle SoundToggle", "tap 24"))[0]);
        // After the popup closes, the tap selects cell 24, and because sound was toggled off no
        // sound line is logged.
        s = Do("send OptionPopup Close", "wait 1", "tap 24");
        Assert.Contains("popups: none", s);
        Assert.Equal("[5]", Board(s)[24]);
        Assert.Equal(0, Count("| sound:"));
        // Rebooting from the same directory shows that the Sound pref was saved as 0.
        Boot(Dir);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
    }

    [Fact]
    public void HowToPlayTurnsPagesAndMovesTheDot()
    {
        Start();
        string s = Do("send PlayScene OnHowToPlay", "wait 1");
        Assert.Contains("popups: HowToPlay", s);
        // Each of the three pages is shown alone, with CurDot on the matching dot; a click turns
        // the page, and the click after page 3 closes the popup.
        for (int page = 1; page <= 3; page++)
        {
            Assert.Equal(new[] { "Page" + page }, Shown(s).Where(w => w.StartsWith("Page")));
            Assert.Equal(Engine.FindAny("Dot" + page).transform.position, Engine.FindAny("CurDot").transform.position);
            s = Do("click", "wait 1");
        }
        Assert.Contains("popups: none", s);
    }

    [Fact]
    public void LeaderboardSignsInFirstOrGivesANotice()
    {
        // Offline, sign-in is refused and a notice is shown instead of the leaderboard.
        Start("--offline");
        Do("send PlayScene OnScoreBoard", "wait 0.5");
        Assert.Contains("| sign-in: refused", Log);
        Assert.Contains("NoticeLabel: Login failed. plz try again.", Log);
        Assert.Equal(0, Count("leaderboard"));
        PlayGamesPlatform.bSignInAllowed = true;
        Do("send PlayScene OnScoreBoard");
        Assert.Contains("| sign-in: signed in", Log);
        Assert.Contains("| leaderboard: no scores", Log);
        // Once signed in, a second request opens the leaderboard without signing in again.
        string s = Do("send PlayScene OnScoreBoard");
        Assert.Contains("| leaderboard: no scores", s);
        Assert.DoesNotContain("sign-in", s);
    }

    [Fact]
    public void RatingOpensTheStoreAndResets()
    {
        Start();
        Layout(3, 12);
        Play.totalScore = 50;
        Assert.Contains("popups: GameoverPopup", Do("send PlayScene GameOver", "wait 1"));
        // Rating from the game-over popup opens the store page, closes the popup and starts a new
        // game.
        string s = Do("send PlayScene OnRating", "wait 1");
        Assert.Contains("| url: https://play.google.com/store/apps/details?id=com.Pririrex.RollTheDice", Log);
        Assert.Contains("popups: none", s);
        Assert.Contains("Score: Score : 0\n", s);
        Assert.Equal(3, Board(s).Count(c => c != "."));
    }

    [Fact]
    public void BackClosesTheTopPopupAndStaysInTheScene()
    {
        Boot();
        PlayerPrefs.SetInt("Tutorial", 1);
        Do("wait 0.2");
        // A message popup is opened in the intro scene so that Escape has something to close.
        GameData.g_curScene.msgPop.Open("Hello");
        Assert.Contains("popups: MsgPopup", Do("wait 0.5"));
        Assert.Contains("popups: none", Do("key Escape"));
        // With nothing open, Escape keeps the intro scene rather than leaving it.
        Assert.StartsWith("== scene 0", Do("key Escape", "wait 1"));
        Do("wait 6", "send PlayScene OnStartPlay", "wait 1", "send PlayScene OnOption");
        Play.msgPop.Open("Top");
        Assert.Contains("popups: MsgPopup OptionPopup", Do("wait 1"));
        // Escape closes only the top popup: first the message, then the options, and after that
        // the scene stays as it is.
        Assert.Contains("popups: OptionPopup\n", Do("key Escape", "wait 1"));
        Assert.Contains("popups: none", Do("key Escape", "wait 1"));
        Assert.StartsWith("== scene 1", Do("key Escape", "wait 2"));
    }

    [Fact]
    public void EditorKeysStepRollPushAndDrop()
    {
        Tutorial();
        // In the editor, W finishes the current tutorial action at once.
        Assert.Contains("TutoDescText: When matched, one dice disappear", Do("key W", "wait 0.5"));
        Start();
        Layout(1, 12);
        // D, A and S roll the selected die right, left and down.
        Assert.StartsWith("[", Board(Do("key D", "wait 0.3"))[13]);
        Assert.StartsWith("[", Board(Do("key A", "wait 0.3"))[12]);
        Assert.StartsWith("[", Board(Do("key S", "wait 0.3"))[17]);
        // F5 drops a 5 on the pointed cell, and UpArrow pushes the die back up from 17 to 12,
        // which starts the cooldown.
        Assert.Equal("5", Board(Do("point 0", "key F5", "wait 0.5"))[0]);
        string s = Do("key UpArrow", "wait 1");
        Assert.StartsWith("[", Board(s)[12]);
        Assert.Contains("Push: Push 9", s);
        // With the device flag these editor keys do nothing: the 1 stays at 12 and is the only
        // die.
        Start("--device");
        Layout(1, 12);
        s = Do("key D", "wait 0.3", "key UpArrow", "wait 0.3", "point 0", "key F5", "wait 0.5");
        Assert.Equal("[1]", Board(s)[12]);
        Assert.Single(Board(s), c => c != ".");
    }

    [Fact]
    public void SettingsBestScoreAndTutorialFlagSurviveARestart()
    {
        Boot();
        string dir = Dir;
        // On the first start the tutorial opens.
        Assert.Contains("popups: TutoTitle", Do("wait 6", "send PlayScene OnStartPlay", "wait 1"));
        Play.totalScore = 270;
        // Quitting writes the profile, which holds the best score and both toggle settings.
        Do("send PlayScene OnNewGame", "wait 1", "send PlayScene OnOption", "wait 1", "toggle SoundToggle", "toggle VibeToggle", "quit");
        string profile = File.ReadAllText(Path.Combine(dir, "profile.json"));
        Assert.Contains("\"bestScore\":270", profile);
        Assert.Contains("\"bSound\":false", profile);
        Assert.Contains("\"bVibration\":true", profile);
        Boot(dir);
        // After the reboot the tutorial is skipped, and the toggles come back checked for sound
        // off and unchecked for vibration on.
        string s = Do("wait 6", "send PlayScene OnStartPlay", "wait 1");
        Assert.Contains("popups: none", s);
        Assert.Equal(3, Board(s).Count(c => c != "."));
        s = Do("send PlayScene OnOption", "wait 1");
        Assert.Contains("BestScore: 270", s);
        Assert.Contains("SoundToggle: [x]", s);
        Assert.Contains("VibeToggle: [ ]", s);
    }

    [Fact]
    public void MsgPopupShowsOneLayoutPerCallAndCloses()
    {
        Start();
        MsgPopup m = Play.msgPop;
        // Waits briefly, then names the MsgPopup layouts that are active.
        string Active()
        {
            Do("wait 0.1");
            return string.Join(" ", m.listResources.Where(r => r.gameObject.activeInHierarchy).Select(r => r.name));
        }
        m.OpenNoButton("Saved", "Done");
        string s = Do("wait 1");
        // Each Open or Confirm call shows exactly one layout that matches its call.
        Assert.Equal("NoButtonTitle", Active());
        Assert.Contains("Msg: Saved", s);
        Assert.Contains("Title: Done", s);
        m.Open("Plain");
        Assert.Equal("NoButton", Active());
        Assert.Contains("popups: none", Do("press MsgPopup", "wait 1"));
        m.Confirm(MSG_POP_TYPE.ConfirmBasic, "Sell?", "No undo");
        UILabel warning = m.listResources[1].lbWarning;
        Assert.Equal("ConfirmBasicWarning", Active());
        // The warning is red by default and turns cyan-green when the last argument is false.
        Assert.Equal(new Color(1f, 0f, 0f), warning.color);
        m.Confirm(MSG_POP_TYPE.ConfirmBasic, "Sell?", "Good deal", null, null, false);
        Assert.Equal(new Color(0f, 1f, 0.87f), warning.color);
        // A confirm popup is not closed by a press on its body; only OnNo closes it here.
        Assert.Contains("Warning: Good deal", Do("press MsgPopup", "wait 1"));
        m.OnNo();
        Assert.Contains("popups: none", Do("wait 1"));
        m.ConfirmNumber(7, "Trade?");
        s = Do("wait 1");
        // The number layout shows the number without a price and keeps the icon hidden behind its
        // box sprite.
        Assert.Equal("ConfirmMulti", Active());
        Assert.Contains("Number: 7", s);
        Assert.DoesNotContain("Price:", s);
        Assert.Contains("IconBack[event_numberexchange_popup_box]", s);
        Assert.DoesNotContain("Icon", Shown(s));
        // ConfirmUse prefixes the price with "x" and sizes the icon to 100×25.
        m.ConfirmUse(3, "Use?", "Common", "icon");
        s = Do("wait 0.1");
        Assert.Contains("Price: x 3", s);
        Assert.Contains("IconBack[common_itempopup_itembox]", s);
        UISprite icon = m.listResources[4].spIcon;
        Assert.Equal((100, 25), (icon.width, icon.height));
        m.ConfirmBuy(120, "Buy?");
        s = Do("wait 0.1");
        Assert.Contains("Price: 120", s);
        Assert.DoesNotContain("Icon", Shown(s));
        // A click closes the buy popup.
        Assert.Contains("popups: none", Do("click", "wait 1"));
    }

    [Fact]
    public void WindowsOpenAndCloseWithEveryEffectAndDimUnderTheTop()
    {
        Start();
        GameObject go = null;
        WindowUI w = null;
        UIEffect[] open = { UIEffect.None, UIEffect.ScaleUp, UIEffect.LToR, UIEffect.RToL, UIEffect.UpToDown, UIEffect.DownToUp, UIEffect.Custom, UIEffect.FadeInOut };
        UIEffect[] close = { UIEffect.None, UIEffect.ScaleDown, UIEffect.LToR, UIEffect.RToL, UIEffect.UpToDown, UIEffect.DownToUp, UIEffect.Custom, UIEffect.FadeInOut };
        // For each open and close effect, the window ends at the origin at full scale and full
        // alpha, then is hidden after closing with no live popups left.
        for (int i = 0; i < open.Length; i++)
        {
            go = new GameObject("Win" + i);
            go.AddComponent<UISprite>();
            w = go.AddComponent<WindowUI>();
            w.openEffect = open[i];
            w.closeEffect = close[i];
            w.Open();
            Assert.Contains("popups: Win" + i, Do("wait 1"));
            Assert.True(go.activeInHierarchy);
            Assert.True(go.transform.position.sqrMagnitude < 1e-6f, open[i] + " position");
            Assert.Equal(1f, go.transform.localScale.x, 3);
            Assert.Equal(1f, go.GetComponent<UISprite>().alpha, 3);
            w.Close();
            Assert.Contains("popups: none", Do("wait 1"));
            Assert.False(go.activeInHierarchy, close[i] + " hides");
            Assert.Equal(0, Play.GetLivePopCount());
        }
        // Toggle returns true when it opens the window and false when it closes it.
        Assert.True(w.Toggle());
        Assert.False(w.Toggle());
        Assert.Contains("popups: none", Do("wait 1"));
        // An open stops a running close, and a close a running open.
        w.Open();
        // Opening during a close, or opening instantly during a close, cancels the close and the
        // window stays open. An instant close followed by an open then a close ends hidden.
        Do("wait 1", "send Win7 Close", "wait 0.1", "send Win7 Open");
        Assert.Contains("popups: Win7", Do("wait 1"));
        Assert.True(go.activeInHierarchy);
        Do("send Win7 Close", "wait 0.1", "send Win7 OpenInstantly");
        Assert.Contains("popups: Win7", Do("wait 1"));
        Assert.True(go.activeInHierarchy);
        w.closeEffect = UIEffect.None;
        Do("send Win7 Close", "wait 1", "send Win7 Open", "send Win7 Close");
        Assert.Contains("popups: none", Do("wait 1"));
        Assert.False(go.activeInHierarchy);
        GameObject side = new GameObject("Side");
        side.AddComponent<UISprite>();
        // A window that slides in from the left keeps its own y of 0.
        side.transform.position = new Vector3(0.2f, 0f, 0f);
        WindowUI sideWin = side.AddComponent<WindowUI>();
        sideWin.openEffect = UIEffect.LToR;
        sideWin.Open();
        Do("wait 1");
        Assert.Equal(0f, side.transform.position.y, 3);
        w.bCloseOnTouch = true;
        w.bUseBg = true;
        // With a background at depth 40, the full dim sits one step below at 39. When the message
        // popup opens on top, the half dim takes its place at 29.
        w.curDepth = 40;
        w.OpenInstantly();
        Assert.True(go.activeInHierarchy);
        Assert.Contains("DimFull", Shown(Do("wait 0.1")));
        Assert.Equal(39, Play.PanelBg.depth);
        Play.msgPop.Open("Over");
        Assert.Contains("DimHalf", Shown(Do("wait 1")));
        Assert.Equal(29, Play.PanelBg.depth);
        // CloseAllPopup removes both dims.
        Play.CloseAllPopup();
        string s = Do("wait 1");
        Assert.Contains("popups: none", s);
        Assert.DoesNotContain("DimFull", Shown(s));
        Assert.DoesNotContain("DimHalf", Shown(s));
        w.OpenInstantly();
        // With bCloseOnTouch set, pressing the window closes it.
        Assert.Contains("popups: none", Do("press Win7", "wait 1"));
    }

    [Fact]
    public void SceneServices()
    {
        Start();
        PlayScene p = Play;
        // Two notices show together and are gone after three seconds.
        p.Notice("one");
        p.Notice("two");
        string s = Do("wait 0.5");
        Assert.Contains("NoticeLabel: one", s);
        Assert.Contains("NoticeLabel: two", s);
        Assert.DoesNotContain("NoticeLabel: one", Do("wait 3"));
        p.Notice("three");
        Assert.Contains("NoticeLabel: three", Do("wait 0.1"));
        // Only two labels are ever created under NoticePos; a third notice reuses one of them.
        Assert.Equal(2, Object.FindObjectsOfType<UILabel>(true).Count(l => l.transform.parent == Engine.FindAny("NoticePos").transform));
        // Warning tints the fade texture red and then hides it.
        p.Warning(1f);
        Do("wait 0.2");
        Assert.Equal(Color.red.r, p.fadeTex.color.r);
        Assert.Equal(0f, p.fadeTex.color.g);
        Assert.DoesNotContain("Fade", Shown(Do("wait 1")));
        // FadeOut calls the named method when it finishes, which opens the options popup.
        p.FadeOut(0.5f, "OnOption");
        s = Do("wait 0.6");
        Assert.Contains("Fade", Shown(s));
        Assert.Contains("popups: OptionPopup", s);
        p.FadeIn(0.5f);
        Assert.DoesNotContain("Fade", Shown(Do("wait 0.6")));
        p.FlashOut(Color.white, 0.2f);
        Do("wait 0.3");
        Assert.Equal(1f, p.whiteTex.alpha);
        p.FlashIn(Color.white, 0.2f);
        Do("wait 0.3");
        Assert.Equal(0f, p.whiteTex.alpha);
        // PlaySound logs the clip and its volume, and stays silent once the profile turns sound
        // off.
        p.PlaySound(SND_TYPE.Click2, 0.5f);
        Assert.Contains("| sound: Click2 at 0.5", Do("wait 0.1"));
        MyProfile.profile.bSound = false;
        p.PlaySound(SND_TYPE.Click2);
        Assert.DoesNotContain("sound", Do("wait 0.1"));
        // GetAtlas returns the same cached atlas each time and null for an unknown name, and the
        // null result is not cached.
        Assert.Same(p.GetAtlas("Common"), p.GetAtlas("Common"));
        Assert.Null(p.GetAtlas("Missing"));
        Assert.Null(p.GetAtlas("Missing"));
        Assert.Single(p.listAtlas);
        p.Pause();
        // The real-time invoke still runs while the game is paused and sets the resolution.
        p.InvokeRealTime("ChangeAspect", 0.5f);
        s = Do("wait 1");
        Assert.Contains("paused", s);
        Assert.Contains("| resolution: 720x1280", s);
        p.Resume();
        Assert.DoesNotContain("paused", Do("wait 0.1"));
        p.OnExitGame();
        Assert.Contains("| quit", Do("wait 0.1"));
    }

    [Fact]
    public void BasePopupSetsLabelsAndButtonsByIndex()
    {
        Start();
        BasePopup pop = new GameObject("Shop").AddComponent<BasePopup>();
        UILabel title = new GameObject("ShopTitle").AddComponent<UILabel>();
        UIButton buy = new GameObject("Buy").AddComponent<UIButton>();
        pop.listLbCommon = new List<UILabel> { title };
        pop.listBtCommon = new List<UIButton> { buy };
        // Index 1 has no label or button, so those calls are ignored, as the asserts show.
        pop.SetStringCommon(0, "Dice shop");
        pop.SetStringCommon(1, "Lost");
        pop.SetButtonEnable(0, false);
        pop.SetButtonEnable(1, true);
        pop.SetSelectedObj(title.gameObject);
        string s = Do("wait 0.1");
        Assert.Contains("ShopTitle: Dice shop", s);
        Assert.DoesNotContain("Lost", s);
        Assert.False(buy.isEnabled);
        Assert.Same(title.gameObject, pop.selectedObject);
    }

    [Fact]
    public void NoticeClampsToTheEdgesAndEndsHidden()
    {
        Start();
        // Positions are clamped on x to the range scale×-60 to scale×420; a value inside that
        // range is left as it is.
        float scale = GameData.g_PlayData.scaleX;
        NoticeUI match = NGUITools.AddChild(Play.playArea, Play.pfMatching).GetComponent<NoticeUI>();
        match.Set(new Vector3(-1f, 0.3f, 0f), 4);
        Assert.Equal(new Vector3(scale * -60f, 0.3f, 0f), match.transform.position);
        Assert.Contains("Number: 4", Do("wait 0.1"));
        match.Set(new Vector3(2f, 0f, 0f), 5);
        Assert.Equal(scale * 420f, match.transform.position.x);
        match.Set(new Vector3(0.3f, 0f, 0f), 6);
        Assert.Equal(0.3f, match.transform.position.x);
        // A matching notice is hidden again within four seconds.
        Do("wait 4");
        Assert.False(match.gameObject.activeInHierarchy);
        NoticeUI link = NGUITools.AddChild(Play.playArea, Play.pfLink).GetComponent<NoticeUI>();
        link.Set("Combo!");
        Assert.Contains("LinkNotice: Combo!", Do("wait 0.5"));
        Do("wait 3");
        Assert.False(link.gameObject.activeInHierarchy);
        // A link notice that has been hidden can be shown again.
        link.Set("Again!");
        Assert.Contains("LinkNotice: Again!", Do("wait 0.5"));
        // A second link notice with a number replaces the first, and its number disappears when it
        // expires.
        Play.Notice(NOTICE_TYPE.NoticeLink, 2);
        Do("wait 1");
        Play.Notice(NOTICE_TYPE.NoticeLink, 3);
        Assert.Contains("Number: 3", Do("wait 2.3"));
        Do("wait 1");
        Assert.DoesNotContain("Number: 3", Do("wait 0.1"));
    }
}
