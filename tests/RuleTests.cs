/*
 * Checks the game's rules through the same HostDriver snapshots: die faces while rolling and
 * pushing, where pushes may go and how often, chain scanning and scoring, the roll counter, popup
 * dimming, MsgPopup callbacks, and what each store holds across a reload.
 */
using System.Collections.Generic;
using System.Linq;
using Defines;
using UnityEngine;
using Xunit;
using static HostDriver;

public class RuleTests
{
    [Fact]
    public void DieOppositeFacesAddToSevenAndAPushKeepsTheTop()
    {
        Start();
        // For each face v, two rolls to the right end on 7−v; for example, a 2 becomes a 5. A roll
        // left then right gives the face back, two rolls down give v, and a push keeps the top.
        for (int v = 1; v <= 6; v++)
        {
            Layout(v, 12);
            Assert.Equal($"[{7 - v}]", Board(Do("key D", "wait 0.3", "key D", "wait 0.3"))[14]);
            Assert.Equal($"[{7 - v}]", Board(Do("key A", "wait 0.3", "key D", "wait 0.3"))[14]);
            Assert.Equal($"[{v}]", Board(Do("key S", "wait 0.3", "key S", "wait 0.3"))[24]);
            string s = Do("key UpArrow", "wait 1");
            Assert.Equal($"[{v}]", Board(s)[19]);
            Assert.Contains($"top die: {v}", s);
        }
    }

    [Fact]
    public void PushTapPastARowEndIsRefused()
    {
        Start();
        // Cell 4 ends the first row and cell 5 starts the second, so a tap across the row end is
        // refused and the push stays ready.
        Layout(3, 4);
        Assert.Equal("[3]", Board(Do("tap 5", "wait 1"))[4]);
        Layout(3, 5);
        string s = Do("tap 4", "wait 1");
        Assert.Equal("[3]", Board(s)[5]);
        Assert.Contains("Push: Push\n", s);
        // A tap on a cell that is not next to the selected die leaves it where it is.
        Assert.Equal("[3]", Board(Do("tap 0", "wait 1"))[0]);
    }

    [Fact]
    public void ChainScanStopsAtGapOtherValueAndEdge()
    {
        Start();
        // The 1 at 19 rolls up to 14 as a 5: 13 and 12 in line, then a 3; 15 is the next row; 9 and 4 up to the edge; 24 past the gap.
        int[] layout = { 1, 19, 5, 13, 5, 12, 3, 11, 5, 10, 5, 15, 5, 9, 5, 4, 5, 24 };
        // With the expanded scan the chain scores 125 and the other dice stay as listed.
        Layout(layout);
        string s = Do("drag 19 14", "wait 2");
        string[] b = Board(s);
        Assert.Contains("Score: Score : 125\n", s);
        Assert.Equal("[6:2]", b[14]);
        Assert.Equal("5 3 5 5", string.Join(" ", new[] { 10, 11, 15, 24 }.Select(i => b[i])));
        Assert.Equal(6, b.Count(c => c != "."));
        // Without the expanded scan the same move scores 170.
        Play.expandChain = false;
        Layout(layout);
        s = Do("drag 19 14", "wait 2");
        Assert.Contains("Score: Score : 170\n", s);
        Assert.Equal("[6:2] 5 5", Board(s)[14] + " " + Board(s)[4] + " " + Board(s)[12]);
    }

    [Fact]
    public void ScoreIsLevelsTimesMatchBonusThenTimesTheMerges()
    {
        Start();
        // A 2 rolled down onto 12 shows 6, which matches the 6s at 11 and 13 for 45 with a match
        // notice of 3.
        Layout(2, 7, 6, 11, 6, 13);
        string s = Do("drag 7 12", "wait 2");
        Assert.Contains("Score: Score : 45\n", s);
        Assert.Equal("[1:2]", Board(s)[12]);
        Assert.Contains("MatchNotice: Match", s);
        Assert.Contains("Number: 3", s);
        // With a 1 at 17 instead, the move leads on to a chain scoring 145, and the turn best is
        // 100.
        Layout(2, 7, 6, 11, 1, 17);
        s = Do("drag 7 12", "wait 3");
        Assert.Contains("Score: Score : 145\n", s);
        Assert.Contains("TurnHighScore: turn high score : 100", s);
        Assert.Equal("[2:3]", Board(s)[12]);
        Assert.Contains("LinkNotice: Chain", s);
    }

    [Fact]
    public void PushCooldownCountsDownOncePerTurnAndRefusesPushes()
    {
        Start();
        Layout(3, 12);
        string s = Do("tap 13", "wait 1");
        // Each turn lowers the push cooldown by one, and until it reaches zero a tap beside the
        // die is refused.
        for (int left = 9; left > 0; left--)
        {
            Assert.Contains("Push: Push " + left + "\n", s);
            Layout(3, 12);
            Assert.Equal("[3]", Board(Do("tap 11", "wait 1"))[12]);
            s = Do("drag 12 13", "wait 1");
        }
        Assert.Contains("Push: Push\n", s);
        Layout(3, 12);
        Assert.Equal("[3]", Board(Do("tap 11", "wait 1"))[11]);
    }

