/// <summary>
/// The four directions a swipe can move a piece, plus NULL.
/// </summary>
public enum CellMoveDir
{
    NULL,
    Top,
    Bottom,
    Left,
    Right
}
