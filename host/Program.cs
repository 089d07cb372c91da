// The start: does the engine's part that Unity would do. It builds scenes 0 and 1 (Scenes.cs), loads
// scene 0, reads one command a line, runs the frames it needs and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
    const string strUsage = "commands: wait S | send OBJECT METHOD [ARG] | press OBJECT | toggle OBJECT | tap CELL | drag FROM TO | click | point CELL | key NAME | quit";
    /// <summary>
    /// Upper bound on the time a drag holds the pointer down. The loop at 129 counts it in seconds
    /// of frame time, so the hold stops even if some die never stops moving.
    /// </summary>
    const float fMaxHold = 10f;

    public static int Main(string[] args)
    {
        Console.WriteLine(Boot(args));
        string strLine;
        while (!Engine.bQuit && (strLine = Console.ReadLine()) != null)
        {
            // A blank line is skipped without an echo or a screen.
            if (strLine.Trim().Length == 0) continue;
            Console.WriteLine("> " + strLine.Trim());
            Console.WriteLine(Run(strLine));
        }
        Engine.Shutdown();
        return 0;
    }

    /// <summary>
    /// Starts the program afresh: --device (not the editor), --offline (sign-in refused, ads not
    /// ready), --data DIR (PlayerPrefs and the profile; default ./save). Returns the first screen.
    /// </summary>
    public static string Boot(string[] args)
    {
        Engine.Reset();
        Application.isEditor = !args.Contains("--device");
        // The default is ./save, taken from the current directory. A --data given as the last word
        // has no directory after it and is ignored, so the default stays.
        Application.persistentDataPath = Path.GetFullPath("save");
        int dataAt = Array.IndexOf(args, "--data");
        if (dataAt >= 0 && dataAt + 1 < args.Length) Application.persistentDataPath = Path.GetFullPath(args[dataAt + 1]);
        // One switch covers both services: sign-in is refused and ads are never ready.
        bool bOffline = args.Contains("--offline");
        GooglePlayGames.PlayGamesPlatform.bSignInAllowed = !bOffline;
        UnityEngine.Advertisements.Advertisement.bOnline = !bOffline;
        // Every flag above is set before Scenes.Register and LoadScene(0), so any code that
        // loading scene 0 runs already sees them.
        Scenes.Register();
        Engine.LoadScene(0);
        return PrintScreen();
    }

    /// <summary>
    /// Runs one command and returns the screen after it.
    /// </summary>
    public static string Run(string strLine)
    {
        // Runs of spaces give no empty words, so "tap   12" splits into {"tap", "12"}. An empty
        // line gives no words at all, and then arrWords[0] throws.
        string[] arrWords = strLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string strError = null;
        try
        {
            strError = Execute(arrWords);
        }
        catch (FormatException)
        {
            strError = "bad number in: " + strLine.Trim();
        }
        catch (IndexOutOfRangeException)
        {
            strError = strUsage;
        }
        // The screen is printed even after an error, and the error line goes above it with a "! "
        // mark.
        string strScreen = PrintScreen();
        return strError == null ? strScreen : "! " + strError + "\n" + strScreen;
    }

    static string Execute(string[] arrWords)
    {
        switch (arrWords[0])
        {
            case "wait":
                // Invariant culture makes a dot the decimal point on any machine, as in "wait
                // 0.5".
                Engine.Run(float.Parse(arrWords[1], CultureInfo.InvariantCulture));
                return null;
            case "send":
            {
                GameObject target = Find(arrWords[1]);
                if (target == null) return "no object " + arrWords[1];
                // Every word after the method name is joined with single spaces into one string
                // argument, so "send X Show a  b" passes "a b". With no such words the argument is
                // null.
                string strArg = arrWords.Length > 3 ? string.Join(" ", arrWords.Skip(3)) : null;
                target.SendMessage(arrWords[2], strArg);
                return null;
            }
            case "press":
            {
                GameObject target = Find(arrWords[1]);
                if (target == null) return "no object " + arrWords[1];
                // Only the message is sent. The pointer does not move and no frame runs.
                target.SendMessage("OnPress");
                return null;
            }
            case "toggle":
            {
                GameObject target = Find(arrWords[1]);
                UIToggle toggle = target == null ? null : target.GetComponent<UIToggle>();
                if (toggle == null) return "no toggle " + arrWords[1];
                // The toggle is flipped through its value, and no frame runs before the screen is
                // printed.
                toggle.value = !toggle.value;
                return null;
            }
            case "tap":
            case "point":
            {
                // The cell is the Floor idx as text, for example "12". There is no cell outside
                // the play scene.
                Vector3? vCell = CellOnScreen(arrWords[1]);
                if (vCell == null) return "no cell " + arrWords[1];
                Input.pointerPosition = vCell.Value;
                // A tap presses and releases over two frames. "point" only moves the pointer and
                // runs one frame.
                if (arrWords[0] == "tap") Press();
                else Engine.Frame();
                return null;
            }
            case "click":
                // Clicks a fixed point near the screen origin, not a board cell.
                Input.pointerPosition = new Vector3(10f, 10f, 0f);
                Press();
                return null;
            case "drag":
            {
                Vector3? vFrom = CellOnScreen(arrWords[1]);
                Vector3? vTo = CellOnScreen(arrWords[2]);
                // Names the first of the two cells that was not found.
                if (vFrom == null || vTo == null) return "no cell " + (vFrom == null ? arrWords[1] : arrWords[2]);
                Input.pointerPosition = vFrom.Value;
                // The press is held for one frame at the start cell, so the down is seen there
                // before the pointer jumps to the target.
                Input.bPointerDown = true;
                Engine.Frame();
                Input.pointerPosition = vTo.Value;
                // Holds until no die has moved for two frames.
                int idleFrames = 0;
                // The counter resets whenever any die is moving. For example, if a roll starts on
                // the first frame, the loop runs until that roll ends and then two frames more.
                // With no dice at all, All is true and the loop stops after two frames.
                for (float fHeld = 0f; idleFrames < 2 && fHeld < fMaxHold; fHeld += Engine.frameTime)
                {
                    Engine.Frame();
                    idleFrames = UnityEngine.Object.FindObjectsOfType<DiceManager>().All(d => d.CanMove()) ? idleFrames + 1 : 0;
                }
                // The release gets a frame of its own so that it is seen.
                Input.bPointerDown = false;
                Engine.Frame();
                return null;
            }
            case "key":
            {
                KeyCode key;
                // Key names are not case-sensitive, so "escape" and "Escape" both parse.
                if (!Enum.TryParse(arrWords[1], true, out key)) return "no key " + arrWords[1];
                // The key is down for one frame and up the next, so both edges happen.
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                Engine.Frame();
                return null;
            }
            case "quit":
                Application.Quit();
                Engine.Shutdown();
                return null;
        }
        // Any unknown first word returns the usage text.
        return strUsage;
    }

    // An active object first, as GameObject.Find would give; else an inactive one of that name.
    static GameObject Find(string strName)
    {
        GameObject go = GameObject.Find(strName);
        return go != null ? go : Engine.FindAny(strName);
    }

    /// <summary>
    /// Callers set Input.pointerPosition first. The press is down for one frame and up for the
    /// next.
    /// </summary>
    static void Press()
    {
        Input.bPointerDown = true;
        Engine.Frame();
        Input.bPointerDown = false;
        Engine.Frame();
    }

    static Floor[] SortedFloors()
    {
        // PrintBoard indexes this array as row * boardSize + col. That matches the row-major idx
        // only when cells are numbered from 0 without gaps.
        return UnityEngine.Object.FindObjectsOfType<Floor>().OrderBy(f => f.idx).ToArray();
    }

    static Vector3? CellOnScreen(string strCell)
    {
        PlayScene play = Defines.GameData.g_curScene as PlayScene;
        // The match is on text, so "07" finds no cell 7.
        Floor floor = SortedFloors().FirstOrDefault(f => f.idx.ToString() == strCell);
        if (play == null || floor == null) return null;
        // Returns the screen point of the cell's centre as seen by the board camera.
        return play.cam3D.WorldToScreenPoint(floor.transform.position);
    }

    // ---- the screen

    static string PrintScreen()
    {
        StringBuilder sb = new StringBuilder();
        BaseScene scene = Defines.GameData.g_curScene;
        // Prints a header such as "== scene 1 (Play)  3.50s  paused".
        sb.AppendFormat(CultureInfo.InvariantCulture, "== scene {0} ({1})  {2:0.00}s{3}\n", Engine.sceneIndex,
            scene == null ? "-" : scene.scene.ToString(), Time.time, Time.timeScale == 0f ? "  paused" : "");

        // Inactive windows are searched too, then only those whose IsOpen is true are kept.
        List<WindowUI> listOpen = UnityEngine.Object.FindObjectsOfType<WindowUI>(true).Where(w => w.IsOpen()).ToList();
        List<string> listShown = new List<string>();
        foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType<UIWidget>())
        {
            // Labels get their own lines below. A widget that sits on a window object is listed
            // under popups instead.
            if (widget is UILabel || widget.GetComponent<WindowUI>() != null) continue;
            string strShown = widget.name;
            UISprite sprite = widget as UISprite;
            if (sprite != null && sprite.spriteName != null) strShown += "[" + sprite.spriteName + "]";
            // The 0.995 cut hides any alpha that would print as 1.00. An alpha of 0.5 shows as
            // "(0.50)".
            if (widget.alpha < 0.995f) strShown += string.Format(CultureInfo.InvariantCulture, "({0:0.00})", widget.alpha);
            listShown.Add(strShown);
        }
        sb.Append("shown: ").Append(string.Join(" ", listShown)).Append('\n');
        sb.Append("popups: ").Append(listOpen.Count == 0 ? "none" : string.Join(" ", listOpen.Select(w => w.name))).Append('\n');
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            // A label whose text is empty is left out.
            if (label.text.Length > 0) sb.Append("  ").Append(label.name).Append(": ").Append(label.text).Append('\n');
        }
        foreach (UIToggle toggle in UnityEngine.Object.FindObjectsOfType<UIToggle>())
        {
            sb.Append("  ").Append(toggle.name).Append(": ").Append(toggle.value ? "[x]" : "[ ]").Append('\n');
        }
        PrintBoard(sb, scene as PlayScene);
        // Appends the lines the engine gathered from Engine.Print, such as the sign-in and
        // leaderboard messages.
        foreach (string strOut in Engine.TakeOutput()) sb.Append("  | ").Append(strOut).Append('\n');
        // Console.WriteLine adds the final newline.
        return sb.ToString().TrimEnd('\n');
    }

    // Each cell shows value:level (level when above 1), the selected die in brackets, '.' when empty.
    static void PrintBoard(StringBuilder sb, PlayScene play)
    {
        Floor[] arrFloors = SortedFloors();
        if (play == null || arrFloors.Length == 0) return;
        // Reads PlayScene's private field selectedDice by name. If that field is renamed, GetField
        // gives null and this line throws.
        DiceManager selected = (DiceManager)typeof(PlayScene).GetField("selectedDice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(play);
        // Assumes the floor count is a multiple of boardSize. For example, 25 floors and a size of
        // 5 give rows 0 to 4.
        for (int row = 0; row * play.boardSize < arrFloors.Length; row++)
        {
            sb.Append(' ');
            for (int col = 0; col < play.boardSize; col++)
            {
                DiceManager dice = arrFloors[row * play.boardSize + col].curDice;
                string strCell = ".";
                // A die of value 4 at level 3 shows "4:3", shown as "[4:3]" when selected, padded
                // on the left to 7 characters.
                if (dice != null) strCell = dice.value + (dice.level > 1 ? ":" + dice.level : "");
                if (dice != null && dice == selected) strCell = "[" + strCell + "]";
                sb.Append(strCell.PadLeft(7));
            }
            sb.Append('\n');
        }
        if (play.diceTop.gameObject.activeInHierarchy)
        {
            sb.Append("  top die: ").Append(play.diceTop.value).Append(play.diceTop.level > 1 ? ":" + play.diceTop.level : "").Append('\n');
        }
        if (play.objSelectMarker.activeInHierarchy)
        {
            // The cell whose screen point lies nearest the marker's.
            Vector3 vMarker = play.camUI.WorldToScreenPoint(play.objSelectMarker.transform.position);
            // The marker is a UI object, so it goes through camUI, while the cells go through
            // cam3D. Both are compared in screen space. First cannot fail here because 223
            // returned on an empty board.
            Floor nearest = arrFloors.OrderBy(f => (play.cam3D.WorldToScreenPoint(f.transform.position) - vMarker).sqrMagnitude).First();
            sb.Append("  marker: cell ").Append(nearest.idx).Append('\n');
        }
    }
}
