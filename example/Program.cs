/*
 * Reads commands from standard input one line at a time and turns each into a GameScene.Click or
 * GameScene.Swipe call. After each command that succeeds, it prints the snapshot that Describe
 * builds from the scene's public fields. Describe reports only what is active: the shown panel
 * names, then details for each shown panel (the open level range, the play board, the backgrounds,
 * the result tip), then the shown panel buttons. A bad or failed command prints a message and
 * skips the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would and plays it from typed commands, one a line:
/// "click NAME [N]" presses a shown button, "swipe ROW COL DIR" drags a piece (DIR: up, down, left,
/// right). After each command it prints what the screen shows. End of input ends the program.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = new GameScene();
        Console.Write(Describe(scene));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank or all-space line gives no words and is skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            // A bare "click" has no name, so it falls through to the usage line.
            if (words[0] == "click" && 1 < words.Length)
            {
                // Everything after "click" is the button name, rejoined with single spaces. So
                // "click Level  3" presses "Level 3".
                string name = string.Join(" ", words.Skip(1));
                if (!scene.Click(name))
                {
                    Console.WriteLine("the button \"" + name + "\" can't be pressed");
                    continue;
                }
            }
            else if (words[0] == "swipe" && words.Length == 4 && int.TryParse(words[1], out int row) && int.TryParse(words[2], out int col)
                && Directions.TryGetValue(words[3].ToLowerInvariant(), out CellMoveDir dir) && scene.Swipe(row, col, dir))
            {
            }
            else
            {
                // Reached by an unknown command, a bad number or direction, or a Swipe that
                // returns false; nothing is printed but this line.
                Console.WriteLine("commands: click NAME [N] | swipe ROW COL up|down|left|right (a cell on the board)");
                continue;
            }
            Console.Write(Describe(scene));
        }
    }

    /// <summary>
    /// Keys are lowercase and the typed direction is lowered first, so "Up" also works.
    /// </summary>
    static readonly Dictionary<string, CellMoveDir> Directions = new Dictionary<string, CellMoveDir>
    {
        ["up"] = CellMoveDir.Top, ["down"] = CellMoveDir.Bottom, ["left"] = CellMoveDir.Left, ["right"] = CellMoveDir.Right
    };

    /// <summary>
    /// A null or destroyed sprite prints as none.
    /// </summary>
    static string Name(Sprite sprite) => sprite ? sprite.name : "none";

    /// <summary>What the screen shows: panels, texts, sprites, the board and the buttons that are shown.</summary>
    public static string Describe(GameScene s)
    {
        var o = new System.Text.StringBuilder();
        o.AppendLine("shown: " + string.Join(", ", s.Panels.Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name)));
        if (s.SelPassUI.gameObject.activeSelf)
        {
            // Takes the open levels among the active cells, in child order; the line shows the
            // first and last of them.
            List<PassCell> open = GameScene.Cells<PassCell>(s.Scroll.content).Where(c => c.gameObject.activeSelf && c.IsOpen).ToList();
            o.AppendLine($"level list: levels {open.First().PassId} to {open.Last().PassId} open, the rest closed; scrolled to y {s.Scroll.content.anchoredPosition.y}");
        }
        if (s.PlayUI.gameObject.activeSelf)
        {
            // Music counts as playing when any looping AudioSource on the MusicManager's object is
            // playing.
            bool music = MusicManager.Instance.gameObject.GetComponents<AudioSource>().Any(a => a.loop && a.isPlaying);
            o.AppendLine($"play: {s.PassIdText.text}; background {Name(s.PlayUI.GetComponent<Image>().sprite)}; sound button {Name(s.SoundButton.image.sprite)}; music {(music ? "playing" : "stopped")}");
            if (s.HintText.gameObject.activeSelf)
            {
                o.AppendLine("hint: " + s.HintText.text);
            }
            List<BgGridCell> cells = s.BoardCells();
            List<MoveCell> pieces = GameScene.Cells<MoveCell>(s.BgGrid.transform);
            o.AppendLine("board ([ ] a target, a number a piece and its steps left, . an empty cell):");
            // Rows are read from 0 upward, stopping at the first row number with no cell in use.
            for (int row = 0; cells.Any(c => c.Row == row); row++)
            {
                foreach (BgGridCell cell in cells.Where(c => c.Row == row).OrderBy(c => c.Col))
                {
                    MoveCell piece = pieces.Find(p => p.Row == row && p.Col == cell.Col);
                    // A piece shows its Step, a target with no piece shows a blank, and any other
                    // cell shows a dot.
                    string content = piece ? piece.Step.ToString() : cell.Sign ? " " : ".";
                    // Each cell takes four characters, right-aligned. A target holding a piece
                    // with step 2 prints "[ 2]", and an empty plain cell prints "  . ".
                    o.Append(cell.Sign ? $"[{content,2}]" : $" {content,2} ");
                }
                o.AppendLine();
            }
        }
        if (s.BgHandleUI.gameObject.activeSelf)
        {
            o.AppendLine("backgrounds: " + string.Join(", ", GameScene.Cells<BgSelcell>(s.BgCellRoot.transform)
                .Select(c => c.iconId + (c.isUnLock ? c.isSel ? " selected" : " unlocked" : " locked"))));
        }
        if (s.ResultUI.gameObject.activeSelf)
        {
            o.AppendLine("result: tip: " + s.Tips.text);
            if (s.RatePanel.activeSelf)
            {
                o.AppendLine("rate panel shown; its close button " + (s.RateCloseButton.gameObject.activeSelf ? "shown" : "hidden"));
            }
        }
        // Lists only panel buttons that are active in their hierarchy; Distinct shows a repeated
        // name such as Back once.
        o.AppendLine("buttons: " + string.Join(", ", s.PanelButtons.Where(b => b.gameObject.activeInHierarchy).Select(b => b.gameObject.name).Distinct()));
        return o.ToString();
    }
}
