/*
 * Runs the background-skin picker. Init spawns one BgSelcell for each icon slot under bgCellRoot.
 * UpdateCells reads the unlock and selection state from GameData into every cell, then redraws it.
 * A tapped cell calls back into SelBgCellEvent: an unlocked cell becomes the current icon at once,
 * while a locked one is remembered in curClickIconId and a reward video is requested. UnLockBgIcon
 * later saves the unlock for that remembered id. Closing the panel hides it and asks PlayUI to
 * reload its background sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class BgHandleUI : MonoBehaviour, IUIManager
{

    [SerializeField] private BgSelcell iconPrefab;
    [SerializeField] private GameObject bgCellRoot;
    /// <summary>
    /// Id of the locked cell tapped last. UnLockBgIcon unlocks this id, so SelBgCellEvent must set
    /// it before UnLockBgIcon runs.
    /// </summary>
    int curClickIconId;
    BgSelcell[] bgIconArr = new BgSelcell[GlobaleData.BgIconSize];

    public void Init()
    {
        for (int i = 0; i < GlobaleData.BgIconSize; i++)
        {
            BgSelcell cell = GameObject.Instantiate<BgSelcell>(iconPrefab, bgCellRoot.transform);
            bgIconArr[i] = cell;
            // The array index is also the icon id, which picks the saved unlock key, the selection
            // match and the sprite.
            cell.iconId = i;
            cell.InitInfo();
        }
    }

    public void UpdateCells()
    {
        int selIconId = GameData.GetCurIconId();
        for (int i = 0; i < GlobaleData.BgIconSize; i++)
        {
            BgSelcell cell = bgIconArr[i];
            // GameData reports 1 for unlocked; any other stored value counts as locked.
            int isUnlock = GameData.GetBgCellIsUnLock(i);
            cell.isUnLock = false;
            if (isUnlock == 1)
            {
                cell.isUnLock = true;
            }

            cell.isSel = false;
            if (i == selIconId)
            {
                cell.isSel = true;
            }
            cell.UpdateCellState();
        }
    }


    public void Show()
    {
        UpdateCells();
        transform.gameObject.SetActive(true);
        return;

    }

    public void Hide()
    {
        transform.gameObject.SetActive(false);
        return;
    }

    public void CloseClick()
    {
        this.Hide();
        Game.Instance.PlayUI.UpdateBgIcon();
        return;
    }

    public void UnLockBgIcon()
    {
        GameData.SetBgCellIsUnLock(curClickIconId, 1);
        // Redraw so the newly unlocked cell shows its own sprite instead of the placeholder.
        this.UpdateCells();
    }

    public bool IsShow()
    {
        return transform.gameObject.activeSelf;
    }

    public void SelBgCellEvent(BgSelcell cell)
    {
        if (cell.isUnLock == false)
        {
            curClickIconId = cell.iconId;

            AdsManager.Instance.PlayAds(AdsType.AdsType_csj_RewardVideo, 1);
        }
        else {
            GameData.SetCurIconId(cell.iconId);
            UpdateCells();
        }
    }
}
