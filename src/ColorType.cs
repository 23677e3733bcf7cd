/// <summary>
/// Colour kinds for a board cell, a sign and three move cells.
/// </summary>
public enum ColorType
{
    Type_cell,
    Type_sign,
    Type_moveCell0,
    Type_moveCell1,
    Type_moveCell2
}
