// Builds the two scenes that Unity would load from its scene files: every object, component and
// field value that the scripts read. The board and its camera sit around x = 100, the UI around the
// origin, so rays from the 3D camera never meet a UI collider. Art is blank.
using System.Collections.Generic;
using Defines;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// FloorStart sits at (fBoardX, fBoardY). Camera3D and TopDice are centred 4.8 to the right of
    /// fBoardX.
    /// </summary>
    public const float fBoardX = 100f;
    public const float fBoardY = 4.8f;

    public static void Register()
    {
        // Each scene is registered under its SCENE value, so the LoadScene(0) in Host.Boot builds
        // whichever scene has value 0.
        Engine.RegisterScene((int)SCENE.Intro, BuildIntro);
        Engine.RegisterScene((int)SCENE.Play, BuildPlay);
    }

    static GameObject Make(string strName, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(strName);
        // The position is set after parenting, so x, y and z are relative to the parent, or to the
        // world when there is none.
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Widget<T>(string strName, Transform parent, float x = 0f, float y = 0f) where T : UIWidget, new()
    {
        return Make(strName, parent, x, y).AddComponent<T>();
    }

    static UILabel Label(string strName, Transform parent, string strText, float y = 0f)
    {
        UILabel label = Widget<UILabel>(strName, parent, 0f, y);
        label.text = strText;
        return label;
    }

    static BoxCollider Collider(GameObject go, float width, float height, float depth)
    {
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, depth);
        return collider;
    }

    /// <summary>
    /// Each window also carries a UISprite on its own object. This is why Host's screen lists it
    /// under popups rather than as a shown widget.
    /// </summary>
    static T Window<T>(string strName, Transform parent, UIEffect eOpen, UIEffect eClose, int depth) where T : WindowUI, new()
    {
        GameObject go = Make(strName, parent);
        go.AddComponent<UISprite>();
        T window = go.AddComponent<T>();
        window.openEffect = eOpen;
        window.closeEffect = eClose;
        // Depths used here are: option and game-over 10, tutorial titles 15, how-to-play 20,
        // message popup 30.
        window.curDepth = depth;
        return window;
    }

    /// <summary>
    /// What both scenes hold: cameras, "UI Root", "NoticePos", the overlays, the notice label prefab,
    /// the message popup and the sound table.
    /// </summary>
    static Transform BuildCommon(BaseScene scene, SCENE eScene, out Transform prefabs)
    {
        scene.scene = eScene;
        GameObject camera3D = Make("Camera3D", null, fBoardX + 4.8f, 0f, 0f);
        camera3D.AddComponent<Camera>().orthographicSize = 12f;
        scene.m_camera = camera3D;

        Transform uiRoot = Make("UI Root", null).transform;
        // The scale is 2 / Screen.height, so a screen of 800 pixels gives 0.0025. A length of
        // Screen.height in root space then becomes 2 world units, the full height seen by an
        // orthographicSize of 1.
        uiRoot.localScale = Vector3.one * (2f / Screen.height);
        GameObject cameraUI = Make("CameraUI", uiRoot, 0f, 0f, -10f);
        cameraUI.AddComponent<Camera>().orthographicSize = 1f;
        scene.m_camera2 = cameraUI;
        // No field holds this anchor, so only its name reaches it.
        Make("NoticePos", uiRoot, 0f, 0.3f);

        scene.PanelBg = Make("PanelBg", uiRoot).AddComponent<UIPanel>();
        scene.spBg = Widget<UISprite>("DimFull", scene.PanelBg.transform);
        scene.spHalfBg = Widget<UISprite>("DimHalf", scene.PanelBg.transform);
        // Both dims and the flash start hidden. The fade sprite starts active.
        scene.spBg.gameObject.SetActive(false);
        scene.spHalfBg.gameObject.SetActive(false);
        scene.fadeTex = Widget<UISprite>("Fade", uiRoot);
        scene.whiteTex = Widget<UISprite>("Flash", uiRoot);
        scene.whiteTex.gameObject.SetActive(false);

        prefabs = Make("Prefabs", null).transform;
        // In Unity, FindObjectsOfType skips inactive objects. Keeping the templates under this
        // inactive root therefore keeps the template Floor and Dice out of Host's board and dice
        // searches.
        prefabs.gameObject.SetActive(false);
        // A template label with empty text.
        scene.pfNotice = Label("NoticeLabel", prefabs, "").gameObject;

        // One layout per MSG_POP_TYPE, each hidden until the popup picks it.
        MsgPopup msgPop = Window<MsgPopup>("MsgPopup", uiRoot, UIEffect.Custom, UIEffect.Custom, 30);
        msgPop.bUseHalfBg = true;
        Collider(msgPop.gameObject, 1f, 0.8f, 30f);
        msgPop.listResources = new List<MsgPopResource>();
        // Only these five types get a layout.
        foreach (MSG_POP_TYPE eType in new[] { MSG_POP_TYPE.ConfirmBasic, MSG_POP_TYPE.ConfirmBasicWarning,
            MSG_POP_TYPE.NoButton, MSG_POP_TYPE.NoButtonTitle, MSG_POP_TYPE.ConfirmMulti })
        {
            MsgPopResource res = Make(eType.ToString(), msgPop.transform).AddComponent<MsgPopResource>();
            res.ePopType = eType;
            res.lbMsg = Label("Msg", res.transform, "");
            // Title, warning and the icon, price and number fields exist only on the layouts that
            // use them. The others leave those fields unset.
            if (eType == MSG_POP_TYPE.NoButtonTitle) res.lbTitle = Label("Title", res.transform, "", 0.2f);
            if (eType == MSG_POP_TYPE.ConfirmBasicWarning) res.lbWarning = Label("Warning", res.transform, "", -0.1f);
            if (eType == MSG_POP_TYPE.ConfirmMulti)
            {
                res.spIconback = Widget<UISprite>("IconBack", res.transform, 0f, 0.15f);
                res.spIcon = Widget<UISprite>("Icon", res.transform, 0f, 0.15f);
                res.lbPrice = Label("Price", res.transform, "", -0.1f);
                res.lbNumber = Label("Number", res.transform, "", 0.15f);
            }
            // Every layout starts hidden, and the popup turns on the one it uses.
            res.gameObject.SetActive(false);
            msgPop.listResources.Add(res);
        }
        scene.msgPop = msgPop;

        // A blank clip per sound effect.
        Transform sounds = Make("Sounds", null).transform;
        // Every SND_TYPE except None gets a source and a clip named after the value. The unit goes
        // into the scene's listSound.
        foreach (SND_TYPE eType in System.Enum.GetValues(typeof(SND_TYPE)))
        {
            if (eType == SND_TYPE.None) continue;
            AudioSource source = Make(eType.ToString(), sounds).AddComponent<AudioSource>();
            source.clip = new AudioClip();
            source.clip.name = eType.ToString();
            SoundUnit unit = new SoundUnit();
            unit.type = eType;
            unit.sound = new SoundSource();
            unit.sound.source = source;
            scene.listSound.Add(unit);
        }

        // A blank atlas for popups that show an icon; its one sprite is 200 x 50.
        UIAtlas atlas = Make("Common", prefabs).AddComponent<UIAtlas>();
        UISpriteData icon = new UISpriteData();
        icon.name = "icon";
        icon.width = 200;
        icon.height = 50;
        atlas.spriteList.Add(icon);
        Resources.Register("Atlas/Common", atlas);
        return uiRoot;
    }

    static void BuildIntro()
    {
        IntroScene intro = Make("IntroScene", null).AddComponent<IntroScene>();
        Transform prefabs;
        Transform uiRoot = BuildCommon(intro, SCENE.Intro, out prefabs);
        // The intro scene adds only a CI texture and a debug label near the bottom.
        intro.texCI = Widget<UITexture>("CI", uiRoot);
        intro.lbDebug = Label("Debug", uiRoot, "", -0.9f);
    }

    static void BuildPlay()
    {
        PlayScene play = Make("PlayScene", null).AddComponent<PlayScene>();
        Transform prefabs;
        Transform uiRoot = BuildCommon(play, SCENE.Play, out prefabs);
        // PrintBoard lays the cells out 5 to a row.
        play.boardSize = 5;
        // The same camera that Host's CellOnScreen and marker lookup use.
        play.cam3D = play.m_camera.GetComponent<Camera>();
        play.playLight = Make("PlayLight", null, fBoardX, 0f, -10f);
        play.floorStart = Make("FloorStart", null, fBoardX, fBoardY, 0f).transform;

        GameObject floor = Make("Floor", prefabs);
        // The cell template is 2.2 square and 1 deep. The die template below is a 2-unit cube.
        floor.AddComponent<Floor>().eType = OBJ_TYPE.Board;
        Collider(floor, 2.2f, 2.2f, 1f);
        play.pfFloor = floor;

        GameObject dice = Make("Dice", prefabs);
        DiceManager diceMng = dice.AddComponent<DiceManager>();
        diceMng.eType = OBJ_TYPE.Dice;
        // The body's rotation is what DiceManager reads as the face value.
        diceMng.diceObj = Make("DiceBody", dice.transform);
        Collider(dice, 2f, 2f, 2f);
        play.pfDice = dice;

        // Built outside the prefab root, so it is a live die that Host finds, prints as "top die"
        // when active, and waits on in drags. It sits at z 20.
        play.diceTop = Make("TopDice", null, fBoardX + 4.8f, 9f, 20f).AddComponent<DiceManager>();
        play.diceTop.eType = OBJ_TYPE.Dice;
        play.diceTop.diceObj = Make("TopDiceBody", play.diceTop.transform);

        GameObject introArea = Make("IntroArea", uiRoot);
        play.introArea = introArea;
        play.spTapToStart = Widget<UISprite>("TapToStart", introArea.transform, 0f, -0.5f);
        Label("TapToStartText", play.spTapToStart.transform, "tap to start");

        GameObject playArea = Make("PlayArea", uiRoot);
        play.playArea = playArea;
        play.lbScore = Label("Score", playArea.transform, "", 0.9f);
        play.lbTurnHighScore = Label("TurnHighScore", playArea.transform, "", 0.85f);
        play.lbTurn = Label("Turn", playArea.transform, "", 0.8f);
        play.lbCount = Label("RollLeft", playArea.transform, "", -0.8f);
        play.pushIcon = Widget<UISprite>("PushIcon", playArea.transform, 0.4f, -0.85f);
        play.lbPush = Label("Push", play.pushIcon.transform, "");
        play.txDiceBg = Widget<UISprite>("DiceBg", playArea.transform, 0f, 0.7f).gameObject;
        play.objSelectMarker = Widget<UISprite>("SelectMarker", playArea.transform).gameObject;
        play.spTutoSpot = Widget<UISprite>("TutoSpot", playArea.transform);
        play.spTutoSpot2 = Widget<UISprite>("TutoSpot2", playArea.transform, 0f, 0.7f);
        play.spTutoSpot.gameObject.SetActive(false);
        play.spTutoSpot2.gameObject.SetActive(false);
        // The intro area starts visible and the play area hidden. The tutorial spots are hidden as
        // well.
        playArea.SetActive(false);

        OptionPopup option = Window<OptionPopup>("OptionPopup", uiRoot, UIEffect.ScaleUp, UIEffect.ScaleDown, 10);
        option.bUseBg = true;
        option.lbScore = Label("BestScore", option.transform, "", 0.2f);
        option.tgSound = Make("SoundToggle", option.transform, 0f, 0f).AddComponent<UIToggle>();
        // The handlers are bound by method name, so OptionPopup must keep OnToggleSound and
        // OnToggleVibe under these names.
        option.tgSound.onChange.Add(new EventDelegate(option, "OnToggleSound"));
        option.tgVibe = Make("VibeToggle", option.transform, 0f, -0.2f).AddComponent<UIToggle>();
        option.tgVibe.onChange.Add(new EventDelegate(option, "OnToggleVibe"));
        play.optionPop = option;

        GameoverPopup gameover = Window<GameoverPopup>("GameoverPopup", uiRoot, UIEffect.UpToDown, UIEffect.DownToUp, 10);
        gameover.bUseBg = true;
        gameover.lbScore = Label("GameoverScore", gameover.transform, "", 0.2f);
        // These labels have fixed text, so Host shows them whenever the popup is open.
        gameover.lbAd = Label("AdOffer", gameover.transform, "Watch an ad to continue", -0.1f);
        gameover.spAd = Widget<UISprite>("AdIcon", gameover.transform, 0f, -0.2f);
        gameover.lbLastChance = Label("LastChance", gameover.transform, "Last chance!", -0.3f);
        play.gameoverPop = gameover;

        TutorialPop howTo = Window<TutorialPop>("HowToPlay", uiRoot, UIEffect.FadeInOut, UIEffect.FadeInOut, 20);
        howTo.bUseHalfBg = true;
        howTo.listPage = new List<GameObject>();
        howTo.listUnderDot = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            howTo.listPage.Add(Widget<UISprite>("Page" + (i + 1), howTo.transform).gameObject);
            // The dots sit at x -0.1, 0 and 0.1, and CurDot starts on the first of them.
            howTo.listUnderDot.Add(Widget<UISprite>("Dot" + (i + 1), howTo.transform, -0.1f + i * 0.1f, -0.6f).gameObject);
        }
        howTo.spCurDot = Widget<UISprite>("CurDot", howTo.transform, -0.1f, -0.6f).gameObject;
        play.tutoPop = howTo;

        // The title slides in and out left to right and plays a sound. The description slides in
        // right to left and closes with no effect.
        play.tutoTitle = Window<TutorialUI>("TutoTitle", uiRoot, UIEffect.LToR, UIEffect.LToR, 15);
        play.tutoTitle.bSound = true;
        play.tutoDesc = Window<TutorialUI>("TutoDesc", uiRoot, UIEffect.RToL, UIEffect.None, 15);
        foreach (TutorialUI tuto in new[] { play.tutoTitle, play.tutoDesc })
        {
            tuto.bCloseOnTouch = true;
            tuto.lbText = Label(tuto.name + "Text", tuto.transform, "");
            // The collider makes the tutorial text tappable, and a tap closes it because of
            // bCloseOnTouch.
            Collider(tuto.gameObject, 1f, 0.3f, 1f);
        }

        play.pfMatching = Notice("MatchNotice", prefabs, NOTICE_TYPE.NoticeMatch, "Match");
        play.pfLink = Notice("LinkNotice", prefabs, NOTICE_TYPE.NoticeLink, "Chain");
    }

    static GameObject Notice(string strName, Transform parent, NOTICE_TYPE eType, string strText)
    {
        GameObject go = Make(strName, parent);
        NoticeUI notice = go.AddComponent<NoticeUI>();
        notice.eType = eType;
        // The fixed word sits on the notice's own object, with an empty Number label as its child.
        notice.lbBase = go.AddComponent<UILabel>();
        notice.lbBase.text = strText;
        notice.lbNumber = Label("Number", go.transform, "");
        return go;
    }
}
