/// <summary>
/// The screens the game moves between: main, level list, play and result.
/// </summary>
public enum GameState
{
    GameState_mainUI,
    GameState_selPassUI,
    GameState_playUI,
    GameState_resultUI
}
