/*
 * Builds and runs one sliding-piece puzzle level on a square UI grid. UpdateMapInfo hides the
 * previous level, takes the grid size and counts from the level number, and lays out pooled
 * background cells sized to the screen. AnimationShow then reveals the cells one by one and
 * finally calls RandomPassInfo, which places pieces on goal squares and scrambles them with seeded
 * random pushes. A piece's Step counts the pushes the player still has to make with it. During
 * play, Update passes single touches to HandleTouch, which drags a piece along one axis and on
 * release pushes it, with any touching line of pieces, one square.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class BgGrid : MonoBehaviour
{
    [SerializeField]
    BgGridCell cellPrefab;//prefabs
    [SerializeField]
    MoveCell moveCellPrefab;//prefabs
    [SerializeField]
    Canvas canvas;
    /// <summary>
    /// Pieces on the board for the current level; position lookups scan this list, and ResetGrid
    /// destroys every entry.
    /// </summary>
    List<MoveCell> moveCellList = new List<MoveCell>();
    /// <summary>
    /// Background cells indexed [row, col] with row 0 at the top, reallocated for each level's
    /// size.
    /// </summary>
    BgGridCell[,] bgGridCellArr;
    Vector2 curGridScreenStartPos = Vector2.zero;
    /// <summary>
    /// Top-left corner in the grid's local space, whose origin is the grid centre; cell and piece
    /// positions are offsets from it.
    /// </summary>
    Vector2 curGridLocalStartPos = Vector2.zero;
    float curcellSize = 1;
    int gridCellRow = 6;
    int gridCellCol = 6;
    /// <summary>
    /// Touch point minus the held piece's cell centre at touch start, both measured from the screen
    /// centre, so the piece keeps the same spot under the finger while it is dragged.
    /// </summary>
    Vector2 touchBeginOffset = Vector2.zero;
    Vector2 touchBeginPos = Vector2.zero;
    /// <summary>
    /// Piece picked up by the current touch; stays null when the touch began outside the grid or on
    /// an empty square, and is cleared on release.
    /// </summary>
    MoveCell touchMoveCell;
    CellMoveDir curMoveDir = CellMoveDir.NULL;
    bool isGeneratedPassInfo;
    RandInfo curRandInfo;

    [SerializeField]
    GameObject touchPlane;
    private void SetIsShowTouch(bool b)
    {
        touchPlane.SetActive(b);
    }
    public void Init()
    {
        // Level 1 sizes only: Init lays out the cells but places no pieces and runs no reveal.
        curRandInfo = GetRandInfo(1);
        GenerateGridInfo();
    }


    private void GenerateGridInfo()
    {
        // The canvas scale turns the fixed 400 and 250 top and bottom UI heights into screen
        // pixels.
        float curScale = canvas.transform.localScale.x;

        float topUIHeight = 400 * curScale;
        float downUIHeight = 250 * curScale;


        gridCellRow = curRandInfo.maxRow;
        gridCellCol = curRandInfo.maxCol;

        int row = gridCellRow;
        int col = gridCellCol;
       
        int widthScreen = Screen.width;
        int heightScreen = Screen.height;

        int padding = 30;
        float gridWidth = widthScreen - padding * 2;
        // The grid is square, limited by the width left after 30-pixel side padding and by the
        // height left between the top and bottom UI. Example: a 1080 x 1920 screen at scale 1
        // gives min(1020, 1920 - 650) = 1020, so a 4 x 4 grid has 255-pixel cells.
        float gridHeight = Mathf.Min(gridWidth,heightScreen - (topUIHeight + downUIHeight));
        gridWidth = gridHeight;

        float cellWidth = gridWidth / row;
        float curGridWidth = cellWidth * row;
        float curGridHeight= cellWidth * col;

        // The grid is centred on the local origin with y pointing up, so with a 1020-pixel grid
        // the top-left corner is (-510, 510) and rows step downward from there.
        float startX = -(curGridWidth) * 0.5f;
        float startY = (curGridHeight) * 0.5f;


        curcellSize = cellWidth;
        curGridLocalStartPos = new Vector2(startX, startY);
        // The same corner in screen pixels, with the grid centred on screen; HandleTouch relies on
        // this for hit testing.
        curGridScreenStartPos = new Vector2(widthScreen * 0.5f + startX, heightScreen * 0.5f + startY);

        // Cancels the canvas scale on this object so its local units match the pixel sizes
        // computed above.
        transform.localScale = new Vector3(1.0f/curScale, 1.0f/curScale, 1);


        CreateGrid(row, col, cellWidth);
    }


    /// <summary>
    /// Packs a position into one int with maxRow as the stride: row 2, col 3, maxRow 4 gives 11,
    /// and GetRowColByKey turns 11 back into row 2, col 3.
    /// </summary>
    int GetKeyByRowCol(int row, int col, int maxRow)
    {
        return row * maxRow + col;
    }
    void GetRowColByKey(out int row, out int col, int key,int maxRow)
    {
        row =key / maxRow ;
        col =key   % maxRow;
    }



    /// <summary>
    /// Background cells are placed by their top-left corner, so half a cell right and down reaches
    /// the centre, in the same space the pieces use.
    /// </summary>
    Vector2 GetBgCellCenterPos(BgGridCell cell)
    {
        RectTransform trans = cell.GetComponent<RectTransform>();

        return trans.anchoredPosition + new Vector2(curcellSize * 0.5f, -curcellSize * 0.5f);
    }

    /// <summary>
    /// Kills any running tween first so an earlier drag tween cannot keep pulling the piece. The
    /// 0.07 s tween shows the one-square step after a push, and SetAsLastSibling draws the piece
    /// above its siblings.
    /// </summary>
    void UpdateMoveCellPosInfoAnimation(MoveCell moveCell)
    {
        if (moveCell)
        {
            RectTransform trans = moveCell.GetComponent<RectTransform>();
            Vector2 pos = GetCellCenterPos(moveCell.Row, moveCell.Col);
            trans.DOKill();

            trans.DOLocalMove(pos, 0.07f);

            moveCell.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Snaps to the cell centre with no tween; used when pieces are placed and when a released drag
    /// is rejected.
    /// </summary>
    void UpdateMoveCellPosInfo(MoveCell moveCell)
    {
        if (moveCell)
        {
            RectTransform trans = moveCell.GetComponent<RectTransform>();
            trans.DOKill();
            trans.anchoredPosition = GetCellCenterPos(moveCell.Row, moveCell.Col);
            moveCell.transform.SetAsLastSibling();
        }

    }

    /// <summary>
    /// Drag-follow variant: a very short tween toward the finger-derived position, restarted on
    /// each touch frame.
    /// </summary>
    void UpdateMoveCellPosInfo(MoveCell moveCell, Vector2 pos)
    {
        if (moveCell)
        {
            RectTransform trans = moveCell.GetComponent<RectTransform>();
            trans.DOKill();
            trans.DOLocalMove(pos, 0.02f);
            moveCell.transform.SetAsLastSibling();
        }

    }
    /// <summary>
    /// Pieces are created fresh for each level and destroyed in ResetGrid, not pooled; the caller
    /// sets Row and Col.
    /// </summary>
    MoveCell CreateMoveCell()
    {
        MoveCell cell = Instantiate(moveCellPrefab, transform);
        cell.Row = 0;
        cell.Col = 0;
        cell.SetContentSize(curcellSize, curcellSize);
        return cell;
    }

    List<BgGridCell>  cellPoolList =new List<BgGridCell>();

    /// <summary>
    /// Returns the first pooled cell not in use, or creates and pools a new one. It does not mark
    /// the cell used; InitBgGridCell does that at once, which stops the next lookup in the same
    /// build from returning it again.
    /// </summary>
    BgGridCell  GetBgGridCellFromPool()
    {
        for (int i = 0; i < cellPoolList.Count; i++)
        {
            BgGridCell cell = cellPoolList[i];
            if (!cell.IsUse)
            {
                return cell;
            }
        }

        BgGridCell newCell = Instantiate(cellPrefab, transform);
        cellPoolList.Add(newCell);
        return newCell;
    }


    void CreateGrid(int row, int col,float gridSize)
    {
        // Cells left over from a larger previous level stay hidden in the pool until a later build
        // needs them.
        bgGridCellArr = new BgGridCell[row, col];
        // 实例化
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell c = GetBgGridCellFromPool();
                InitBgGridCell(c, i, j, gridSize, curGridLocalStartPos);
                bgGridCellArr[i, j] = c;
            }
        }

    }

    BgGridCell InitBgGridCell(BgGridCell cell, int row, int col, float gridSize, Vector2 pos0)
    {
        cell.Row = row;
        cell.Col = col;
        cell.Reset();
        cell.SetContentSize(gridSize, gridSize);
        cell.IsUse = true;
        RectTransform trans = cell.GetComponent<RectTransform>();

        Vector2 pos = pos0 + GetCellPos(row, col);
        trans.anchoredPosition = pos;

        return cell;
    }
    /// <summary>
    /// Offset of a cell's top-left corner from the grid's top-left corner: row 2, col 1 with
    /// 255-pixel cells gives (255, -510).
    /// </summary>
    Vector2 GetCellPos(int row,int col)
    {
        float x = col * curcellSize;
        float y = -row * curcellSize;
        return new Vector2(x, y);
    }
    /// <summary>
    /// Continuing that example from corner (-510, 510): (-510 + 255 + 127.5, 510 - 510 - 127.5) =
    /// (-127.5, -127.5).
    /// </summary>
    Vector2 GetCellCenterPos(int row, int col)
    {

        Vector2 pos=curGridLocalStartPos + GetCellPos(row, col);
        pos.x += curcellSize * 0.5f;
        pos.y -= curcellSize * 0.5f;

        return pos;
    }

    public void ResetPlayArr(int passid,bool isShow)
    {
        UpdateMapInfo(passid, isShow);
    }

    /// <summary>
    /// Destroys every piece and returns every grid cell to the pool; this must run before
    /// GenerateGridInfo so that the new level can reuse those cells.
    /// </summary>
    public void ResetGrid()
    {
        // Removing from the end means no remaining entries shift on each removal.
        while (0 < moveCellList.Count)
        {
            int index = moveCellList.Count - 1;
            MoveCell cell = moveCellList[index];
            Destroy(cell.gameObject);
            moveCellList.RemoveAt(index);
        }
        moveCellList.Clear();

        // Walks the previous level's array; IsUse false deactivates each cell and frees it for the
        // pool.
        for (int k = 0; k < bgGridCellArr.GetLength(0); k++)
        {
            for (int l = 0; l < bgGridCellArr.GetLength(1); l++)
            {
                BgGridCell cell = bgGridCellArr[k, l];
                cell.IsUse = false;
                BgGridCellAnimation(cell,false);
            }
        }

        Debug.Log("pool size = " + cellPoolList.Count);
    }

    int GetHashSetKey(int row,int col)
    {
        return row * gridCellRow + col;
    }

    /// <summary>
    /// Resetting has to come before GetRandInfo and the rebuild, because ResetGrid iterates the old
    /// array sizes.
    /// </summary>
    public void UpdateMapInfo(int passId,bool isShowStep)
    {
        ResetGrid();

        curRandInfo = GetRandInfo(passId);

        GenerateGridInfo();

        AnimationShow();

    }

    /// <summary>
    /// Kills tweens on the cell and moves it to the end of the sibling order; with true it also
    /// reactivates the cell through IsUse, which is how AnimationShow reveals it.
    /// </summary>
    private void BgGridCellAnimation(BgGridCell cell,bool b)
    {
        RectTransform trans = cell.GetComponent<RectTransform>();

        trans.DOKill();
        if(b)
        {
            cell.IsUse = true;

        }
        else
        {

        }
        cell.transform.SetAsLastSibling();

    }
    private void AnimationShow()
    {
        // Steps run in order: touchPlane on, cells reappear one by one, pieces are generated,
        // touchPlane off. Example: a 4 x 4 grid takes 16 x 0.02 = 0.32 s before RandomPassInfo
        // runs.
        Sequence sequence = DOTween.Sequence();
        

        sequence.AppendCallback(() =>
        {
            SetIsShowTouch(true);
            

        });

        for (int i = 0; i < bgGridCellArr.GetLength(0); i++)
        {
            for (int j = 0; j < bgGridCellArr.GetLength(0); j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                // Hides each cell right away; the queued callbacks turn them back on later.
                cell.IsUse = false;

                // cell is declared inside the loop, so each lambda captures its own cell, not the
                // last one.
                sequence.AppendCallback(() =>
                {
                    BgGridCellAnimation(cell, true);

                });
                sequence.AppendInterval(0.02f);
            }

        }

        sequence.AppendCallback(() =>
        {

            RandomPassInfo();
            

        });

        sequence.AppendCallback(() =>
        {
            SetIsShowTouch(false);

        });

    }

    /// <summary>
    /// Maps a level number to grid size, goal count and scramble length through fixed ranges, with
    /// the defaults kept where a branch leaves a field alone. Example: level 12 gives a 4 x 4 grid,
    /// 3 goals from the default, and 6 scramble moves. Level 101 alone gets 8, 12 and 35; levels
    /// above 150 get 10, 12 and 100; zero or negative levels take the first branch.
    /// </summary>
    RandInfo GetRandInfo(int passId)
    {
        RandInfo info = new RandInfo();


        info.passId = passId;

        info.maxRow = 4;
        info.signSize = 3;
        info.moveSize = 5;
        if (passId <= 3)
        {
            info.maxRow = 4;
            info.moveSize = 2;
            info.signSize = 2;
            info.moveSize = 0;
        }
        else if (passId <= 6)
        {
            info.maxRow = 4;
            info.moveSize = 2;
        }
        else if (passId <= 10)
        {
            info.maxRow = 4;
            info.moveSize = 4;
        }
        else if (passId <= 15)
        {
            info.maxRow = 4;
            info.moveSize = 6;
        }
        else if (passId <= 20)
        {
            info.maxRow = 4;
            info.moveSize = 8;
        }
        else if (passId <= 25)
        {
            info.maxRow = 4;
            info.moveSize = 10;
        }
        else if(passId<=30)
        {
            info.maxRow = 4;
            info.moveSize = 12;
        }
        else if (passId <= 35)
        {
            info.maxRow = 5;
            info.moveSize = 10;
        }
        else if (passId <= 40)
        {
            info.maxRow = 5;
            info.moveSize = 12;
        }
        else if (passId <= 45)
        {
            info.maxRow = 5;
            info.signSize = 4;
            info.moveSize = 8;
        }
        else if (passId <= 50)
        {
            info.maxRow = 5;
            info.signSize = 4;
            info.moveSize = 10;
        }
        else if(passId<=55)
        {
            info.maxRow = 5;
            info.signSize = 4;
            info.moveSize = 13;
        }
        else if (passId <= 60)
        {
            info.maxRow = 5;
            info.signSize = 4;
            info.moveSize = 15;
        }
        else if (passId <=65)
        {
            info.maxRow = 6;
            info.signSize = 4;
            info.moveSize = 10;
        }
        else if (passId <=70)
        {
            info.maxRow = 6;
            info.signSize = 4;
            info.moveSize = 13;
        }
        else if (passId <=80)
        {
            info.maxRow = 6;
            info.signSize = 4;
            info.moveSize = 16;
        }
        else if (passId <= 90)
        {
            info.maxRow = 7;
            info.signSize = 4;
            info.moveSize = 15;
        }
        else if (passId <= 100)
        {
            info.maxRow = 8;
            info.signSize = 8;
            info.moveSize = 26;
        }
        else if(passId==101)
        {
            info.maxRow = 8;
            info.signSize = 12;
            info.moveSize = 35;
        }
        else if (passId<=110)
        {
            info.maxRow = 7;
            info.signSize = 12;
            info.moveSize =40;
        }
        else if (passId <= 120)
        {
            info.maxRow = 7;
            info.signSize = 8;
            info.moveSize = 50;
        }
        else if (passId <= 130)
        {
            info.maxRow = 7;
            info.signSize = 9;
            info.moveSize = 60;
        }
        else if(passId<=140)
        {
            info.maxRow = 7;
            info.signSize = 9;
            info.moveSize = 70;
        }
        else if(passId<=150)
        {
            info.maxRow = 8;
            info.signSize = 11;
            info.moveSize = 80;
        }
        else 
        {
            info.maxRow = 10;
            info.signSize = 12;
            info.moveSize = 100;
        }

        // Every level is square, which HandleTouch and GetKeyByRowCol rely on when they use the
        // row count for both axes.
        info.maxCol = info.maxRow;
        return info;
    }

    public void RandomPassInfo()
    {

        int passId = curRandInfo.passId;
        // Seeding from the level number makes each replay of a level build the same goals and
        // scramble; level 5 gives 25 + 15 + 100 = 140.
        int seed = passId* passId + 3* passId + 100;
        Random.InitState(seed);

        RandInfo info = curRandInfo;
        //第一步：生成固定数量的目标位置
        //生成  
        List<BgGridCell> freeCellList = new List<BgGridCell>();
        for (int i = 0; i < info.maxRow; i++)
        {
            for (int j= 0; j < info.maxCol; j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                freeCellList.Add(cell);
            }
        }

        //目标格
        for (int i = 0; i < info.signSize; i++)
        {
            // Each goal takes a distinct free cell because the chosen one is removed below, so
            // signSize must stay at most maxRow * maxCol. Every piece starts on its goal with Step
            // 0, so the unscrambled board is already solved.
            int index = Random.Range(0, freeCellList.Count);
            BgGridCell cell= freeCellList[index];
            cell.Sign = true;
            MoveCell moveCell = CreateMoveCell();
            moveCell.Row = cell.Row;
            moveCell.Col = cell.Col;
            UpdateMoveCellPosInfo(moveCell);
            moveCell.Step = 0;
            moveCellList.Add(moveCell);
            freeCellList.RemoveAt(index);

        }

        //第二步  选中需要随机游动的格子对象
        List<MoveCell> moveDataList = new List<MoveCell>();

        //目标格对应移动方块也要加入的作为随机的备选
        for (int i = 0; i < moveCellList.Count; i++)
        {
            MoveCell cell = moveCellList[i];
            moveDataList.Add(cell);
        }
        // Extra picks are drawn with repetition, so one piece can be scrambled several times;
        // level 12 makes 3 + 6 = 9 attempts.
        for (int i = 0; i < info.moveSize; i++)
        {
            int index=Random.Range(0, moveCellList.Count); 
            MoveCell cell= moveCellList[index];
            moveDataList.Add(cell);
        }

        //第三步 开始 AI 模拟移动
        for (int i = 0; i < moveDataList.Count; i++)
        {
            MoveCell moveCell = moveDataList[i];
            // Directions are chosen without regard to Step; when none is found the attempt is
            // skipped, so fewer moves than listed can happen.
            CellMoveDir dir = RandCanMoveDir(moveCell);
            if (dir != CellMoveDir.NULL)
            {
                AIMoveCell(moveCell, dir);
            }
        }

        // AIMoveCell changes only Row and Col, so every piece is snapped to its final cell here.
        for (int i = 0; i < moveCellList.Count; i++)
        {
            MoveCell moveCell= moveCellList[i];
            UpdateMoveCellPosInfo(moveCell);
        }

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {
        // Only a single-finger touch is handled, and only in the play UI state with the background
        // UI hidden.
        if (Input.touchCount == 1&& Game.Instance.GameState== GameState.GameState_playUI &&!Game.Instance.BgHandleUI.IsShow())
        {
            Touch touch = Input.GetTouch(0);
            HandleTouch(touch.position, touch.phase);
        }
    }

    void CellClickSound()
    {
        MusicManager.Instance.PlayMusic(SoundType.SoundType_cell);
    }
    /// <summary>
    /// The range is a segment rather than a box: it runs from the cell centre 0.9 cell in the given
    /// direction, with the other axis fixed. Any direction other than Top, Bottom or Left uses the
    /// Right segment, and values are truncated to int.
    /// </summary>
    void GetCanMoveRange(BgGridCell cell, CellMoveDir dir, ref int xMin, ref int xMax, ref int yMin, ref int yMax)
    {
        float dis = curcellSize* 0.9f;

      
        Vector2 cellCenterPos = GetBgCellCenterPos(cell);

        if (dir == CellMoveDir.Top)
        {
            xMin = (int)cellCenterPos.x;
            xMax = (int)cellCenterPos.x;
            yMin = (int)cellCenterPos.y;
            yMax = (int)(cellCenterPos.y + dis);
        }
        else if (dir == CellMoveDir.Bottom)
        {
            xMin = (int)cellCenterPos.x;
            xMax = (int)cellCenterPos.x;
            yMin = (int)(cellCenterPos.y - dis);
            yMax = (int)cellCenterPos.y;
        }
        else if (dir == CellMoveDir.Left)
        {
            xMin = (int)(cellCenterPos.x - dis);
            xMax = (int)cellCenterPos.x;
            yMin = (int)cellCenterPos.y;
            yMax = (int)cellCenterPos.y;
        }
        else
        {
            xMin = (int)cellCenterPos.x;
            xMax = (int)(cellCenterPos.x + dis);
            yMin = (int)cellCenterPos.y;
            yMax = (int)cellCenterPos.y;

        }

    }
    MoveCell GetMoveCell(int r, int c)
    {
        MoveCell rmoveCell = null;

        for (int i = 0; i < moveCellList.Count; i++)
        {
            MoveCell cell = moveCellList[i];
            if (cell.Row == r && cell.Col == c)
            {
                rmoveCell = cell;
                break;
            }
        }

        return rmoveCell;
    }

    /// <summary>
    /// AI 模拟
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="dir"></param>
    void AIMoveCell(MoveCell cell, CellMoveDir dir)
    {
        // The line of touching pieces ahead is gathered before any position changes, then the line
        // and the mover each shift one square. The step goes to the far end of the line, or to the
        // mover when the line is empty. Example: A at row 3 pushing B and C up leaves C on row 0
        // with the step, and moving C down then returns C, B and A to their rows.
        List<MoveCell> list = new List<MoveCell>();
        GetMoveCellNearbyMoveCell(dir, cell, list);
        int c = list.Count;

        if (c == 0)
        {
            cell.Step++;
        }
        else
        {
            MoveCell mcell = list[c - 1];
            mcell.Step++;
        }
        for (int i = 0; i < c; i++)
        {
            MoveCell mcell = list[i];
            ChangeMoveCellRowCol(mcell, dir);
        }
        ChangeMoveCellRowCol(cell, dir);

    }
    /// <summary>
    ///  正式游戏 用户移动
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="dir"></param>
    void MoveCell(MoveCell cell, CellMoveDir dir)
    {
        // Only the touched piece spends a step; pushed pieces keep theirs. The line is gathered
        // before positions change so lookups see the old layout, then each piece tweens to its new
        // square.
        cell.Step--;

        ///需要拨动  波及到的小球
        List<MoveCell> list = new List<MoveCell>();
        GetMoveCellNearbyMoveCell(dir, cell, list);
        int cNum = list.Count;
        for (int i = 0; i < cNum; i++)
        {
            MoveCell mcell = list[i];
            ChangeMoveCellRowCol(mcell, dir);
            UpdateMoveCellPosInfoAnimation(mcell);
        }
        ChangeMoveCellRowCol(cell, dir);
        UpdateMoveCellPosInfoAnimation(cell);


    }
    void PassiveMoveCell(MoveCell cell, CellMoveDir dir)
    {
        ChangeMoveCellRowCol(cell, dir);
    }
    /// <summary>
    /// Changes indices only; screen positions follow when a caller runs an UpdateMoveCellPosInfo
    /// method. Any direction other than Top, Bottom and Left increments Col, so NULL has to be
    /// ruled out first, as IsCanMoveToDir does.
    /// </summary>
    void ChangeMoveCellRowCol(MoveCell cell, CellMoveDir dir)
    {
        if (dir == CellMoveDir.Top)
        {
            cell.Row--;
        }
        else if (dir == CellMoveDir.Bottom)
        {
            cell.Row++;
        }
        else if (dir == CellMoveDir.Left)
        {
            cell.Col--;
        }
        else
        {
            cell.Col++;
        }
    }

    /// <summary>
    /// Picks the dominant axis of the drag, with y up; a tie goes vertical, and a zero drag gives
    /// Bottom. Example: (40, -10) gives Right.
    /// </summary>
    CellMoveDir GetCellMoveDir(Vector2 endPos, Vector2 beginPos)
    {
        Vector2 dir2d = endPos - beginPos;
        if (Mathf.Abs(dir2d.y) < Mathf.Abs(dir2d.x))
        {
            if (0 < dir2d.x)
            {
                return CellMoveDir.Right;
            }
            else
            {
                return CellMoveDir.Left;
            }
        }
        else
        {
            if (0 < dir2d.y)
            {
                return CellMoveDir.Top;
            }
            else
            {
                return CellMoveDir.Bottom;
            }
        }
    }

    void HandleTouch(Vector2 touchPos, TouchPhase phase)
    {
        int w = Screen.width;
        int h = Screen.height;


        // One width serves both axes because the grid is square; bounds are screen pixels with y
        // up. In the 1080 x 1920 example the grid spans x 30 to 1050 and y 450 to 1470.
        float totalCellScreenWidth = gridCellRow * curcellSize;
        float minX = curGridScreenStartPos.x;
        float maxX = minX + totalCellScreenWidth;


        float maxY = curGridScreenStartPos.y;
        float minY = maxY - totalCellScreenWidth;


        float posX = touchPos.x;
        float posY = touchPos.y;


       

        if (phase == TouchPhase.Began)
        {

            if (minX <= posX && posX <= maxX && minY <= posY && posY <= maxY)
            {
                Vector2 localPos = touchPos - new Vector2(minX, minY);

                // Example: a touch at (300, 1400) lies (270, 950) from the bottom-left, giving
                // column 270 / 255 = 1 and row 950 / 255 = 3 counted from the bottom, which
                // becomes row 0 below.
                int curCol = (int)localPos.x / (int)(curcellSize);
                int curRow = (int)localPos.y / (int)(curcellSize);
                //转化 左下角  为  左上角
                curRow = gridCellRow - curRow - 1;
                touchMoveCell = GetMoveCell(curRow, curCol);

                if (touchMoveCell)
                {
                    int row = touchMoveCell.Row;
                    int col = touchMoveCell.Col;
                    BgGridCell bgcell = bgGridCellArr[row, col];
                    Vector2 cellPos = GetBgCellCenterPos(bgcell);

                    // With the grid centred and scaled to pixels, a position measured from the
                    // screen centre matches the grid's local coordinates, which lets this offset
                    // mix the two.
                    Vector2 v2 = touchPos - new Vector2(w * 0.5f, h * 0.5f);
                    touchBeginPos = v2;
                    touchBeginOffset = v2 - cellPos;
                }

            }



        }
        else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
        {
            if (touchMoveCell)
            {
                int xMin = 0;
                int xMax = 0;
                int yMin = 0;
                int yMax = 0;

                int row = touchMoveCell.Row;
                int col = touchMoveCell.Col;
                BgGridCell cell = bgGridCellArr[row, col];


                Vector2 v = new Vector2(touchPos.x - w * 0.5f, touchPos.y - h * 0.5f) - touchBeginOffset;
                // Measured from the cell centre, so the direction can change within one drag as
                // the finger crosses a diagonal.
                curMoveDir = GetCellMoveDir(v, touchBeginPos - touchBeginOffset);



                // Clamping to that segment keeps the piece on one axis and within 0.9 cell of its
                // square.
                GetCanMoveRange(cell, curMoveDir, ref xMin, ref xMax, ref yMin, ref yMax);
                v.x = Mathf.Min(v.x, xMax);
                v.x = Mathf.Max(v.x, xMin);
                v.y = Mathf.Min(v.y, yMax);
                v.y = Mathf.Max(v.y, yMin);



                UpdateMoveCellPosInfo(touchMoveCell, v);
            }

        }
        else
        {
            // Runs for Ended and Canceled, so the click plays on release even when no piece is
            // held.
            CellClickSound();
            if (touchMoveCell)
            {
                float offDis = GetMoveCellOffsetDis(touchMoveCell);

                // A drag under 0.3 cell (76.5 pixels with 255-pixel cells) counts as no move; NULL
                // fails the check below and the piece snaps back.
                if (offDis <= curcellSize * 0.3f)
                {
                    curMoveDir = CellMoveDir.NULL;
                }

                // isAI false makes a piece with no steps left immovable.
                if (IsCanMoveToDir(curMoveDir, touchMoveCell, false))
                {
                    MoveCell(touchMoveCell, curMoveDir);
                    
                }
                else
                {
                    UpdateMoveCellPosInfo(touchMoveCell);
                }

                if (IsWin())
                {
                    Game.Instance.WinEvent();
                }

                touchMoveCell = null;
                touchBeginOffset = Vector2.zero;
            }
        }
    }

    float GetMoveCellOffsetDis(MoveCell moveCell)
    {

        RectTransform trans = moveCell.GetComponent<RectTransform>();
        Vector2 v1 = GetCellCenterPos(moveCell.Row, moveCell.Col);
        Vector2 v2 = trans.anchoredPosition;
        return Vector2.Distance(v1, v2);
    }

    /// <summary>
    /// Draws from the four directions with replacement, up to 31 times (trytime 30 down to 0), and
    /// returns the first that passes the scramble check, or NULL.
    /// </summary>
    CellMoveDir RandCanMoveDir(MoveCell cell)
    {
        List<CellMoveDir> aiDataArr = new List<CellMoveDir>();
        aiDataArr.Add(CellMoveDir.Bottom);
        aiDataArr.Add(CellMoveDir.Top);
        aiDataArr.Add(CellMoveDir.Left);
        aiDataArr.Add(CellMoveDir.Right);

        int trytime = 30;
        do
        {
            int c = aiDataArr.Count;
            int index = Random.Range(0, c);
            CellMoveDir dir = aiDataArr[index];

            if (IsCanMoveToDir(dir, cell, true))
            {
                return dir;
            }

            trytime--;
        } while (0 <= trytime);


        return CellMoveDir.NULL;
    }

    /// <summary>
    /// Appends the pieces lined up against the given one in that direction, nearest first, stopping
    /// at the first empty square or the grid edge; cellList is not cleared.
    /// </summary>
    void GetMoveCellNearbyMoveCell(CellMoveDir dir, MoveCell cell, List<MoveCell> cellList)
    {
        int row = cell.Row;
        int col = cell.Col;


        int maxR = gridCellRow;
        int maxC = gridCellCol;
        if (dir == CellMoveDir.Top)
        {
            for (int r = row - 1; 0 <= r; r--)
            {
                MoveCell nearCell = GetMoveCell(r, col);
                if (nearCell)
                {
                    cellList.Add(nearCell);
                }
                else
                {
                    break;
                }

            }

        }
        else if (dir == CellMoveDir.Bottom)
        {
            for (int r = row + 1; r < maxR; r++)
            {
                MoveCell nearCell = GetMoveCell(r, col);
                if (nearCell)
                {
                    cellList.Add(nearCell);
                }
                else
                {
                    break;
                }

            }
        }
        else if (dir == CellMoveDir.Left)
        {

            for (int c = col - 1; 0 <= c; c--)
            {
                MoveCell nearCell = GetMoveCell(row, c);
                if (nearCell)
                {
                    cellList.Add(nearCell);
                }
                else
                {
                    break;
                }
            }
        }
        else if (dir == CellMoveDir.Right)
        {
            for (int c = col + 1; c < maxC; c++)
            {
                MoveCell nearCell = GetMoveCell(row, c);
                if (nearCell)
                {
                    cellList.Add(nearCell);
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A move is legal when a direction is given, a player piece still has steps (the scramble
    /// ignores steps) and there is a free square for the line to enter. Because the line stops at
    /// the first empty square, room exists when the squares beyond the piece outnumber the line. At
    /// row 3 moving Top with two pieces above, 3 &gt; 2 allows it; with three pieces, 3 &lt;= 3
    /// blocks it.
    /// </summary>
    bool IsCanMoveToDir(CellMoveDir dir, MoveCell cell, bool isAI)
    {

        //判断是否移动
        //1.是否  为0步 
        int row = cell.Row;
        int col = cell.Col;
        if (!isAI)
        {
            if (cell.Step == 0)
            {
                return false;
            }
        }
        //2.方向过短
        if (dir == CellMoveDir.NULL)
        {
            return false;
        }
        //检查周边
        List<MoveCell> list = new List<MoveCell>();
        GetMoveCellNearbyMoveCell(dir, cell, list);
        int c = list.Count;
        if(dir == CellMoveDir.Top)
        {
            if(row==0)
            {
                return false;
            }
            if (row <= c)
            {
                return false;
            }
        }
        else if (dir == CellMoveDir.Bottom)
        {
            if (row == gridCellRow-1)
            {
                return false;
            }
            int rowT = gridCellRow - row -1;
            if (rowT <= c)
            {
                return false;
            }
        }
        else if (dir == CellMoveDir.Left)
        {
            if (col == 0)
            {
                return false;
            }
            if (col <= c)
            {
                return false;
            }
        }
        else
        {
            if(col == gridCellCol - 1)
            {
                return false;
            }
            int colT = gridCellCol -col-1;
            if (colT <= c)
            {
                return false;
            }
        }
       
        return true;
    }

    /// <summary>
    /// Every piece needs Step 0 and a goal square under it; the first failure returns false, and an
    /// empty piece list counts as a win.
    /// </summary>
    bool IsWin()
    {
        for (int i = 0; i < moveCellList.Count; i++)
        {
            MoveCell mCell = moveCellList[i];
            if (mCell.Step != 0)
            {
                return false;
            }
            else
            {
                int row = mCell.Row;
                int col = mCell.Col;
                BgGridCell cell = bgGridCellArr[row, col];
                if (!cell.Sign)
                {
                    return false;
                }
            }

        }
        return true;
    }

}
