using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays a level file in the console. It does Unity's part: builds the scene, runs
/// frames and feeds the player's input, one command a line:
///   drag c,r c,r c,r ...   drag over these cells (column,row)
///   click Caption          click a button of the open popup
///   key F10                press a key (several: held together, e.g. key LeftControl LeftShift F1)
///   booster AddMoves       click a booster button
///   tap c,r                press and release on one cell
///   background             click the background of the open popup
///   screen 600x1280        resize the screen
///   wait 2.5               let seconds of game time pass
///   quit
/// After each line it prints the board, score, moves, goals and any open popup.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Play <level.json> [seed] [bot] [developer] [statistics] [edit]");
            return 2;
        }
        GlobalSetup.bot = args.Contains("bot");
        GlobalSetup.developer = args.Contains("developer");
        UnityEngine.Random.seed = args.Length > 1 && int.TryParse(args[1], out int seed) ? seed : 1;
        The.progress = Progress.CreateDefaultSave();
        GameServer server = null;
        if (args.Contains("statistics"))
        {
            server = new GameServer();
            GlobalSetup.CheckProjectSettings();
            The.setup.statisticEnabled = true;
            The.setup.serverAddress = server.Address;
        }
        int printed = 0;
        if (args.Contains("edit"))
        {
            editor = GameScene.BuildEditor(args[0]);
            Console.WriteLine(DescribeEditor());
        }
        else
        {
            GameScene.Build(LoadLevel(args[0]), GameKind.Campaign);
            Settle();
            Console.WriteLine(Describe());
        }
        PrintReceived(server, ref printed);
        string line;
        while ((editor != null || The.gameLogic != null) && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                break;
            Console.WriteLine("> " + line);
            if (editor != null)
            {
                Console.WriteLine(EditorCommand(line) ?? DescribeEditor());
                continue;
            }
            string error = Command(line);
            if (error != null)
                Console.WriteLine(error);
            Settle();
            Console.WriteLine(The.gameLogic != null ? Describe() : "The game is over.");
            PrintReceived(server, ref printed);
        }
        if (server != null)
            server.Dispose();
        return 0;
    }

    /// <summary>Prints what the game-server stand-in received since the last call.</summary>
    static void PrintReceived(GameServer server, ref int printed)
    {
        if (server == null)
            return;
        var received = server.Received;
        for (; printed < received.Count; printed++)
            Console.WriteLine("Server got " + received[printed].Key + ": " + received[printed].Value);
    }

    public static LevelEditor editor;

    /// <summary>
    /// Runs one editor command: click a caption, click a cell of the grid (cell, lives, visible,
    /// move: the cell's button, lives field or tutorial toggles), a row's R, C or ? button, or play
    /// the level in the editor's game. Returns an error text, or null.
    /// </summary>
    public static string EditorCommand(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        const int cellSize = 70;
        int[] xy = words.Length > 1 ? words[1].Split(',').Select(w => int.TryParse(w, out int n) ? n : 0).ToArray() : new int[2];
        float left = xy[0] * cellSize, top = EditorGui.HeaderSize + (xy.Length > 1 ? xy[1] : 0) * cellSize;
        int columns = editor.editor.MaxNumberOfColumns;
        switch (words[0])
        {
            case "click":
                Host.ClickCaption(string.Join(" ", words.Skip(1)));
                break;
            case "cell":
                Host.ClickGui(left + cellSize / 2, top + cellSize / 2);
                break;
            case "lives":
                Host.TypeGui(left + 5, top + 5, words[2]);
                break;
            case "visible":
                Host.ClickGui(left + 5, top + 5);
                break;
            case "move":
                Host.ClickGui(left + 5, top + 25);
                break;
            case "row":
                float offset = words[2] == "R" ? 0.5f : words[2] == "C" ? 1f : 1.5f;
                Host.ClickGui((columns + offset) * cellSize + 5, EditorGui.HeaderSize + cellSize * (xy[0] + 0.25f) + 5);
                break;
            case "play":
                if (!File.Exists(editor.levelPath))
                    return "The level is saved at its first change";
                LevelConfig level = LoadLevel(editor.levelPath);
                editor = null;
                GameScene.Build(level, GameKind.Editor);
                Settle();
                return Describe();
            default:
                return "Unknown command " + words[0];
        }
        Host.Step();
        return null;
    }

    static string DescribeEditor()
    {
        return string.Join(" | ", Host.GuiLabels.Take(12)) + "\n" + (File.Exists(editor.levelPath) ? File.ReadAllText(editor.levelPath) : "(not saved yet)");
    }

    public static LevelConfig LoadLevel(string path)
    {
        var go = new GameObject(Path.GetFileNameWithoutExtension(path));
        go.SetActive(false);
        return LevelConfig.Deserialize(File.ReadAllText(path), go.AddComponent<LevelConfig>());
    }

    /// <summary>Runs one command line; returns an error text, or null.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "drag":
                return Drag(words.Skip(1).Select(w => w.Split(',').Select(int.Parse).ToArray()).ToArray());
            case "click":
                GameObject button = UnityEngine.Object.FindObjectsOfType<UIEventListener>()
                    .Select(l => l.gameObject).FirstOrDefault(g => g.GetComponent<UILabel>()?.text == rest);
                if (button == null)
                    return "No button " + rest;
                Host.Click(button);
                return null;
            case "key":
                KeyCode[] keys = words.Skip(1).Select(w => Enum.TryParse(w, out KeyCode k) ? k : KeyCode.None).ToArray();
                if (keys.Length == 0 || keys.Contains(KeyCode.None))
                    return "No key " + rest;
                foreach (KeyCode key in keys)
                    Host.KeyDown(key);
                Host.Step();
                foreach (KeyCode key in keys)
                    Host.KeyUp(key);
                return null;
            case "booster":
                BoosterButton booster = BoosterButton.boosterButtons.FirstOrDefault(b => b.spell.ToString() == rest);
                if (booster == null)
                    return "No booster " + rest;
                Host.Click(booster.gameObject);
                return null;
            case "tap":
                return Drag(new[] { words.Skip(1).First().Split(',').Select(int.Parse).ToArray() });
            case "background":
                GameObject background = UnityEngine.Object.FindObjectsOfType<WindowBackgroundCloser>().Select(w => w.gameObject).LastOrDefault();
                if (background == null)
                    return "No popup";
                Host.Click(background);
                return null;
            case "screen":
                int[] size = rest.Split('x').Select(int.Parse).ToArray();
                Host.SetScreenSize(size[0], size[1]);
                return null;
            case "wait":
                Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                return null;
            default:
                return "Unknown command " + words[0];
        }
    }

    /// <summary>Presses on the first cell, moves over the others and releases.</summary>
    public static string Drag(int[][] path)
    {
        for (int i = 0; i < path.Length; i++)
        {
            Cell cell = The.gameLogic.GetCell(path[i][0], path[i][1]);
            if (cell == null)
                return "No cell " + string.Join(",", path[i]);
            Vector3 screen = Camera.main.WorldToScreenPoint(The.gameLogic.CandiesHolder.TransformPoint(cell.localPosition));
            if (i == 0)
                Host.MouseDown(screen);
            else
                Host.MouseMove(screen);
            Host.Step();
        }
        Host.MouseUp();
        Host.Step();
        return null;
    }

    /// <summary>
    /// Runs frames until the board has stood ready for a second, with input free or a popup open,
    /// or 30 seconds passed.
    /// </summary>
    public static void Settle()
    {
        float still = 0, total = 0;
        while (The.gameLogic != null && still < 1f && total < 30f)
        {
            Host.Step();
            total += Time.deltaTime;
            bool ready = The.gameLogic != null && The.gameLogic.cells != null && The.gameLogic.IsReady()
                && (IngamePopup.PopupsShown() || The.gameLogic.IsUnlocked() && !The.gameLogic.IsInputLocked());
            still = ready ? still + Time.deltaTime : 0;
        }
    }

    public static string Describe()
    {
        GameLogic game = The.gameLogic;
        var text = new StringBuilder();
        text.Append("Score " + (int) game.score + "  Rubies " + Wealth.Get(WealthType.RUBIES));
        if (The.level.IsMoveLimit)
            text.Append("  Moves left " + ((int) game.MoveLimit - game.moves));
        if (The.level.IsTimeLimit)
            text.Append("  Time left " + Mathf.Max(0, Mathf.FloorToInt(game.TimeLimit - game.passedTime)));
        foreach (ItemCount goal in The.level.TargetCandies)
            text.Append("  " + goal.ItemKind + goal.Color + " " + Mathf.Max(0, goal.Count));
        if (The.level.WinCondition == WinCondition.DestroyAllJelly)
            text.Append("  Jelly " + game.TotalNoOfJellies);
        if (The.level.WinCondition == WinCondition.DestroyAllChocolate)
            text.Append("  Chocolate " + game.TotalNoOfChocolate);
        if (The.level.WinCondition == WinCondition.DestroyAllMovingJelly)
            text.Append("  MovingJelly " + game.TotalNoOfMovingJellies);
        text.AppendLine();
        if (game.cells != null)
        {
            text.AppendLine("    " + string.Concat(Enumerable.Range(0, The.level.numberOfColumns).Select(c => c.ToString().PadRight(5))));
            for (int row = 0; row < The.level.numberOfRows; row++)
            {
                text.Append(row.ToString().PadLeft(2) + "  ");
                for (int column = 0; column < The.level.numberOfColumns; column++)
                    text.Append(Symbol(game.GetCell(column, row)).PadRight(5));
                text.AppendLine();
            }
        }
        text.AppendLine("Boosters " + string.Join(" ", BoosterButton.boosterButtons.Where(b => b.icon.gameObject.activeSelf)
            .Select(b => b.spell + " " + b.countLabel.text)));
        foreach (IngamePopup popup in UnityEngine.Object.FindObjectsOfType<IngamePopup>())
        {
            text.AppendLine("[" + popup.text.text.Replace("\n", " / ") + "]");
            foreach (UIEventListener button in popup.GetComponentsInChildren<UIEventListener>())
                if (button.GetComponent<UILabel>() != null)
                    text.AppendLine("  button: " + button.GetComponent<UILabel>().text);
        }
        return text.ToString().TrimEnd();
    }

    /// <summary>
    /// A cell as the candy's colour and kind ("." plain), then its lives, "j"/"J" for jelly of one
    /// or two layers and "~" for moving jelly; ".." is an empty cell.
    /// </summary>
    static string Symbol(Cell cell)
    {
        if (!cell.cellConfig.isAvalable)
            return cell.cellConfig.isPassable ? "::" : "##";
        CandyObject candy = cell.candy;
        string text = "..";
        if (candy != null)
        {
            string color = candy.GetColor() == ColorKind.Random ? "-" : candy.GetColor().ToString().Substring(0, 1);
            text = color + (candy.hinted ? "?" : Kinds[(int) candy.GetKind()].ToString());
            LivesCandy livesCandy = candy as LivesCandy;
            if (livesCandy != null)
                text += livesCandy.livesLabel.text;
            if (candy.movingJelly != null)
                text += "~";
        }
        Jelly jelly = cell.content as Jelly;
        if (jelly != null)
            text += jelly.layers > 1 ? "J" : "j";
        return text;
    }

    // One letter for each ItemKind, in its order.
    const string Kinds = "_.cbklh|-#*mM%";
}
