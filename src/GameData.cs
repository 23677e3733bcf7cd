/*
 * Stores player progress in PlayerPrefs under fixed string keys. It holds move statistics packed
 * into GameResultInfo, the sound flag, the chosen background icon with an unlock flag for each
 * icon, and the highest reached level for each game mode. Reads fall back to defaults when a key
 * is missing, so a fresh install starts at level 1 with sound on and icon 0 selected.
 */
using UnityEngine;

public struct GameResultInfo
{
    public int totalMoveCount;
    public int moveMaxPassId;
    public int maxMapPassCount;
    public int resetSize;

    /// <summary>
    /// Matches the defaults used by GetResultInfo: moveMaxPassId starts at 1 and the other fields
    /// at 0.
    /// </summary>
    public void Reset()
    {
        this.totalMoveCount = 0;
        this.moveMaxPassId = 1;
        this.maxMapPassCount = 0;
        this.resetSize = 0;
    }

}
public static class GameData
{

    #region 游戏 信息数据
    public static string GetTotalMoveCountKey()
    {

        return "totalMoveCount";
    }

    public static string GetMaxMovePassIdKey()
    {
        return "MaxMovePassId";
    }

    public static string GetMaxMovePassCountKey()
    {
        return "MaxMovePassCount";
    }

    public static string GetResetCountKey()
    {
        return "RestCount";
    }

    /// <summary>
    /// Fills info from PlayerPrefs; SaveResultInfo writes the same four keys back.
    /// </summary>
    public static void GetResultInfo(ref GameResultInfo info)
    {
        info.totalMoveCount = PlayerPrefs.GetInt(GetTotalMoveCountKey(), 0);
        info.moveMaxPassId = PlayerPrefs.GetInt(GetMaxMovePassIdKey(), 1);
        info.maxMapPassCount = PlayerPrefs.GetInt(GetMaxMovePassCountKey(), 0);
        info.resetSize = PlayerPrefs.GetInt(GetResetCountKey(), 0);
    }

    public static void SaveResultInfo(ref GameResultInfo info)
    {
        PlayerPrefs.SetInt(GetTotalMoveCountKey(), info.totalMoveCount);
        PlayerPrefs.SetInt(GetMaxMovePassIdKey(), info.moveMaxPassId);
        PlayerPrefs.SetInt(GetMaxMovePassCountKey(), info.maxMapPassCount);
        PlayerPrefs.SetInt(GetResetCountKey(), info.resetSize);

    }

    public static string GetSoundKey()
    {
        return "sound";
    }


    public static int GetSoundState()
    {
        // 1 means sound on and is the default. PlayUI toggles this value between 0 and 1.
        return PlayerPrefs.GetInt(GetSoundKey(), 1);
    }
    #endregion


    #region 修改皮肤信息

    public static string GetCurIconIdKey()
    {
        return "curIconId";
    }
    public static int GetCurIconId()
    {
        return PlayerPrefs.GetInt(GetCurIconIdKey(), 0);
    }
    public static void SetCurIconId(int iconid)
    {
        PlayerPrefs.SetInt(GetCurIconIdKey(), iconid);

    }

    public static string GetIconKey(int iconId)
    {
        // Example: icon 3 is stored under icon3.
        return "icon" + iconId;
    }
    public static int GetBgCellIsUnLock(int iconId)
    {
        int isUnlock = PlayerPrefs.GetInt(GetIconKey(iconId), 0);
        // Icons 0 and 1 report unlocked whatever is stored, so they are free from the start.
        if (iconId == 0 || iconId == 1)
        {
            isUnlock = 1;
        }
        return isUnlock;
    }
    public static void SetBgCellIsUnLock(int iconId, int state)
    {
        PlayerPrefs.SetInt(GetIconKey(iconId), state);
    }

    #endregion

    public static void SetSoundState(int type)
    {
        PlayerPrefs.SetInt(GetSoundKey(), type);
    }

    static string GetDataKey(GameMode mode)
    {
        // Every mode other than 001 shares the second key.
        if (mode == GameMode.GameMode_001)
        {
            return "CompletePoints";
        }
        else
        {
            return "CompletePoints002";
        }

    }

    public static int GetSavePassId(GameMode mode)
    {
        // Defaults to 1, so the first level is open on a fresh save.
        return PlayerPrefs.GetInt(GetDataKey(mode), 1);
    }
    public static bool CompletePoints(GameMode mode, int curPlayPassId)
    {
        int savePassId = GetSavePassId(mode);
        // Progress only moves forward. An id at or below the saved one, or past the mode's level
        // count, leaves storage untouched and returns false. Example: with 7 saved and 166 levels,
        // curPlayPassId 8 stores 8 and returns true, while 167 returns false.
        if (savePassId < curPlayPassId)
        {
            if (curPlayPassId <= GlobaleData.GetTotalPassSize(mode))
            {
                PlayerPrefs.SetInt(GetDataKey(mode), curPlayPassId);
                return true;
            }
        }
        return false;

    }

    public static void OpenAll()
    {

    }



}
