/*
 * Runs the play screen of a grid dice game. It builds a square board of floor tiles, spawns dice
 * on empty cells, and lets the player roll the selected die by dragging toward a cell or push it
 * one cell by tapping an adjacent empty tile. Runs of same-valued neighbours merge into the
 * selected die and score points. Board state lives in listFloor (one tile per row-major index,
 * each holding its current die), listDice and listEmptyIdx, which every add, move and removal
 * keeps in step. Pointer input flows from Update through UpdateInput into repeated CheckTargetPos
 * calls, ProcessNextMove and MoveDice, and ProcessTouchEnd, OnAfterMove and OnAfterPush start
 * ProcessAfterMove, which runs the recursive ProcessChain, advances the turn and deploys a new
 * die. A numbered tutorial stage gates which inputs are accepted, and the public button handlers
 * drive popups, ads, the leaderboard and PlayerPrefs persistence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Members such as camUI, PlaySound, Notice(string), GetLivePopCount, CloseAllPopup, SetScene and
/// FadeIn are not declared here and come from the base class.
/// </summary>
public class PlayScene : BaseScene {
    /// <summary>
    /// Cells per side; the board holds boardSize*boardSize tiles indexed row-major as column +
    /// row*boardSize, so with 6 the cell at row 2, column 3 is index 15.
    /// </summary>
    public int boardSize = 6;
    public int totalScore;
    /// <summary>
    /// Value the roll counter returns to on a new game, on touch release, on continue and when it
    /// counts down to zero.
    /// </summary>
    public int maxMoveCount = 100;
    /// <summary>
    /// Remaining rewarded-ad continues; ResetGame sets it back to 2 and a finished ad takes one.
    /// </summary>
    [HideInInspector] public int leftContinue = 2;

    /// <summary>
    /// z coordinate a newly spawned die tweens down to; boardHeight is the z the floor tiles and
    /// the board origin sit at.
    /// </summary>
    public float diceHeight = 20f;
    public float boardHeight = 21.5f;
    /// <summary>
    /// Tile size plus gap gives the spacing between tile centres: 2.2 + 0.2 = 2.4 units by default.
    /// </summary>
    public float defaultBoardSize = 2.2f;
    public float defaultGabSize = 0.2f;
    /// <summary>
    /// When true, ProcessChain keeps walking each direction past the first equal neighbour; when
    /// false only the four direct neighbours can match.
    /// </summary>
    public bool expandChain = true;

    public GameObject playLight;
    public GameObject introArea;
    public GameObject playArea;
    public UISprite spTapToStart;
    public UISprite spTutoSpot, spTutoSpot2;
    public OptionPopup optionPop;
    public GameoverPopup gameoverPop;
    public TutorialPop tutoPop;
    public TutorialUI tutoTitle, tutoDesc;
    public GameObject objSelectMarker;
    public Camera cam3D;
    public UILabel lbScore, lbTurnHighScore, lbTurn, lbCount, lbPush;
    public DiceManager diceTop;
    public GameObject txDiceBg;
    public GameObject pfFloor, pfDice;
    public Transform floorStart;
    public UISprite pushIcon;

    public GameObject pfMatching, pfLink;

    /// <summary>
    /// Board index the selected die heads toward while the pointer is held; setting it to the die's
    /// own index stops further steps, because CheckTargetPos only steps when the two differ.
    /// </summary>
    private int moveTargetIdx = -1;

    /// <summary>
    /// 0 means no tutorial, 1 to 10 are scripted tutorial stages, and 11 or more means the tutorial
    /// has ended and normal rules apply.
    /// </summary>
    private int curTutorialStage;
    /// <summary>
    /// Score gathered across the merge rounds of one turn; it is multiplied by chainCount and
    /// banked when the chain ends.
    /// </summary>
    private int accumScore;
    private int turnCount;

    /// <summary>
    /// Turns left until push is usable again; pushing is only allowed at 0.
    /// </summary>
    private int pushLeft;

    /// <summary>
    /// Merge rounds completed so far in the current chain; reset when the chain ends.
    /// </summary>
    private int chainCount;
    /// <summary>
    /// Steps rolled or pushed since the last turn closed or the last selection; it must be nonzero
    /// before a chain check runs.
    /// </summary>
    private int moveCount;
    private int leftMoveCount = 10;

    private int turnHighScore;

    private float deltaDragX;
    private float deltaDragY;
    private bool bPush;
    private bool bPressed;
    private bool bBlockInput;
    /// <summary>
    /// Set when the pointer is released while the die cannot be checked yet, so OnAfterMove starts
    /// the after-move work once the roll has finished.
    /// </summary>
    private bool bCheckAfterMove;
    /// <summary>
    /// The round multiplier is basicMatchBonus + matchBonus * (matched - 1): 1.0 for one matched
    /// neighbour, 1.5 for two, 2.0 for three.
    /// </summary>
    private float basicMatchBonus = 1f;
    private float matchBonus = 0.5f;
    /// <summary>
    /// Seconds between repeated CheckTargetPos calls while the pointer is held.
    /// </summary>
    private float checkDuration = 0.02f;

    /// <summary>
    /// Names of methods in this class for Invoke and CancelInvoke, which look methods up by name,
    /// so each string must match its method exactly.
    /// </summary>
    private string strBlock = "BlockPlay";
    private string strResume = "ResumePlay";
    private string strRecharge = "Push recharging.. {0}";
    private string strScore = "Score : {0}";
    private string strLeft = "Roll left : {0}";
    private string strTurn = "Turn : {0}";
    private string strPush = "Push";
    private string strSpCantPush = "button_push_notyet";
    private string strSpPushable = "button_push_yellow";
    private string strPushComb = "Push {0}";
    private string strCheckTargetPos = "CheckTargetPos";
    private string strAdsId = "rewardedVideo";
    private string strScoreBoardID = "YOUR_LEADERBOARD_ID";
    private string strScoreBoardID_IOS = "HighScore_id";
    private string strTurnHScore = "turn high score : {0}";

    /// <summary>
    /// listFloor is indexed by board index. listEmptyIdx holds every index whose tile has no die
    /// and must agree with Floor.curDice after each change.
    /// </summary>
    private List<Floor> listFloor = new List<Floor>();
    private List<DiceManager> listDice = new List<DiceManager>();
    private List<int> listEmptyIdx = new List<int>();
    /// <summary>
    /// Indexes of dice matched in the current ProcessChain round.
    /// </summary>
    private List<int> listChainedIdx = new List<int>();
    private SelectableObj selectedObj;
    private DiceManager selectedDice;
    /// <summary>
    /// Shared scratch vector for positions. Each user overwrites only the components it needs, so a
    /// branch that skips an assignment inherits earlier values.
    /// </summary>
    private Vector3 vTemp = Vector3.zero;
    private Vector2 m_lastPos2d;
    private Vector2 m_pos2d;
    private NoticeUI linkUI;
    /// <summary>
    /// Pool of match notices; an inactive entry is reused before a new one is created.
    /// </summary>
    private List<NoticeUI> listMatching = new List<NoticeUI>();

    /// <summary>
    /// Reads persisted settings before building the scene. When a key is missing, vibration
    /// defaults to off (0), sound to on (1) and the best score to 0.
    /// </summary>
    protected override void Awake() {
        Advertisement.Initialize("YOUR_ADS_GAME_ID");
        playLight.SetActive(false);
        objSelectMarker.SetActive(false);
        txDiceBg.SetActive(false);

        Defines.MyProfile.Load();
        Defines.MyProfile.profile.bestScore = PlayerPrefs.GetInt(Defines.GameData.gIdiom.strScore, 0);
        int value = PlayerPrefs.GetInt(Defines.GameData.gIdiom.strVibe, 0);

        if (value > 0) {
            Defines.MyProfile.profile.bVibration = true;
        } else {
            Defines.MyProfile.profile.bVibration = false;
        }

        value = PlayerPrefs.GetInt(Defines.GameData.gIdiom.strSound, 1);
        if (value > 0) {
            Defines.MyProfile.profile.bSound = true;
        } else {
            Defines.MyProfile.profile.bSound = false;
        }

        SetScene();
        introArea.SetActive(true);
        FadeIn(2.0F);
        base.Awake();
    }

    /// <summary>
    /// Saves the profile and flushes PlayerPrefs when the scene object goes away, so settings and
    /// the best score persist.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        Defines.MyProfile.Save();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The stage number is pre-incremented, so the first call from stage 0 opens stage 1.
    /// </summary>
    public void GoNextTutorial() {
        StartTutorial(++curTutorialStage);
    }

    /// <summary>
    /// Narration stages block input. Stages 3 (roll) and 9 (push) unblock it and hide the go-next
    /// control so the player must act, and ProcessChain advances out of those two once a chain
    /// completes. Stages 1 and 7 rebuild a fixed board. Ids without a case hit default and do
    /// nothing.
    /// </summary>
    private void StartTutorial(int id) {
        switch(id) {
            default: break;
            case 1:
                spTutoSpot2.gameObject.SetActive(false);
                // Drops the resume that ResetGame scheduled, so input stays blocked until stage 3.
                CancelInvoke(strResume);
                bBlockInput = true;
                RemoveAllDice();
                // AddDice starts ProcessDeployDice, whose code before its first wait runs
                // immediately, so listFloor[2].curDice is already set when SelectDice reads it on
                // the next line.
                AddDice(6, 2);
                SelectDice(listFloor[2].curDice);
                AddDice(1, 11);
                AddDice(2, 17);
                AddDice(3, 13);
                AddDice(2, 15);
                AddDice(4, 19);
                tutoTitle.Open("ACTION1 : Roll the dice!");
                break;
            case 2:
                spTutoSpot2.gameObject.SetActive(true);
                tutoDesc.Open("Check the top number.");
                break;
            case 3:
                bBlockInput = false;
                spTutoSpot.gameObject.SetActive(true);
                spTutoSpot2.gameObject.SetActive(false);
                tutoDesc.ToggleGoNext(false);
                tutoDesc.Open("Choose and roll a dice to match the top number.");
                break;
            case 4:
                bBlockInput = true;
                spTutoSpot.gameObject.SetActive(false);
                tutoDesc.ToggleGoNext(true);
                tutoDesc.Open("When matched, one dice disappear and chosen one gets one level up (darker)");
                break;
            case 5:
                tutoDesc.Open("Using higher level dice to get bigger point.");
                break;
            case 6:
                tutoDesc.Open("When matched, the top number will add 1.");
                break;
            case 7:
                tutoTitle.Open("ACTION2: Push the dice!");
                RemoveAllDice();
                AddDice(1, 7);
                SelectDice(listFloor[7].curDice);
                AddDice(1, 11);
                AddDice(2, 17);
                AddDice(3, 13);
                AddDice(2, 15);
                AddDice(4, 19);
                break;
            case 8:
                tutoDesc.Open("You can push a dice by clicking empty block.");
                break;
            case 9:
                bBlockInput = false;
                tutoDesc.ToggleGoNext(false);
                spTutoSpot.gameObject.SetActive(true);
                tutoDesc.Open("Choose a dice and click empty block.");
                break;
            case 10:
                bBlockInput = true;
                tutoDesc.ToggleGoNext(true);
                spTutoSpot.gameObject.SetActive(false);
                tutoDesc.Open("Push will be available every 10 turn.");
                break;
            // Ends the tutorial with a fresh board; curTutorialStage stays above 10, so normal
            // rules apply from here on.
            case 11:
                bBlockInput = false;
                ResetGame();
                break;
        }
    }

    /// <summary>
    /// Leaves the intro for play. Input is blocked first, and ResetGame then schedules ResumePlay
    /// 0.2 seconds later through OnClosePop. On the first ever run the tutorial starts, and its
    /// stage 1 cancels that pending resume. The tutorial flag is saved at once, so the tutorial
    /// only starts automatically one time.
    /// </summary>
    public void OnStartPlay() {
        PlaySound(Defines.SND_TYPE.GameStart);
        BlockPlay();
        playLight.SetActive(true);
        introArea.SetActive(false);
        playArea.SetActive(true);
        txDiceBg.SetActive(true);
        diceTop.gameObject.SetActive(false);
        // Moves the board origin to boardHeight before SetFloor lays tiles out from it.
        vTemp = floorStart.position;
        vTemp.z = boardHeight;
        floorStart.position = vTemp;

        leftMoveCount = maxMoveCount;

        // The floor grid must exist before ResetGame, which walks listFloor and deploys dice onto
        // it.
        SetFloor(boardSize, boardSize);
        ResetGame();

        int playOnce = PlayerPrefs.GetInt(Defines.GameData.gIdiom.strTuto, 0);
        if (playOnce == 0) {
            GoNextTutorial();
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strTuto, 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only a finished ad uses up a continue and restores the board; skipped or failed ads just
    /// show a notice.
    /// </summary>
    private void AdsResultCallback(ShowResult result) {
        switch(result) {
            case ShowResult.Finished:
                leftContinue--;
                Continue();
                break;
            case ShowResult.Skipped:
                Notice("ADs Skipped.");
                break;
            case ShowResult.Failed:
                Notice("ADs Failed.");
                break;
        }
    }

    /// <summary>
    /// Shows the rewarded video only when the ad unit is ready; the outcome arrives later through
    /// AdsResultCallback.
    /// </summary>
    public void OnAds() {
        if (Advertisement.IsReady(strAdsId)) {
            ShowOptions options = new ShowOptions { resultCallback = AdsResultCallback };
            Advertisement.Show(strAdsId, options);
        } else {
            Notice("Ads not ready.");
        }
    }

    public void OnOption() {
        BlockPlay();
        PlaySound(Defines.SND_TYPE.Click1);
        optionPop.Open();
    }

    /// <summary>
    /// Opens the store page, then closes the game over popup and starts a new game.
    /// </summary>
    public void OnRating() {
        PlaySound(Defines.SND_TYPE.Click1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Pririrex.RollTheDice");
        gameoverPop.Close();
        ResetGame();
    }

    /// <summary>
    /// Stops the repeating target check and clears the press. It then points moveTargetIdx at the
    /// selected die's own cell so no further step is taken toward an old target.
    /// </summary>
    void BlockPlay() {
        CancelInvoke(strCheckTargetPos);
        bPressed = false;

        if(selectedDice) {
            moveTargetIdx = selectedDice.boardIdx;
        }

        bBlockInput = true;
    }

    void ResumePlay() {
        bBlockInput = false;
    }

    /// <summary>
    /// Resumes input after 0.2 seconds rather than at once; StartTutorial stage 1 cancels this
    /// pending call by name.
    /// </summary>
    public void OnClosePop() {
        Invoke(strResume, 0.2f);
    }

    public void GameOver() {
        BlockPlay();
        gameoverPop.Open();
    }

    /// <summary>
    /// Continues after game over. It clears popups, makes push available, resets the roll counters
    /// and frees the cells at the nine listed indexes. If that removal cleared the selected die,
    /// the first remaining die in listDice is selected. Score and turn high score are kept.
    /// </summary>
    public void Continue() {
        PlaySound(Defines.SND_TYPE.Click1);
        if(GetLivePopCount() > 0) {
            CloseAllPopup();
        }

        lbTurnHighScore.text = string.Format(strTurnHScore, turnHighScore);
        pushLeft = 0;
        UpdatePushUI();
        moveCount = 0;
        leftMoveCount = maxMoveCount;
        lbCount.text = string.Format(strLeft, leftMoveCount);
        RemoveDice(6);
        RemoveDice(7);
        RemoveDice(8);
        RemoveDice(11);
        RemoveDice(12);
        RemoveDice(13);
        RemoveDice(16);
        RemoveDice(17);
        RemoveDice(18);
        if (selectedDice == null && listDice.Count > 0) {
            SelectDice(listDice[0]);
        }
        listChainedIdx.Clear();
    }

    public void OnHowToPlay() {
        PlaySound(Defines.SND_TYPE.Click1);
        if (GetLivePopCount() > 0) {
            CloseAllPopup();
        }

        BlockPlay();
        tutoPop.Open();
    }

    /// <summary>
    /// When signed in, shows the leaderboard. Otherwise it signs in first and calls itself again on
    /// success, which then takes the first branch.
    /// </summary>
    public void OnScoreBoard() {
        PlaySound(Defines.SND_TYPE.Click1);

        if(Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
            return;
        }

        Social.localUser.Authenticate((bool success) => {
            if(!success) {
                Notice("Login failed. plz try again.");
                return;
            }

            OnScoreBoard();
        });
    }

    /// <summary>
    /// Banks the score before starting over. In the editor it only stores the best score locally.
    /// On a device, a signed-in user reports totalScore first, and the board resets only if the
    /// report succeeds. Otherwise sign-in is attempted: success reruns this method down the report
    /// path, and failure stores the best score locally and resets.
    /// </summary>
    public void OnNewGame() {
        PlaySound(Defines.SND_TYPE.Click1);
        if (Application.isEditor) {
            if (GetLivePopCount() > 0) {
                CloseAllPopup();
            }
            Defines.MyProfile.profile.bestScore = Mathf.Max(Defines.MyProfile.profile.bestScore, totalScore);
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strScore, Defines.MyProfile.profile.bestScore);
            PlayerPrefs.Save();
            ResetGame();
        } else if (Social.localUser.authenticated) {
            Social.ReportScore(totalScore, strScoreBoardID, (bool success) => {
                if (success) {
                    if (GetLivePopCount() > 0) {
                        CloseAllPopup();
                    }
                    Defines.MyProfile.profile.bestScore = Mathf.Max(Defines.MyProfile.profile.bestScore, totalScore);
                    PlayerPrefs.SetInt(Defines.GameData.gIdiom.strScore, Defines.MyProfile.profile.bestScore);
                    PlayerPrefs.Save();
                    ResetGame();
                } else {
                    Notice("Update score failed. plz try again.");
                }
            });
        } else {
            Social.localUser.Authenticate((bool success, string str) => {
                if (success) {
                    OnNewGame();
                } else {
                    Notice("Update score successfully.");
                    Defines.MyProfile.profile.bestScore = Mathf.Max(Defines.MyProfile.profile.bestScore, totalScore);
                    PlayerPrefs.SetInt(Defines.GameData.gIdiom.strScore, Defines.MyProfile.profile.bestScore);
                    PlayerPrefs.Save();
                    ResetGame();
                }
            });
        }
        // Runs right away, before any of the callbacks above, so the profile is saved with the
        // values held at call time; the callbacks write the best score to PlayerPrefs themselves.
        Defines.MyProfile.Save();
    }

    /// <summary>
    /// Shows a floating chain or match counter near the selected die's tile. The link notice is one
    /// lazily created instance, and match notices come from listMatching. The position projects the
    /// tile through cam3D to screen space and back through camUI, then shifts by 0.2: right and
    /// down for links, right and up for matches. With no selected die, the position comes from
    /// whatever vTemp last held.
    /// </summary>
    public void Notice(NOTICE_TYPE eType, int number) {
        NoticeUI ui = null;
        switch(eType) {
            case NOTICE_TYPE.NoticeLink: {
                    if (linkUI == null) {
                        GameObject go = NGUITools.AddChild(playArea, pfLink);
                        ui = go.GetComponent<NoticeUI>();
                        linkUI = ui;
                    }
                    if (selectedDice) {
                        vTemp = camUI.ScreenToWorldPoint(cam3D.WorldToScreenPoint(listFloor[selectedDice.boardIdx].gameObject.transform.position));
                    }
                    vTemp.z = 0;
                    vTemp.x += 0.2f;
                    vTemp.y -= 0.2f;
                    if (linkUI) {
                        linkUI.Set(vTemp, number);
                    }
                }
                break;

            case NOTICE_TYPE.NoticeMatch: {
                    // The loop has no break, so it keeps the last inactive item it finds; a new
                    // notice is created only when all are active.
                    foreach(NoticeUI item in listMatching) {
                        if(!item.gameObject.activeInHierarchy) {
                            ui = item;
                        }
                    }

                    if(ui == null) {
                        GameObject go = NGUITools.AddChild(playArea, pfMatching);
                        ui = go.GetComponent<NoticeUI>();
                        listMatching.Add(ui);
                    }

                    if (selectedDice) {
                        vTemp = camUI.ScreenToWorldPoint(cam3D.WorldToScreenPoint(listFloor[selectedDice.boardIdx].gameObject.transform.position));
                    }
                    vTemp.z = 0;
                    vTemp.x += 0.2f;
                    vTemp.y += 0.2f;
                    if (ui) {
                        ui.Set(vTemp, number);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns to a fresh board. Input resumes 0.2 seconds later, counters and labels are reset,
    /// every die is destroyed, and every index from 0 to boardSize*boardSize-1 is marked empty
    /// before three dice are deployed.
    /// </summary>
    public void ResetGame() {
        if (GetLivePopCount() > 0) {
            CloseAllPopup();
        }

        OnClosePop();
        leftContinue = 2;

        pushLeft = 0;
        UpdatePushUI();

        diceTop.gameObject.SetActive(false);
        totalScore = 0;
        turnHighScore = 0;

        lbTurnHighScore.text = string.Format(strTurnHScore, turnHighScore);

        AddScore(0);
        moveCount = 0;
        leftMoveCount = maxMoveCount;
        lbCount.text = string.Format(strLeft, leftMoveCount);
        selectedObj = null;
        selectedDice = null;
        objSelectMarker.SetActive(false);

        // Tiles are cleared before their dice are destroyed, so no tile keeps a reference to a
        // destroyed die.
        foreach (Floor item in listFloor) {
            item.curDice = null;
        }
        foreach(DiceManager item in listDice) {
            Destroy(item.gameObject);
        }
        listDice.Clear();
        listEmptyIdx.Clear();
        listChainedIdx.Clear();

        int max = boardSize * boardSize;
        for (int i = 0; i < max; i++) {
            listEmptyIdx.Add(i);
        }

        // Each DeployDice starts ProcessDeployDice, which takes its cell out of listEmptyIdx
        // before its first wait, so the three dice land on three different cells. The first
        // becomes selected because selectedDice was just cleared.
        DeployDice(-1);
        DeployDice(-1);
        DeployDice(-1);

        // Turn numbering starts at 1 and goes up by one in each ProcessAfterMove.
        turnCount = 1;
        lbTurn.text = string.Format(strTurn, turnCount);
    }

    /// <summary>
    /// Lays out tiles row by row from floorStart, with x growing by column and y shrinking by row,
    /// spaced by tile size plus gap. With boardSize 6 and the default 2.4 spacing, row 1 column 2
    /// gets index 8 at start + (4.8, -2.4).
    /// </summary>
    void SetFloor(int countX, int countY) {
        GameObject go = null;
        float gap = defaultBoardSize + defaultGabSize;

        for (int i = 0; i < countY; i++) {
            for (int j = 0; j < countX; j++) {
                go = Instantiate(pfFloor, floorStart);
                vTemp.x = floorStart.position.x + (j) * gap;
                vTemp.y = floorStart.position.y - (i) * gap;
                vTemp.z = boardHeight;
                go.transform.position = vTemp;
                Floor f = go.GetComponent<Floor>();
                f.idx = j + i * boardSize;
                if (f) {
                    listFloor.Add(f);
                }
            }
        }
    }

    /// <summary>
    /// An idx of -1 picks a random entry of listEmptyIdx. Removing the chosen cell from that list
    /// is left to ProcessDeployDice.
    /// </summary>
    public void DeployDice(int idx = -1, bool bSound = false) {
        int newIdx = 0;
        if (idx == -1) {
            newIdx = Random.Range(0, listEmptyIdx.Count);
            newIdx = listEmptyIdx[newIdx];
        } else {
            newIdx = idx;
        }
        StartCoroutine(ProcessDeployDice(newIdx));
    }

    /// <summary>
    /// Slides the selected die one cell in eMove using Move rather than Roll. The edge checks keep
    /// the step on the board without wrapping across rows, and it stops if the target tile already
    /// has a die. Bookkeeping is updated before the animation starts, so later lookups already see
    /// the die in its new cell.
    /// </summary>
    private void PushDice(Defines.SLIDE eMove) {
        if (selectedDice == null) return;

        int targetIdx = selectedDice.boardIdx;
        int curRow = targetIdx / boardSize;
        int curColumn = targetIdx % boardSize;

        switch(eMove) {
            case Defines.SLIDE.Left:
                // The index is decremented before the column check, but the early return on column
                // 0 keeps the off-board value from being used.
                targetIdx--;
                if (curColumn == 0) return;
                break;
            case Defines.SLIDE.Right:
                if (curColumn == boardSize - 1) return;
                targetIdx++;
                break;
            case Defines.SLIDE.Up:
                if (curRow == 0) return;
                targetIdx -= boardSize;
                break;
            case Defines.SLIDE.down:
                if (curRow == boardSize -1) return;
                targetIdx += boardSize;
                break;
        }

        if (listFloor[targetIdx].curDice != null) return;

        moveCount++;
        listFloor[selectedDice.boardIdx].curDice = null;
        listEmptyIdx.Add(selectedDice.boardIdx);
        listEmptyIdx.Remove(targetIdx);

        selectedDice.boardIdx = targetIdx;
        listFloor[targetIdx].curDice = selectedDice;

        selectedDice.Move(listFloor[targetIdx].gameObject.transform.position);
    }

    /// <summary>
    /// Rolls the selected die one cell in eMove and returns whether it moved. It refuses at board
    /// edges, on occupied tiles and on cells missing from listEmptyIdx. Raising moveCount lets
    /// CanCheckDiceChain know the die moved during this press.
    /// </summary>
    private bool MoveDice(Defines.SLIDE eMove) {
        if (selectedDice == null) return false;

        int targetIdx = selectedDice.boardIdx;
        int curRow = targetIdx / boardSize;
        int curColumn = targetIdx % boardSize;

        switch (eMove) {
            case Defines.SLIDE.Left:
                targetIdx--;
                if(curColumn == 0) return false;
                break;
            case Defines.SLIDE.Right:
                if (curColumn == boardSize - 1) return false;
                targetIdx++;
                break;
            case Defines.SLIDE.Up:
                if (curRow == 0) return false;
                targetIdx -= boardSize;
                break;
            case Defines.SLIDE.down:
                if (curRow == boardSize - 1) return false;
                targetIdx += boardSize;
                break;
        }
        
        if (listFloor[targetIdx].curDice != null) return false;
        if (!listEmptyIdx.Contains(targetIdx)) return false;

        moveCount++;
        listFloor[selectedDice.boardIdx].curDice = null;
        listEmptyIdx.Add(selectedDice.boardIdx);
        listEmptyIdx.Remove(targetIdx);

        selectedDice.boardIdx = targetIdx;
        listFloor[targetIdx].curDice = selectedDice;

        selectedDice.Roll(eMove, listFloor[targetIdx].gameObject.transform.position);
        return true;
    }

    /// <summary>
    /// Takes one step from the selected die toward moveTargetIdx, trying the vertical step first
    /// and falling back to a horizontal one when that is blocked. A target in the same row only
    /// moves horizontally. Example with boardSize 6: a die at 14 (row 2, column 2) aiming at 27
    /// (row 4, column 3) tries down to 20. If 20 is taken, column 3 &gt; 2, so it tries right to
    /// 15. When the columns are equal, the fallback is left. Returns false when nothing moved or
    /// the die cannot move yet.
    /// </summary>
    bool ProcessNextMove() {
        if(selectedDice && selectedDice.CanMove()) {
            
            int srcIdx = selectedDice.boardIdx;
            int srcRow = srcIdx / boardSize;
            int srcCol = srcIdx % boardSize;
            int targetIdx = moveTargetIdx;
            int targetRow = targetIdx / boardSize;
            int targetCol = targetIdx % boardSize;
            bool bMoved = false;

            if(targetRow > srcRow) {
                bMoved = MoveDice(Defines.SLIDE.down);
                if(!bMoved) {
                    if(targetRow < srcRow) {
                        bMoved = MoveDice(Defines.SLIDE.Up);
                    } else if(targetCol > srcCol) {
                        bMoved = MoveDice(Defines.SLIDE.Right);
                    } else {
                        bMoved = MoveDice(Defines.SLIDE.Left);
                    }
                }
                return bMoved;
            } else if(targetRow < srcRow) {
                bMoved = MoveDice(Defines.SLIDE.Up);
                if(!bMoved) {
                    if(targetCol > srcCol) {
                        bMoved = MoveDice(Defines.SLIDE.Right);
                    } else {
                        bMoved = MoveDice(Defines.SLIDE.Left);
                    }
                }
                return bMoved;
            } else {
                if(targetCol > srcCol) {
                    bMoved = MoveDice(Defines.SLIDE.Right);
                } else {
                    bMoved = MoveDice(Defines.SLIDE.Left);
                }
                return bMoved;
            }
        }

        return false;
    }

    /// <summary>
    /// Copies the selected die's current rotation and level into diceTop and counts the roll
    /// counter down, wrapping to maxMoveCount at 0. If ProcessTouchEnd deferred the check and the
    /// die can now be checked, the flag is cleared and the turn closes.
    /// </summary>
    public void OnAfterMove() {
        PlaySound(Defines.SND_TYPE.RollDice, 0.8f);
        diceTop.Clone(selectedDice.diceObj.transform.rotation.eulerAngles, selectedDice.level);

        leftMoveCount--;
        if (leftMoveCount <= 0) leftMoveCount = maxMoveCount;
        lbCount.text = string.Format(strLeft, leftMoveCount);
        if (bCheckAfterMove && CanCheckDiceChain()) {
            bCheckAfterMove = false;
            StartCoroutine(ProcessAfterMove());
        }
    }

    /// <summary>
    /// Starts the 10-turn push cooldown; UpdatePushUI inside ProcessAfterMove immediately counts it
    /// down to 9. Clearing the press lets the chain check proceed without waiting for a release.
    /// </summary>
    public void OnAfterPush() {
        pushLeft = 10;
        diceTop.Clone(selectedDice.diceObj.transform.rotation.eulerAngles, selectedDice.level);
        bPressed = false;
        StartCoroutine(ProcessAfterMove());
        // process Chain
    }

    /// <summary>
    /// Called repeatedly while pressing. It raycasts at the latest pointer position, takes the
    /// index of the hit tile or die as moveTargetIdx, and steps toward it when it differs from the
    /// die's own cell. Stage 9 accepts no rolls. Stage 3 only accepts tiles 7 and 12 or the die at
    /// 12, and any other hit returns before the target changes.
    /// </summary>
    void CheckTargetPos() {
        if(bPressed) {
            if(curTutorialStage == 9) return;

            RaycastHit hit;
            Ray ray = cam3D.ScreenPointToRay(m_pos2d);
            if (Physics.Raycast(ray, out hit, 100F)) {
                if(hit.transform != null) {
                    selectedObj = hit.transform.gameObject.GetComponent<SelectableObj>();
                    if(selectedObj != null) {
                        if (selectedObj.eType == Defines.OBJ_TYPE.Board) {
                            Floor floor = selectedObj as Floor;
                            if(curTutorialStage == 3) {
                                if(floor.idx != 12 && floor.idx != 7) {
                                    return;
                                }
                            }
                            moveTargetIdx = floor.idx;
                        } else if(selectedObj.eType == Defines.OBJ_TYPE.Dice) {
                            DiceManager dice = selectedObj as DiceManager;
                            if(curTutorialStage == 3) {
                                if (dice.boardIdx != 12) {
                                    return;
                                }
                            }
                            moveTargetIdx = dice.boardIdx;
                        }
                        if(moveTargetIdx != selectedDice.boardIdx) {
                            ProcessNextMove();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts the push cooldown down by one per call while it is above 0 and shows the turns left.
    /// At 0 it shows the ready label and sprite. Example: with pushLeft 1 the wait sprite is set,
    /// the count drops to 0, and the same call switches to the ready state. The ready label only
    /// updates while lbPush is active.
    /// </summary>
    void UpdatePushUI() {
        if(pushLeft > 0) {
            if (!strSpCantPush.Equals(pushIcon.spriteName)) {
                pushIcon.spriteName = strSpCantPush;
            }

            pushLeft--;
            lbPush.text = string.Format(strPushComb, pushLeft);
        }

        if (pushLeft == 0 && lbPush.gameObject.activeInHierarchy) {
            lbPush.text = strPush;
            if(!strSpPushable.Equals(pushIcon.spriteName)) {
                pushIcon.spriteName = strSpPushable;
            }
        }
    }

    /// <summary>
    /// Removes and returns a random empty index, or returns -1 when the board is full.
    /// </summary>
    int getEmptyIndex() {
        if (listEmptyIdx.Count == 0) return -1;

        int getIdx = Random.Range(0, listEmptyIdx.Count);
        getIdx = listEmptyIdx[getIdx];
        listEmptyIdx.Remove(getIdx);
        return getIdx;
    }

    /// <summary>
    /// Closes a turn. It blocks input, runs merge chains to completion, and advances the push
    /// cooldown and turn count. Outside the tutorial (stage 0 or above 10) it drops a new die on a
    /// random empty cell before unblocking input. Resetting moveCount to 0 means a later release
    /// without a move triggers no further check.
    /// </summary>
    IEnumerator ProcessAfterMove() {
        // Reaching cell 12 in the two interactive tutorial stages hides the spotlight.
        if(curTutorialStage == 3 || curTutorialStage == 9) {
            if(selectedDice.boardIdx == 12) {
                spTutoSpot.gameObject.SetActive(false);
            }
        }
        bBlockInput = true;
        yield return StartCoroutine(ProcessChain());

        UpdatePushUI();

        moveCount = 0;
        turnCount++;
        lbTurn.text = string.Format(strTurn, turnCount);
        if(curTutorialStage == 0 || curTutorialStage > 10) {
            yield return StartCoroutine(ProcessDeployDice(getEmptyIndex()));
        }

        bBlockInput = false;
    }

    /// <summary>
    /// Scans outward from the selected die left, right, up and down, collecting consecutive dice
    /// with the same value; only the nearest one counts when expandChain is false. Each walk stops
    /// at the board edge, an empty tile or a different value. On a match, it animates the merge,
    /// removes and scores the matched dice, updates the selected die's level and value, then calls
    /// itself to look for a follow-up match. When a round finds nothing after at least one merge,
    /// the chain is scored and reset.
    /// </summary>
    IEnumerator ProcessChain() {
        int targetIdx = selectedDice.boardIdx;
        int curRow = targetIdx / boardSize;
        int curColumn = targetIdx % boardSize;
        int nextCol = curColumn;
        int nextRow = curRow;

        listChainedIdx.Clear();
        // The loop runs while the last visited column is not 0, so from column c it visits at most
        // c cells and never wraps into the previous row; from column 2 it checks columns 1 and 0.
        while (nextCol != 0) {
            targetIdx--;
            nextCol = targetIdx % boardSize;
            if (listFloor[targetIdx].curDice && listFloor[targetIdx].curDice.value == selectedDice.value) {
                listChainedIdx.Add(targetIdx);
            } else {
                break;
            }
            if(!expandChain) {
                break;
            }
        }

        targetIdx = selectedDice.boardIdx;
        nextCol = curColumn;
        while (nextCol != boardSize - 1) {
            targetIdx++;
            nextCol = targetIdx % boardSize;
            if (listFloor[targetIdx].curDice && listFloor[targetIdx].curDice.value == selectedDice.value) {
                listChainedIdx.Add(targetIdx);
            } else {
                break;
            }
            if (!expandChain) {
                break;
            }
        }

        targetIdx = selectedDice.boardIdx;
        nextRow = curRow;
        while (nextRow != 0) {
            targetIdx -= boardSize;
            nextRow = targetIdx / boardSize;
            if (listFloor[targetIdx].curDice && listFloor[targetIdx].curDice.value == selectedDice.value) {
                listChainedIdx.Add(targetIdx);
            } else {
                break;
            }
            if (!expandChain) {
                break;
            }
        }

        targetIdx = selectedDice.boardIdx;
        nextRow = curRow;
        // Row walks follow the same rule: from row r, at most boardSize-1-r cells are visited
        // downward.
        while (nextRow != boardSize - 1) {
            targetIdx += boardSize;
            nextRow = targetIdx / boardSize;
            if (listFloor[targetIdx].curDice && listFloor[targetIdx].curDice.value == selectedDice.value) {
                listChainedIdx.Add(targetIdx);
            } else {
                break;
            }
            if (!expandChain) {
                break;
            }
        }

        // Matched dice shrink and slide onto the selected die's position at boardHeight. They are
        // hidden first and destroyed only after the selected die's bounce.
        if(listChainedIdx.Count > 0) {
            int score = 0;
            score += selectedDice.level * 10;
            int highestLv = selectedDice.level;
            foreach(int item in listChainedIdx) {
                score += listFloor[item].curDice.level * 10;
                highestLv = Mathf.Max(highestLv, listFloor[item].curDice.level);
                vTemp = selectedDice.gameObject.transform.position;
                vTemp.z = boardHeight;
                LeanTween.scale(listFloor[item].curDice.gameObject, Defines.GameData.g_PlayData.v09, 0.3f).setEase(LeanTweenType.easeInOutExpo);
                LeanTween.move(listFloor[item].curDice.gameObject, vTemp, 0.3f).setEase(LeanTweenType.easeInOutExpo);
            }

            // The link notice appears from the second round on, showing the count of earlier
            // rounds: 1 on the second round, 2 on the third.
            if (chainCount >= 1) {
                Notice(NOTICE_TYPE.NoticeLink, chainCount);
                PlaySound(Defines.SND_TYPE.Chain);
            }
            chainCount++;
            
            yield return new WaitForSeconds(0.11f);
            PlaySound(Defines.SND_TYPE.CombineDice);
            LeanTween.scale(selectedDice.gameObject, Defines.GameData.g_PlayData.v12, 0.2f).setEase(LeanTweenType.easeInOutBounce);
            yield return new WaitForSeconds(0.21f);
            // The match notice counts every die merged in this round, including the selected one,
            // and shows only when at least two neighbours matched.
            if (listChainedIdx.Count >= 2) {
                Notice(NOTICE_TYPE.NoticeMatch, listChainedIdx.Count + 1);
                PlaySound(Defines.SND_TYPE.Matching);
            }
            foreach (int item in listChainedIdx) {
                listFloor[item].curDice.gameObject.SetActive(false);
            }
            LeanTween.scale(selectedDice.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeInOutBounce);
            yield return new WaitForSeconds(0.21f);
            // RemoveDice frees each matched cell in listFloor, listDice and listEmptyIdx; the
            // walks start at neighbours, so the selected die's own cell is never in this list.
            foreach(int item in listChainedIdx) {
                RemoveDice(item);
            }
            // Example: a selected die at level 1 with matched dice at levels 1 and 2 gives
            // 10+10+20 = 40. Two matches give a 1.5 rate, so the round adds 60 to accumScore.
            float bonusRate = basicMatchBonus + (matchBonus * (listChainedIdx.Count - 1));
            score = Mathf.RoundToInt(score * bonusRate);

            accumScore += score;
            listChainedIdx.Clear();

            if (!Application.isEditor && Defines.MyProfile.profile.bVibration) {
                Handheld.Vibrate();
            }

            // The selected die takes the highest level among the merged dice. Its value then steps
            // up by one, with 6 wrapping to 1, so the recursive call looks for neighbours equal to
            // the new value.
            selectedDice.SetLv(highestLv, 1);
            int newValue = selectedDice.value + 1;
            if(newValue > 6) {
                newValue = 1;
            }
            RefreshCurDice(newValue);
            yield return new WaitForSeconds(0.1f);

            // Recursion ends when a round finds no match; each nested round runs to completion
            // inside this one through yield return.
            yield return StartCoroutine(ProcessChain());
        } else if (chainCount > 0) {
            if (curTutorialStage == 3 || curTutorialStage == 9) {
                GoNextTutorial();
            }
            accumScore *= chainCount;
            AddScore(accumScore);
            if (accumScore > turnHighScore) {
                turnHighScore = accumScore;
                lbTurnHighScore.text = string.Format(strTurnHScore, turnHighScore);
            }
            accumScore = 0;
            chainCount = 0;
        }
    }

    /// <summary>
    /// Starts a chain check on the selected die without the turn bookkeeping of ProcessAfterMove.
    /// </summary>
    void CheckChain() {
        StartCoroutine(ProcessChain());
    }

    /// <summary>
    /// AddScore(0) only refreshes the label.
    /// </summary>
    void AddScore(int score) {
        totalScore += score;

        lbScore.text = string.Format(strScore, totalScore);
    }

    /// <summary>
    /// Destroys the die on a cell and marks the cell empty; an empty cell is left alone.
    /// selectedDice is cleared when it is the removed die, so the selection never refers to the
    /// destroyed object.
    /// </summary>
    void RemoveDice(int idx) {
        if (!listFloor[idx].curDice) {
            return;
        }

        if(selectedDice != null && selectedDice.boardIdx == idx) {
            selectedDice = null;
        }

        listDice.Remove(listFloor[idx].curDice);
        Destroy(listFloor[idx].curDice.gameObject);
        listFloor[idx].curDice = null;
        listEmptyIdx.Add(idx);
    }

    /// <summary>
    /// Frees every die's cell and destroys it, leaving selectedDice as it was; the tutorial stages
    /// that call this select a new die right after.
    /// </summary>
    void RemoveAllDice() {
        foreach(DiceManager item in listDice) {
            listFloor[item.boardIdx].curDice = null;
            Destroy(item.gameObject);
            listEmptyIdx.Add(item.boardIdx);
        }
        listDice.Clear();
    }

    /// <summary>
    /// Creates a die at z -5 over the tile and tweens it to diceHeight over 0.4 seconds. Everything
    /// before the wait runs as soon as the coroutine starts: the cell leaves listEmptyIdx, the tile
    /// and listDice record the die, and it becomes selected if none is. A number of 0 or less means
    /// a random value. After the drop, a full board opens the game over popup.
    /// </summary>
    IEnumerator ProcessDeployDice(int idx, int number = 0) {
        Floor floor = listFloor[idx];
        listEmptyIdx.Remove(idx);

        GameObject obj = Instantiate(pfDice);
        vTemp = floor.gameObject.transform.position;
        vTemp.z = -5;
        obj.transform.position = vTemp;
        vTemp.z = diceHeight;

        DiceManager mng = obj.GetComponent<DiceManager>();
        if(number <= 0) {
            mng.SetRandom();
        } else {
            mng.SetValue(number);
        }
        if (selectedDice == null)
            SelectDice(mng);

        floor.curDice = mng;
        mng.boardIdx = idx;
        listDice.Add(mng);
        
        LeanTween.move(obj, vTemp, 0.4f);

        yield return new WaitForSeconds(0.4f);

        if(listEmptyIdx.Count == 0) {
            gameoverPop.Open();
        }
    }

    /// <summary>
    /// Changes the selected die's value and copies its rotation and level into diceTop.
    /// </summary>
    void RefreshCurDice(int number) {
        selectedDice.SetValue(number);
        diceTop.Clone(selectedDice.diceObj.transform.rotation.eulerAngles, selectedDice.level);
    }

    /// <summary>
    /// Only dice become selectedDice; other object types just become selectedObj. Selecting a die
    /// resets moveCount, deselects the previous die, shows diceTop and the marker, and copies the
    /// die's rotation and level into diceTop.
    /// </summary>
    void SelectDice(SelectableObj selected) {
        selectedObj = selected;
        if(selectedObj.eType == Defines.OBJ_TYPE.Dice) {
            moveCount = 0;
            if(!diceTop.gameObject.activeInHierarchy) {
                diceTop.gameObject.SetActive(true);
            }
            if(selectedDice != null && selectedDice != selected) {
                selectedDice.SetSelected(false);
            }
            selectedDice = selectedObj as DiceManager;
            diceTop.Clone(selectedDice.diceObj.transform.rotation.eulerAngles, selectedDice.level);
            if(!objSelectMarker.activeInHierarchy) {
                objSelectMarker.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns the direction from srcIdx to a directly adjacent targetIdx, or None. The row
    /// comparison blocks wraps: with boardSize 6, cells 6 and 5 differ by one but sit in rows 1 and
    /// 0, so the Up check (5 == 0) fails and None is returned.
    /// </summary>
    Defines.SLIDE IsNearIdx(int srcIdx, int targetIdx) {
        int curRow = srcIdx / boardSize;
        int curColumn = srcIdx % boardSize;
        int targetRow = targetIdx / boardSize;
        int targetColumn = targetIdx % boardSize;

        if(curRow == targetRow) {
            if(srcIdx == targetIdx + 1) {
                return Defines.SLIDE.Left;
            } else if(srcIdx == targetIdx - 1) {
                return Defines.SLIDE.Right;
            }
        }
        else if(curRow > targetRow) {
            if(targetIdx == srcIdx - boardSize) {
                return Defines.SLIDE.Up;
            }
        }
        else if(curRow < targetRow) {
            if(targetIdx == srcIdx + boardSize) {
                return Defines.SLIDE.down;
            }
        }
        return Defines.SLIDE.None;
    }

    /// <summary>
    /// A chain check needs a selected die that can move, at least one step during this press, and
    /// the pointer released.
    /// </summary>
    bool CanCheckDiceChain() {
        if(selectedDice && selectedDice.CanMove()) {
            if(moveCount != 0 && !bPressed) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// On release, it stops further steps by targeting the die's own cell and resets the roll
    /// counter. If the die has moved and can be checked now, the turn closes at once; otherwise
    /// bCheckAfterMove hands the check to OnAfterMove.
    /// </summary>
    void ProcessTouchEnd() {
        if (selectedDice == null)
            return;

        moveTargetIdx = selectedDice.boardIdx;

        leftMoveCount = maxMoveCount;
        lbCount.text = string.Format(strLeft, leftMoveCount);

        if (CanCheckDiceChain()) {
            StartCoroutine(ProcessAfterMove());
        } else {
            bCheckAfterMove = true;
        }
    }

    /// <summary>
    /// Handles input only when no popup is open, or when the only open one is the tutorial
    /// description. A click on a die selects it outside the tutorial, and a click on a tile next to
    /// the selected die pushes it when push is ready. Presses then start repeated CheckTargetPos
    /// calls for dragging: touch outside the Windows editor, mouse plus debug keys inside it.
    /// </summary>
    void UpdateInput() {
        if(GetLivePopCount() == 0 ||
            (GetLivePopCount() == 1 && tutoDesc.IsOpen()) ) {

            if (Input.GetMouseButtonDown(0)) {
                RaycastHit hit;
                Ray ray = cam3D.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100F)) {
                    if(hit.transform != null) {
                        selectedObj = hit.transform.gameObject.GetComponent<SelectableObj>();
                        if(selectedObj != null) {
                            selectedObj.OnSelect();
                            // During the tutorial, clicks on dice leave the selection unchanged;
                            // only stage 0 or stages 11 and up select.
                            if(selectedObj.eType == Defines.OBJ_TYPE.Dice) {
                                if (curTutorialStage == 0 || curTutorialStage >= 11) {
                                    SelectDice(selectedObj);
                                    PlaySound(Defines.SND_TYPE.SelectDice);
                                }
                            } else {
                                // Push needs a selected die and pushLeft at 0 and is off in stage
                                // 3; in stage 9 only tile 12 is accepted.
                                if (selectedDice && pushLeft == 0 && curTutorialStage != 3) {
                                    Floor floor = selectedObj as Floor;
                                    Defines.SLIDE eSlide = IsNearIdx(selectedDice.boardIdx, floor.idx);

                                    if(curTutorialStage == 9) {
                                        if(floor.idx != 12) {
                                            eSlide = Defines.SLIDE.None;
                                        } else {
                                            PlaySound(Defines.SND_TYPE.Click3);
                                        }
                                    } else {
                                        PlaySound(Defines.SND_TYPE.Click3);
                                    }
                                    if (eSlide != Defines.SLIDE.None) {
                                        PushDice(eSlide);
                                        bPush = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // selectedObj is whatever the last raycast above left, so drag checks below start only
            // when that was a die.
            if (Application.platform != RuntimePlatform.WindowsEditor) {
                if (Input.touchCount > 0) {
                    Touch touch = Input.touches[0];
                    switch (touch.phase) {
                        // A new press clears the drag totals and the last position, then starts
                        // CheckTargetPos at once and every checkDuration seconds after.
                        case TouchPhase.Began:
                            m_lastPos2d = m_pos2d;
                            m_pos2d = touch.position;
                            deltaDragX = 0;
                            deltaDragY = 0;
                            m_lastPos2d.x = 0;
                            m_lastPos2d.y = 0;
                            bPressed = true;
                            if(selectedObj && selectedObj.eType == Defines.OBJ_TYPE.Dice) {
                                InvokeRepeating(strCheckTargetPos, 0, checkDuration);
                                moveTargetIdx = selectedDice.boardIdx;
                            }
                            break;
                        case TouchPhase.Moved:
                            m_lastPos2d.x = m_pos2d.x;
                            m_lastPos2d.y = m_pos2d.y;
                            m_pos2d = touch.position;
                            // Drag totals add each frame's movement, skipping a coordinate whose
                            // previous value is 0.
                            if(m_lastPos2d.x != 0) {
                                deltaDragX += m_pos2d.x - m_lastPos2d.x;
                            }
                            if(m_lastPos2d.y != 0) {
                                deltaDragY += m_pos2d.y - m_lastPos2d.y;
                            }
                            break;
                        // Release and cancel both stop the repeating check and close the press
                        // through ProcessTouchEnd, but only if a press was recorded.
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            if (bPressed) {
                                bPressed = false;
                                CancelInvoke(strCheckTargetPos);

                                m_lastPos2d.x = m_pos2d.x;
                                m_lastPos2d.y = m_pos2d.y;

                                ProcessTouchEnd();
                            }
                            break;
                    }
                }
            } else {
                // The editor path mirrors touch handling with the mouse: press, release, and
                // per-frame drag while the button is held.
                if(Input.GetMouseButtonDown(0)) {
                    deltaDragX = 0;
                    deltaDragY = 0;
                    m_lastPos2d.x = 0;
                    m_lastPos2d.y = 0;
                    m_pos2d = Input.mousePosition;
                    bPressed = true;
                    if (selectedObj && selectedObj.eType == Defines.OBJ_TYPE.Dice) {
                        InvokeRepeating(strCheckTargetPos, 0, checkDuration);
                        moveTargetIdx = selectedDice.boardIdx;
                    }
                } else if(Input.GetMouseButtonUp(0)) {
                    m_lastPos2d.x = m_pos2d.x;
                    m_lastPos2d.y = m_pos2d.y;
                    if (bPressed) {
                        CancelInvoke(strCheckTargetPos);
                        bPressed = false;
                        ProcessTouchEnd();
                    }
                } else if(bPressed) {
                    m_lastPos2d.x = m_pos2d.x;
                    m_lastPos2d.y = m_pos2d.y;
                    m_pos2d = Input.mousePosition;
                    if (m_lastPos2d.x != 0) {
                        deltaDragX += m_pos2d.x - m_lastPos2d.x;
                    }
                    if (m_lastPos2d.y != 0) {
                        deltaDragY += m_pos2d.y - m_lastPos2d.y;
                    }
                }

                // Editor-only shortcuts: W advances the tutorial, S, A and D roll the die, the
                // arrows push it, and F1 to F6 drop a die of that value on the tile under the
                // cursor.
                if (Input.GetKeyDown(KeyCode.W) && Application.isEditor) {
                    GoNextTutorial();
                } else if(Input.GetKeyDown(KeyCode.S) && Application.isEditor) {
                    MoveDice(Defines.SLIDE.down);
                } else if(Input.GetKeyDown(KeyCode.A) && Application.isEditor) {
                    MoveDice(Defines.SLIDE.Left);
                } else if(Input.GetKeyDown(KeyCode.D) && Application.isEditor) {
                    MoveDice(Defines.SLIDE.Right);
                }

                if (Input.GetKeyDown(KeyCode.UpArrow) && Application.isEditor) {
                    PushDice(Defines.SLIDE.Up);
                } else if(Input.GetKeyDown(KeyCode.DownArrow) && Application.isEditor) {
                    PushDice(Defines.SLIDE.down);
                } else if(Input.GetKeyDown(KeyCode.LeftArrow) && Application.isEditor) {
                    PushDice(Defines.SLIDE.Left);
                } else if(Input.GetKeyDown(KeyCode.RightArrow) && Application.isEditor) {
                    PushDice(Defines.SLIDE.Right);
                } else if(Input.GetKeyDown(KeyCode.F1) && Application.isEditor) {
                    AddDice(1);
                }
                else if(Input.GetKeyDown(KeyCode.F2) && Application.isEditor) {
                    AddDice(2);
                } else if(Input.GetKeyDown(KeyCode.F3) && Application.isEditor) {
                    AddDice(3);
                } else if(Input.GetKeyDown(KeyCode.F4) && Application.isEditor) {
                    AddDice(4);
                } else if(Input.GetKeyDown(KeyCode.F5) && Application.isEditor) {
                    AddDice(5);
                } else if(Input.GetKeyDown(KeyCode.F6) && Application.isEditor) {
                    AddDice(6);
                }
            }
        }
    }

    /// <summary>
    /// Pushes when bPush is set, consuming the flag; otherwise rolls.
    /// </summary>
    void SelectMoveTypeAndGo(Defines.SLIDE eSelected) {
        if (bPush) {
            PushDice(eSelected);
            bPush = false;
        } else {
            MoveDice(eSelected);
        }
    }

    /// <summary>
    /// Keeps the selection marker over the selected die's tile in UI space, shifted by column and
    /// row. Row 0 column 0 adds -0.018 to x and 0.016 to y, while row 5 column 5 adds -0.018+0.045
    /// = 0.027 and 0.016-0.045 = -0.029.
    /// </summary>
    void UpdateSelectMarker() {
        if (objSelectMarker.activeInHierarchy && selectedDice != null) {
            vTemp = camUI.ScreenToWorldPoint(cam3D.WorldToScreenPoint(listFloor[selectedDice.boardIdx].gameObject.transform.position));
            int boardIdx = selectedDice.boardIdx;
            int boardRow = boardIdx / boardSize;
            int boardColumn = boardIdx % boardSize;

            vTemp.x -= 0.018f;
            vTemp.x += boardColumn * 0.009f;
            vTemp.y += 0.016f;
            vTemp.y -= boardRow * 0.009f;
            vTemp.z = 0;

            objSelectMarker.transform.position = vTemp;
        }
    }

    /// <summary>
    /// The marker and pulse effects update every frame, even while input is blocked; only
    /// UpdateInput is skipped.
    /// </summary>
    public override void Update() {
        base.Update();
        UpdateSelectMarker();

        if(introArea.activeInHierarchy) {
            // PingPong swings this alpha between 0 and 1; the tutorial spots below swing between
            // 0.4 and 1.0.
            spTapToStart.alpha = Mathf.PingPong(Time.time, 1);
        }

        if (spTutoSpot.gameObject.activeInHierarchy) {
            spTutoSpot.alpha = 0.4f + Mathf.PingPong(Time.time, 0.6f);
        }

        if (spTutoSpot2.gameObject.activeInHierarchy) {
            spTutoSpot2.alpha = 0.4f + Mathf.PingPong(Time.time, 0.6f);
        }

        if (bBlockInput) {
            return;
        }

        UpdateInput();
    }

    /// <summary>
    /// Drops a die with the given value on targetIdx, or, for a negative index, on the tile under
    /// the mouse. Occupied cells are ignored.
    /// </summary>
    void AddDice(int number, int targetIdx = -1) {
        if (targetIdx < 0) {
            RaycastHit hit;
            Ray ray = cam3D.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100F)) {
                if(hit.transform != null) {
                    Floor floor = hit.transform.gameObject.GetComponent<Floor>();
                    if(floor != null) {
                        int idx = listFloor.IndexOf(floor);
                        if(listEmptyIdx.Contains(idx)) {
                            StartCoroutine(ProcessDeployDice(idx, number));
                        }
                    }
                }
            }
        } else {
            if(listEmptyIdx.Contains(targetIdx)) {
                StartCoroutine(ProcessDeployDice(targetIdx, number));
            }
        }
    }
}
