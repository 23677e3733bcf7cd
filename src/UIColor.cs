/// <summary>
/// Each value is an index into GlobaleData.GetUIColor's table.
/// </summary>
public enum UIColor
{
    // The white of an open level's number.
    wenziweixuanzhongbai = 3
}
