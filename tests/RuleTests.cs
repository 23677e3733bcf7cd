/*
 * Checks the rules beneath the jobs. These cover the saved level and background unlocks in
 * GameData, the board size and target count for each range of levels, the swipes that are refused,
 * and when the result's Next opens the rate panel or the full-screen ad. Most tests reach a level
 * through Game.Instance.PlayPass and WinEvent instead of clicking through the list, then run
 * frames so the scene catches up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: saving, unlocking, boards, moves and the result's Next.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void CompletePoints_saves_only_a_higher_level_within_the_modes_total()
    {
        PlayerPrefs.SetInt("CompletePoints", 5);
        // With 5 saved, a lower level (4) and one past the mode's 166 (167) both return false and
        // leave 5.
        Assert.False(GameData.CompletePoints(GameMode.GameMode_001, 4));
        Assert.False(GameData.CompletePoints(GameMode.GameMode_001, 167));
        Assert.Equal(5, GameData.GetSavePassId(GameMode.GameMode_001));
        Assert.True(GameData.CompletePoints(GameMode.GameMode_001, 166));
        Assert.Equal(166, GameData.GetSavePassId(GameMode.GameMode_001));
        // Mode 002 keeps its own value, reading 1 when nothing is saved.
        Assert.Equal(1, GameData.GetSavePassId(GameMode.GameMode_002));
    }

    [Fact]
    public void Backgrounds_0_and_1_are_always_unlocked_the_others_as_saved()
    {
        for (int i = 0; i < 3; i++)
        {
            // All three are saved as locked, yet 0 and 1 still read 1.
            GameData.SetBgCellIsUnLock(i, 0);
        }
        Assert.Equal(new[] { 1, 1, 0 }, Enumerable.Range(0, 3).Select(GameData.GetBgCellIsUnLock));
        GameData.SetBgCellIsUnLock(2, 1);
        Assert.Equal(1, GameData.GetBgCellIsUnLock(2));
    }

    [Fact]
    public void Each_level_range_gets_its_board_size_and_target_count()
    {
        // Saving 166 makes every level playable.
        Start(savedLevel: 166);
        Scene.Click("Begin");
        // Each entry is a level, its board's side length and its target count; for example, level
        // 91 has an 8×8 board with 8 targets.
        var expected = new (int level, int size, int targets)[]
        {
            (3, 4, 2), (4, 4, 3), (31, 5, 3), (41, 5, 4), (61, 6, 4), (81, 7, 4), (91, 8, 8),
            (101, 8, 12), (102, 7, 12), (111, 7, 8), (121, 7, 9), (141, 8, 11), (151, 10, 12)
        };
        foreach (var (level, size, targets) in expected)
        {
            Game.Instance.PlayPass(level);
            Scene.RunFrames();
            // The level is put in the tuple so a failed check names it.
            Assert.Equal((level, size * size, targets), (level, BoardCells().Count, BoardCells().Count(c => c.Sign)));
            // Each level has one piece per target.
            Assert.Equal(targets, GameScene.Cells<MoveCell>(Scene.BgGrid.transform).Count);
        }
    }

    [Fact]
    public void A_move_is_refused_at_the_edge_with_no_steps_on_a_short_drag_or_an_empty_cell()
    {
        Start(savedLevel: 7);
        Play(7);
        string board = Pieces();
        // The 2,3 piece sits on the last column, so it cannot move right.
        Scene.Swipe(2, 3, CellMoveDir.Right);
        // The 2,1 piece is refused too: the row it would push ends at that edge.
        Scene.Swipe(2, 1, CellMoveDir.Right);
        // A 0.2-cell drag is too short to count as a swipe.
        Scene.Swipe(2, 1, CellMoveDir.Left, cells: 0.2f);
        // Swiping the empty cell 0,0 does nothing.
        Scene.Swipe(0, 0, CellMoveDir.Bottom);
        Assert.Equal(board, Pieces());
        MoveCell piece = GameScene.Cells<MoveCell>(Scene.BgGrid.transform).First(p => p.Col == 1);
        var cell = BoardCells().Single(c => c.Row == 2 && c.Col == 1).GetComponent<RectTransform>();
        // A piece sits half a cell right of and half a cell below its cell's anchor. The width is
        // used for both offsets.
        Assert.Equal(cell.anchoredPosition + new Vector2(cell.sizeDelta.x / 2, -cell.sizeDelta.x / 2), piece.GetComponent<RectTransform>().anchoredPosition);
        Scene.Click("Back");
        Scene.Click("Level 1");
        Scene.Swipe(0, 1, CellMoveDir.Left);
        Scene.Swipe(0, 0, CellMoveDir.Right);
        // The moved piece has spent its only step, so it cannot move back right.
        Assert.Equal("0,0:0 2,1:1", Pieces());
    }

    [Fact]
    public void Next_opens_the_rate_panel_at_15_25_and_so_on_below_100()
    {
        Start();
        WinAt(20);
        // At level 20, Next goes straight to 21 with no rate panel.
        Scene.Click("Next");
        Assert.Equal(21, Game.Instance.PassId);
        WinAt(25);
        Scene.ResultUI.NextClick();
        // At level 25 the panel is up by 2.9 s of frames. Its close button appears only after 3.1
        // s, and the level stays 25 until the panel is answered.
        Frames(2.9f);
        Assert.True(Scene.RatePanel.activeSelf);
        Assert.False(Scene.RateCloseButton.gameObject.activeSelf);
        Frames(0.2f);
        Assert.True(Scene.RateCloseButton.gameObject.activeSelf);
        Assert.Equal(25, Game.Instance.PassId);
        Scene.Click("Rate");
        Assert.Equal(1, Logged("open URL: https://store.example/app/rating"));
        Assert.False(Scene.RatePanel.activeSelf);
        Scene.Click("Next");
        Assert.Equal(26, Game.Instance.PassId);

        WinAt(15);
        Scene.Click("Next");
        // At level 15 the panel's ad plays the reward ad and closes the panel.
        Scene.Click("Watch ad");
        Assert.Equal(1, Logged("to its end: reward-slot-pass"));
        Assert.False(Scene.RatePanel.activeSelf);
        Game.Instance.WinEvent();
        Scene.Click("Next");
        // No closes the panel without rating.
        Assert.True(Scene.Click("No"));
        Assert.False(Scene.RatePanel.activeSelf);
    }

    [Fact]
    public void From_100_on_Next_plays_the_full_screen_ad_on_multiples_of_5_and_stays_at_166()
    {
        Start();
        WinAt(101);
        Scene.Click("Next");
        // Past 100, level 101 plays no full-screen ad, but level 105 does and still moves on to
        // 106.
        Assert.Equal(0, Logged("to its end: fullscreen-slot"));
        WinAt(105);
        Scene.Click("Next");
        Assert.Equal(1, Logged("to its end: fullscreen-slot"));
        Assert.Equal(106, Game.Instance.PassId);
        WinAt(166);
        // On the last level, Next is hidden, and calling it directly neither moves past 166 nor
        // leaves the result.
        Assert.False(Scene.NextButton.gameObject.activeSelf);
        Scene.ResultUI.NextClick();
        Scene.RunFrames();
        Assert.Equal(166, Game.Instance.PassId);
        Assert.Equal(new[] { "PlayUI", "ResultUI" }, Shown());
    }
}
