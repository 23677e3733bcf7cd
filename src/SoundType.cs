/// <summary>
/// Kinds of sound the game tells apart: cell, button, refresh and bgm.
/// </summary>
public enum SoundType
{
    SoundType_cell,
    SoundType_btn,
    SoundType_refresh,
    SoundType_bgm
}
