/*
 * Level-select list. Init creates one PassCell for each level up front under the scroll view's
 * content, enough for the larger of the two modes. Game calls UpdateScrollCells when entering this
 * screen. It hides cells past the current mode's level count, opens every level up to the saved
 * progress, and can then scroll the list to show the saved level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelPassUI : MonoBehaviour, IUIManager
{

    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private PassCell passCellPrefab;
    List<PassCell> cellList;


    public void Init()
    {
        InitScrollUI();
    }
    public void Show()
    {
        transform.gameObject.SetActive(true);
    }
    public void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    PassCell GetCell(int index)
    {
        PassCell cell = GameObject.Instantiate<PassCell>(this.passCellPrefab);
        cell.transform.SetParent(this.scrollRect.content.transform);
        // Scale is reset to 1 after the cell is moved under the content.
        cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        return cell;
    }

    public void InitScrollUI()
    {

        cellList = new List<PassCell>();

        int passSize1 = GlobaleData.GetTotalPassSize(GameMode.GameMode_001);
        int passSize2 = GlobaleData.GetTotalPassSize(GameMode.GameMode_002);
        // Both modes share the same cells, so the list is sized for the larger one; here both are
        // 166.
        int max = Math.Max(passSize1, passSize2);
        for (int i = 0; i < max; i++)
        {
            PassCell cell = this.GetCell(i);
            cell.PassId = i + 1;
            cell.IsOpen = false;
            cellList.Add(cell);
        }
    }

    public void UpdateScrollCells(bool isChangePos)
    {
        GameMode mode = Game.Instance.GameMode;
        int passSize = GlobaleData.GetTotalPassSize(mode);
        int savePassId = GameData.GetSavePassId(mode);
        // Cell ids start at 1, matching the PassId given in InitScrollUI.
        int curId = 1;

        foreach (PassCell cell in cellList)
        {
            if (passSize < curId)
            {
                cell.gameObject.SetActive(false);
            }
            else
            {
                cell.gameObject.SetActive(true);
                SetScrollCellState(cell, curId, savePassId);
            }
            curId++;
        }

        if (isChangePos)
        {
            GetPosByPassId(savePassId);
        }



    }


    void SetScrollCellState(PassCell cell, int passId, int max)
    {
        bool isOpen = false;
        // Example: with 8 saved, levels 1 to 8 open and 9 onward stay locked.
        if (passId <= max)
        {
            isOpen = true;
        }
        cell.IsOpen = isOpen;
    }

    Vector3 GetPosByPassId(int passId)
    {
        float screenHeight = Screen.height;

        Vector3 pos = Vector3.zero;

        Vector2 cellSize = new Vector2(180, 180);

        int xCount = 3;
        int ySpace = 100;

        // Row index from the level id, with three cells per row. Example: level 8 gives 8 / 3 - 1
        // = 1.
        int yIndex = (passId / xCount) - 1;


        // Row centre in pixels with 180-pixel cells and 100-pixel gaps: row 1 gives 270 + 100 =
        // 370. Half the screen height is then subtracted, and the result is clamped at 0 so the
        // content never scrolls past its top.
        float y = (int)(cellSize.y * (yIndex + 0.5f)) + yIndex * ySpace;

        y -= screenHeight * 0.5f;

        y = Mathf.Max(y,0);


        RectTransform rect = scrollRect.content.GetComponent<RectTransform>();
        Vector2 contentPos = rect.anchoredPosition;
        contentPos.y = y;
        rect.anchoredPosition = contentPos;
        return pos;
    }


    public void BackClick()
    {
        Game.Instance.GotoMainUI();

    }
}
