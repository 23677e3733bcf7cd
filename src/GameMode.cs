/// <summary>
/// Two game modes, told apart only by number.
/// </summary>
public enum GameMode
{
    GameMode_001,
    GameMode_002
}
