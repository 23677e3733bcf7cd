/*
 * Drives the game through its screens as a player would. Each test starts a new scene with a saved
 * level, clicks buttons and swipes pieces by name through GameScene, then checks four things:
 * which panels are shown, the board as Pieces() text, values saved in PlayerPrefs, and lines in
 * the captured console log. Logged counts the log lines that contain a text, so sounds, ads and
 * opened addresses are checked by what the game prints. The restart test instead runs the example
 * program twice as separate processes, so it checks what survives in the saved-settings file.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, in the order of JOBS.md.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Start_shows_the_title_with_every_panel_built_and_the_ad_slots_ready()
    {
        Start();
        Assert.Equal(new[] { "MainUI" }, Shown());
        // At start, before anything but the title is shown, the scene has already built 166 level
        // cells, 12 background cells and a 4×4 board.
        Assert.Equal(166, GameScene.Cells<PassCell>(Scene.Scroll.content).Count);
        Assert.Equal(12, GameScene.Cells<BgSelcell>(Scene.BgCellRoot.transform).Count);
        Assert.Equal(16, BoardCells().Count);
        Assert.Equal(3, MusicManager.Instance.gameObject.GetComponents<AudioSource>().Length);
        // Four "ad loaded" lines, one per ad slot; the last test counts the same four when they
        // are disposed.
        Assert.Equal(4, Logged("ad loaded: "));
    }

    [Fact]
    public void Begin_opens_the_level_list_up_to_the_saved_level_scrolled_towards_it()
    {
        // The saved level is written to CompletePoints before the scene is built, so the level
        // list reads 30.
        Start(savedLevel: 30);
        Assert.True(Scene.Click("Begin"));
        Assert.Equal(new[] { "SelPassUI" }, Shown());
        Assert.Equal(GameMode.GameMode_001, Game.Instance.GameMode);
        var cells = GameScene.Cells<PassCell>(Scene.Scroll.content);
        // Exactly levels 1 to 30 are open; cells[30], the 31st cell, is drawn gray as locked.
        Assert.Equal(Enumerable.Range(1, 30), cells.Where(c => c.IsOpen).Select(c => c.PassId));
        Assert.Equal(Color.gray, cells[30].transform.Find("Text").GetComponent<Text>().color);
        // Row 30 / 3 - 1 = 9: 180 * 9.5 + 9 * 100, less half the screen's 1920.
        Assert.Equal(1650, Scene.Scroll.content.anchoredPosition.y);
        // The locked level 31 refuses the click, and the list stays on screen.
        Assert.False(Scene.Click("Level 31"));
        Assert.Equal(new[] { "SelPassUI" }, Shown());
    }

    [Fact]
    public void Back_leads_from_each_screen_to_the_one_before()
    {
        Start();
        Scene.Click("Begin");
        Assert.True(Scene.Click("Back"));
        Assert.Equal(new[] { "MainUI" }, Shown());
        Play(1);
        Assert.True(Scene.Click("Back"));
        Assert.Equal(new[] { "SelPassUI" }, Shown());
        // Back from the list returns to the title, where WinLevel1's Play can click Begin again.
        Scene.Click("Back");
        WinLevel1();
        // The result is shown over the board, yet Back goes straight to the list.
        Assert.True(Scene.Click("Back"));
        Assert.Equal(new[] { "SelPassUI" }, Shown());
    }

    [Fact]
    public void Playing_a_level_shows_its_number_settings_and_always_the_same_board()
    {
        Start(savedLevel: 21);
        // These are saved before Play so the board reads them: background 1, and sound off, which
        // shows the sprite newui/sound.
        PlayerPrefs.SetInt("curIconId", 1);
        PlayerPrefs.SetInt("sound", 0);
        Play(6);
        Assert.Equal("6/166", Scene.PassIdText.text);
        Assert.True(Scene.HintText.gameObject.activeSelf);
        Assert.Equal("bg/1", Scene.PlayUI.GetComponent<Image>().sprite.name);
        Assert.Equal("newui/sound", Scene.SoundButton.image.sprite.name);
        Assert.Equal(16, BoardCells().Count);
        // Level 6 has a 4×4 board with three target cells.
        Assert.Equal(3, BoardCells().Count(c => c.Sign));
        Assert.True(Scene.Click("Background") && Scene.Click("Close"));
        string board = Pieces();
        Scene.Click("Back");
        Assert.True(Scene.Click("Level 5"));
        // The background picker that opened on level 6 refuses to open on level 5.
        Assert.False(Scene.Click("Background"));
        Scene.Click("Back");
        Scene.Click("Level 21");
        // The hint shown on level 6 is hidden on level 21.
        Assert.False(Scene.HintText.gameObject.activeSelf);
        Scene.Click("Back");
        Scene.Click("Level 6");
        // Playing level 6 again, after other levels, builds the same pieces as the first time.
        Assert.Equal(board, Pieces());
    }

    [Fact]
    public void A_swiped_piece_moves_one_cell_pushing_the_pieces_in_front_and_spends_a_step()
    {
        Start(savedLevel: 7);
        Play(7);
        // Pieces lists row,col:steps. Swiping the 2,2 piece left moves it to 2,1 and spends one
        // step (2→1). It pushes the piece already there to 2,0, and that piece keeps its 3 steps.
        Assert.Equal("2,1:3 2,2:2 2,3:2", Pieces());
        Scene.Swipe(2, 2, CellMoveDir.Left);
        Assert.Equal("2,0:3 2,1:1 2,3:2", Pieces());
        Assert.Equal(1, Logged("play sound: sound/click"));
        // A 0.4-cell drag from an offset start still moves the 2,3 piece into the emptied 2,2,
        // spending 2→1. The rule tests show a 0.2-cell drag is refused.
        Scene.Swipe(2, 3, CellMoveDir.Left, cells: 0.4f, from: new Vector2(0, 0.45f));
        Assert.Equal("2,0:3 2,1:1 2,2:1", Pieces());
    }

    [Fact]
    public void Winning_opens_the_result_over_the_board_and_the_next_level()
    {
        Start();
        WinLevel1();
        Assert.Equal(new[] { "PlayUI", "ResultUI" }, Shown());
        // Winning level 1 saves 2 as the level reached in mode 001.
        Assert.Equal(2, GameData.GetSavePassId(GameMode.GameMode_001));
        Assert.NotEmpty(Scene.Tips.text);
        Assert.True(Scene.NextButton.gameObject.activeSelf);
    }

    [Fact]
    public void Reset_and_Refresh_build_the_level_again()
    {
        Start();
        WinLevel1();
        Assert.True(Scene.Click("Refresh"));
        Assert.Equal(new[] { "PlayUI" }, Shown());
        // Refresh from the result puts level 1's two one-step pieces back at their start.
        Assert.Equal("0,1:1 2,1:1", Pieces());
        Scene.Swipe(0, 1, CellMoveDir.Left);
        // Reset undoes the move just made and gives the same start board.
        Assert.True(Scene.Click("Reset"));
        Assert.Equal("0,1:1 2,1:1", Pieces());
    }

    [Fact]
    public void Next_moves_to_the_next_level()
    {
        Start();
        WinLevel1();
        Assert.True(Scene.Click("Next"));
        Assert.Equal(new[] { "PlayUI" }, Shown());
        Assert.Equal("2/166", Scene.PassIdText.text);
    }

    [Fact]
    public void Help_opens_and_closes_over_the_game()
    {
        Start(savedLevel: 7);
        Play(7);
        // A move first, so the check below shows that Help neither rebuilds nor moves the board.
        Scene.Swipe(2, 1, CellMoveDir.Left);
        string board = Pieces();
        Assert.True(Scene.Click("Help"));
        Assert.Equal(new[] { "PlayUI", "HelpUI" }, Shown());
        Assert.True(Scene.Click("Close"));
        Assert.Equal(new[] { "PlayUI" }, Shown());
        Assert.Equal(GameState.GameState_playUI, Game.Instance.GameState);
        Assert.Equal(board, Pieces());
    }

    [Fact]
    public void Sound_toggles_the_saved_flag_the_sprite_and_the_music()
    {
        Start();
        Play(1);
        // Single also checks there is exactly one looping source among the three: the music.
        AudioSource music = MusicManager.Instance.gameObject.GetComponents<AudioSource>().Single(a => a.loop);
        Assert.True(music.isPlaying);
        // The first click turns sound off: flag 0, sprite newui/sound, music stopped. The second
        // click restores all three.
        Scene.Click("Sound");
        Assert.Equal(0, GameData.GetSoundState());
        Assert.Equal("newui/sound", Scene.SoundButton.image.sprite.name);
        Assert.False(music.isPlaying);
        Scene.Click("Sound");
        Assert.Equal(1, GameData.GetSoundState());
        Assert.Equal("newui/sound1", Scene.SoundButton.image.sprite.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void Backgrounds_are_picked_when_unlocked_and_unlocked_after_an_ad()
    {
        Start(savedLevel: 6);
        Play(6);
        Assert.True(Scene.Click("Background"));
        var cells = GameScene.Cells<BgSelcell>(Scene.BgCellRoot.transform);
        // Only backgrounds 0 and 1 are unlocked here.
        Assert.Equal(new[] { 0, 1 }, cells.Where(c => c.isUnLock).Select(c => c.iconId));
        Scene.Click("Background 1");
        Assert.Equal(1, GameData.GetCurIconId());
        Assert.True(cells[1].isSel);
        // Touching a locked cell plays the reward ad to its end.
        cells[3].CellTouchEvent();
        Assert.Equal(1, Logged("to its end: reward-slot-background"));
        // The unlock lands after a delay: not yet after 1.4 s of frames, but done by 1.6 s.
        Frames(1.4f);
        Assert.False(cells[3].isUnLock);
        Frames(0.2f);
        Assert.True(cells[3].isUnLock);
        // Unlocking cell 3 does not select it: background 1 stays current and is still drawn after
        // Close.
        Assert.Equal(1, GameData.GetCurIconId());
        Scene.Click("Close");
        Assert.Equal("bg/1", Scene.PlayUI.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void The_answer_reward_draws_the_board_again_and_its_button_stays_hidden()
    {
        Start(savedLevel: 7);
        Play(7);
        string board = Pieces();
        Scene.Swipe(2, 1, CellMoveDir.Left);
        // The answer button is hidden, so its click fails, and the reward is fired directly
        // instead.
        Assert.False(Scene.Click("Answer"));
        Game.Instance.RewardEvent();
        Scene.RunFrames();
        Assert.Equal(1, Logged("to its end: reward-slot-answer"));
        // After the reward and its frames, the board is back at its start, undoing the swipe.
        Assert.Equal(board, Pieces());
    }

    [Fact]
    public void More_games_opens_the_developers_address()
    {
        Start();
        Assert.True(Scene.Click("More games"));
        // With no browser, OpenURL only logs the address.
        Assert.Equal(1, Logged("open URL: https://games.example/developer/apps"));
    }

    [Fact]
    public void Opened_levels_and_sound_are_there_after_a_restart()
    {
        // The first run wins level 1 with sound off. The second, a fresh process, must find level
        // 2 open and the sound-off sprite. This only works because both processes read the
        // settings file beside Example.dll.
        RunExample("click Begin\nclick Level 1\nclick Sound\nswipe 0 1 left\nswipe 2 1 up\n");
        string output = RunExample("click Begin\nclick Level 2\n");
        Assert.Contains("levels 1 to 2 open", output);
        Assert.Contains("play: 2/166; background bg/0; sound button newui/sound;", output);
    }

    static string RunExample(string input)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(input);
        // Closing input lets the program see the end of its commands and exit.
        process.StandardInput.Close();
        // Output is read to its end before WaitForExit, so a full output pipe cannot block the
        // child while the test waits on it.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }

    [Fact]
    public void Result_statistics_are_saved_and_read_back_with_their_defaults()
    {
        // The constructor deleted all saved values, so reading gives the defaults that Reset sets.
        GameResultInfo defaults = new GameResultInfo(), read = new GameResultInfo();
        defaults.Reset();
        GameData.GetResultInfo(ref read);
        Assert.Equal(defaults, read);
        var info = new GameResultInfo { totalMoveCount = 12, moveMaxPassId = 4, maxMapPassCount = 3, resetSize = 2 };
        GameData.SaveResultInfo(ref info);
        GameData.GetResultInfo(ref read);
        Assert.Equal(info, read);
    }

    [Fact]
    public void Close_ads_disposes_the_four_slots()
    {
        Start();
        AdsManager.Instance.CloseAds();
        // Each of the four slots logs one disposal.
        Assert.Equal(4, Logged("ad disposed: "));
    }
}
