/*
 * Static game constants and lookups: the level count for each mode, the number of background
 * icons, colour palettes, and background sprites loaded from Resources.
 */
using UnityEngine;

public static class GlobaleData
{
    public const int ModePass001Size = 166;
    public const int ModePass002Size = 166;
    public const int BgIconSize = 12;


    public static Color GetUIColor(UIColor type)
    {
        Color[] arr ={
            new Color(56,60,71,255),
            new Color(49,50,62,255),
            new Color(41,43,54,255),
            new Color(254,254,254,255),
            new Color(206,207,210,255),
            new Color(240,240,241,255),
            new Color(105,183,198,255),
            new Color(162,162,162,255)
        };
        // The values are written on a 0-255 scale and divided here into Unity's 0-1 range. The
        // UIColor enum's integer value indexes the array, so it must stay below eight.
        return arr[(int)type] / 255.0f;
    }



    public static Color GetColorByType(ColorType type)
    {
        // Alpha of 230 on the 0-255 scale, about 0.9 after the division.
        float alpha = 230;

        if (type == ColorType.Type_moveCell0)
        {
            return new Color(254f, 254f, 254f, alpha) / 255.0f;
        }
        if (type == ColorType.Type_moveCell1)
        {
            return new Color(105f, 183f, 198f, 200) / 255.0f;
        }

        if (type == ColorType.Type_moveCell2)
        {
            return new Color(73, 91, 105, 200) / 255.0f;
        }


        if (type == ColorType.Type_sign)
        {
            return new Color(255f, 5f, 5, alpha) / 255.0f;
        }
        // Any type not listed falls back to the same near-white as Type_moveCell0.
        return new Color(254f, 254f, 254f, alpha) / 255.0f;
    }



    public static int GetTotalPassSize(GameMode mode)
    {
        if (mode == GameMode.GameMode_001)
        {
            return ModePass001Size;
        }
        else
        {
            return ModePass002Size;
        }
    }

    public static Sprite GetBgIcon(int iconId)
    {

        // Ids above 11 are clamped to 11, the last of the 12 icons, so 15 loads bg/11. The id -1
        // passes through unchanged and selects the placeholder below.
        iconId = Mathf.Min(11, iconId);

        string s = string.Format("bg/{0}", iconId);
        if (iconId == -1)
        {
            s = "bg/default";
        }



        return Resources.Load(s, typeof(Sprite)) as Sprite;
    }

}
