using UnityEngine;

/// <summary>
/// The line the result screen shows after a win.
/// </summary>
public static class Tips
{
    static readonly string[] tips =
    {
        "A square pushes every square in a row in front of it.",
        "A pushed square keeps its number; only the square you swipe spends a move.",
        "A square with no moves left can still be pushed by another.",
        "Every square must end on a target with no moves left."
    };

    public static string GetTips()
    {
        return tips[Random.Range(0, tips.Length)];
    }
}
