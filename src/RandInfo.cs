/// <summary>
/// One level's board as BgGrid.GetRandInfo sets it out: its size, its target count and how many
/// scramble moves it gets.
/// </summary>
public struct RandInfo
{
    public int passId;
    public int maxRow;
    public int maxCol;
    public int signSize;
    public int moveSize;
}