    [Fact]
    public void DieDroppedOnATakenCellIsIgnored()
    {
        Start();
        Layout(3, 12);
        // Dropping onto a cell that already holds a die changes nothing.
        string s = Do("point 12", "key F5", "wait 1");
        Assert.Equal("[3]", Board(s)[12]);
        Assert.Single(Board(s), c => c != ".");
    }

    [Fact]
    public void RollCounterCountsDownAndWraps()
    {
        Boot();
        PlayerPrefs.SetInt("Tutorial", 1);
        Do("wait 6");
        // A maximum of 2 shows the counter going down and wrapping back to 2.
        Play.maxMoveCount = 2;
        Do("send PlayScene OnStartPlay", "wait 1");
        Assert.Contains("RollLeft: Roll left : 2", Layout(1, 12));
        Assert.Contains("RollLeft: Roll left : 1", Do("key D", "wait 0.3"));
        Assert.Contains("RollLeft: Roll left : 2", Do("key A", "wait 0.3"));
        Assert.Contains("RollLeft: Roll left : 1", Do("key S", "wait 0.3"));
    }

    [Fact]
    public void DimFollowsTheNewTopPopupAfterAClose()
    {
        Start();
        // Popups stack in the order HowToPlay, then Options, then the message.
        Do("send PlayScene OnHowToPlay", "wait 1", "send PlayScene OnOption");
        Play.msgPop.Open("Top");
        Assert.Equal(29, Play.PanelBg.depth);
        // Closing the top popup moves the dim to the new top: full at 9 under the options popup,
        // then half at 19 under HowToPlay.
        Play.msgPop.Close();
        string s = Do("wait 1");
        Assert.Contains("DimFull", Shown(s));
        Assert.DoesNotContain("DimHalf", Shown(s));
        Assert.Equal(9, Play.PanelBg.depth);
        Play.optionPop.Close();
        s = Do("wait 1");
        Assert.Contains("popups: HowToPlay\n", s);
        Assert.Contains("DimHalf", Shown(s));
        Assert.DoesNotContain("DimFull", Shown(s));
        Assert.Equal(19, Play.PanelBg.depth);
    }

    [Fact]
    public void MsgPopupCallsBackOnceAndShowsNothingWithoutALayout()
    {
        Start();
        Play.msgPop.Confirm(MSG_POP_TYPE.ConfirmBasic, "Options?", null, Play.gameObject, "OnOption");
        Do("wait 1");
        // A second OnYes does nothing: the callback runs once, one click sound plays and no error
        // is logged.
        Play.msgPop.OnYes();
        Play.msgPop.OnYes();
        Assert.Contains("popups: OptionPopup\n", Do("wait 1"));
        Assert.Equal(1, Count("| sound: Click1"));
        Assert.Equal(0, Count("error"));
        GameObject go = new GameObject("Plain");
        go.SetActive(false);
        MsgPopup m = go.AddComponent<MsgPopup>();
        MsgPopResource res = new GameObject("Only").AddComponent<MsgPopResource>();
        res.transform.SetParent(go.transform);
        res.ePopType = MSG_POP_TYPE.NoButton;
        res.lbMsg = res.gameObject.AddComponent<UILabel>();
        m.listResources = new List<MsgPopResource> { res };
        go.SetActive(true);
        // A popup with only the NoButton layout shows Open normally. A call that needs a missing
        // layout shows nothing, though the popup still counts as open.
        m.Open("Shown");
        Assert.Contains("Only: Shown", Do("wait 1"));
        m.ConfirmNumber(3, "Hidden");
        string s = Do("wait 1");
        Assert.Contains("popups: OptionPopup Plain", s);
        Assert.DoesNotContain("Only:", s);
        Assert.DoesNotContain("Hidden", s);
    }

    [Fact]
    public void TeardownSavesPrefsAndProfileAndPrefsWinOnReload()
    {
        Boot();
        string dir = Dir;
        Do("wait 6");
        PlayerPrefs.SetInt("Vibration", 1);
        MyProfile.profile.bestScore = 500;
        Do("quit");
        // After the reload the profile keeps its best score and vibration setting until the Play
        // scene loads at six seconds, when the prefs overwrite them: Vibration 1 turns it on, and
        // the best score becomes 0.
        Boot(dir);
        Do("wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));
        Assert.Equal(500, MyProfile.profile.bestScore);
        Assert.False(MyProfile.profile.bVibration);
        Do("wait 6");
        Assert.True(MyProfile.profile.bVibration);
        Assert.Equal(0, MyProfile.profile.bestScore);
    }
}
