/*
 * Builds the whole UI scene in code and then drives it as a player would. The constructor creates
 * the managers, the Game, an inactive prefab holder and six panels under one canvas, fills their
 * private fields by reflection and records each button it makes together with the handler it
 * calls. One Engine.Frame then runs every behaviour's Awake and Start, and the level and
 * background cells that exist after that frame are recorded as buttons too. Click calls a recorded
 * handler directly, and Swipe feeds three one-frame touches. Both end in RunFrames, so tweens have
 * settled before the caller reads the scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the scene file would hold it: the objects, the fields the
/// engine's loader sets and the buttons bound to their handlers. Also the host's fingers and frames.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Seconds of game time per frame. Tweens advance by this much each frame, so a half-second
    /// tween ends after 25 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public Game Game;
    public MainUI MainUI;
    public SelPassUI SelPassUI;
    public PlayUI PlayUI;
    public HelpUI HelpUI;
    public BgHandleUI BgHandleUI;
    public ResultUI ResultUI;
    public BgGrid BgGrid;
    public ScrollRect Scroll;
    public Text PassIdText, HintText, Tips;
    public Button SoundButton, NextButton, RateCloseButton;
    public GameObject RatePanel, BgCellRoot;

    /// <summary>The panels' own buttons, in the order they were bound.</summary>
    public readonly List<Button> PanelButtons = new List<Button>();
    /// <summary>
    /// Each button Click can match, with its name and handler, in binding order. Unlike
    /// PanelButtons, it also holds the level and background cells recorded after the first frame.
    /// </summary>
    readonly List<(string name, Button button, Action press)> buttons = new List<(string, Button, Action)>();

    /// <summary>Builds the scene and runs its first frame, which wakes and starts the game.</summary>
    public GameScene()
    {
        // Swipe measures touch positions from the centre of this screen, which is (540, 960).
        Screen.width = 1080;
        Screen.height = 1920;
        Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("MusicManager").AddComponent<MusicManager>();
        Game = new GameObject("Game").AddComponent<Game>();

        // Prefabs are assets, not scene objects: their holder is never active.
        Transform prefabs = new GameObject("Prefabs").transform;
        // Engine.Frame runs no Awake, Start or Update on an object that is inactive in its
        // hierarchy, so the prefabs below stay asleep. Their clones copy each prefab's own active
        // flag, which is true, so they become live once placed under an active parent.
        prefabs.gameObject.SetActive(false);
        BgGridCell gridCell = Make<BgGridCell>("BgGridCell", prefabs, typeof(Image));
        Make<Image>("target", gridCell.transform);
        MoveCell moveCell = Make<MoveCell>("MoveCell", prefabs, typeof(Image));
        Make<Text>("Text", moveCell.transform);
        PassCell passCell = Make<PassCell>("PassCell", prefabs, typeof(Image), typeof(Button));
        // Set finds the field by its exact name; a name that matches no field makes GetField
        // return null, and the call then throws.
        Set(passCell, "btn", passCell.GetComponent<Button>());
        Set(passCell, "text", Make<Text>("Text", passCell.transform));
        BgSelcell bgSelcell = Make<BgSelcell>("BgSelcell", prefabs, typeof(Image), typeof(Button));
        Make<Image>("wenhao", bgSelcell.transform);
        Make<Text>("text", bgSelcell.transform).text = "Watch an ad to unlock";
        Make<Image>("sel", bgSelcell.transform);

        MainUI = Make<MainUI>("MainUI", canvas);
        Bind("Begin", MainUI.transform, MainUI.Begin);
        Bind("More games", MainUI.transform, Game.GamesUrl);

        SelPassUI = Make<SelPassUI>("SelPassUI", canvas);
        Scroll = Make<ScrollRect>("ScrollView", SelPassUI.transform);
        // The cast holds because the first component of every GameObject is a RectTransform.
        Scroll.content = (RectTransform)new GameObject("Content").transform;
        // Cells<PassCell>(Scroll.content) later looks only at Content's direct children, so the
        // level cells must be parented here.
        Scroll.content.SetParent(Scroll.transform);
        Set(SelPassUI, "scrollRect", Scroll);
        Set(SelPassUI, "passCellPrefab", passCell);
        Bind("Back", SelPassUI.transform, SelPassUI.BackClick);

        PlayUI = Make<PlayUI>("PlayUI", canvas, typeof(Image));
        BgGrid = Make<BgGrid>("BgGrid", PlayUI.transform);
        Set(BgGrid, "cellPrefab", gridCell);
        Set(BgGrid, "moveCellPrefab", moveCell);
        Set(BgGrid, "canvas", canvas.GetComponent<Canvas>());
        Set(BgGrid, "touchPlane", Make<Image>("touchPlane", PlayUI.transform).gameObject);
        Set(PlayUI, "bgGrid", BgGrid);
        Set(PlayUI, "passIdText", PassIdText = Make<Text>("passIdText", PlayUI.transform));
        Set(PlayUI, "xiaoteishiText", HintText = Make<Text>("xiaoteishiText", PlayUI.transform));
        HintText.text = "Swipe a square: it moves one cell and pushes the squares in front of it.";
        Bind("Back", PlayUI.transform, PlayUI.BackClick);
        Bind("Reset", PlayUI.transform, PlayUI.ResetClick);
        Bind("Help", PlayUI.transform, PlayUI.HelpClick);
        Set(PlayUI, "soundbtn", SoundButton = Bind("Sound", PlayUI.transform, PlayUI.SoundEvent));
        // Bind returns the button, so one call both registers it for Click and hands it to Game's
        // field.
        Set(Game, "selBgCellbtn", Bind("Background", PlayUI.transform, Game.OpenSelbgIconUI));
        Set(Game, "rewardBtn", Bind("Answer", PlayUI.transform, Game.RewardEvent));

        HelpUI = Make<HelpUI>("HelpUI", canvas);
        Bind("Close", HelpUI.transform, HelpUI.CloseClick);

        BgHandleUI = Make<BgHandleUI>("BgHandleUI", canvas);
        BgCellRoot = new GameObject("bgCellRoot");
        BgCellRoot.transform.SetParent(BgHandleUI.transform);
        Set(BgHandleUI, "bgCellRoot", BgCellRoot);
        Set(BgHandleUI, "iconPrefab", bgSelcell);
        Bind("Close", BgHandleUI.transform, BgHandleUI.CloseClick);

        ResultUI = Make<ResultUI>("ResultUI", canvas);
        Set(ResultUI, "nextBtn", NextButton = Bind("Next", ResultUI.transform, ResultUI.NextClick));
        Set(ResultUI, "tips", Tips = Make<Text>("tips", ResultUI.transform));
        Bind("Back", ResultUI.transform, ResultUI.BackClick);
        Bind("Refresh", ResultUI.transform, ResultUI.RefreshClick);
        // The rate panel is a bare object. Its buttons are bound under it, so hiding the panel
        // makes them fail Click's activeInHierarchy test.
        Set(ResultUI, "externObj", RatePanel = new GameObject("externObj"));
        RatePanel.transform.SetParent(ResultUI.transform);
        Bind("Rate", RatePanel.transform, ResultUI.OnScoreEvent);
        Bind("Watch ad", RatePanel.transform, ResultUI.OnAdsEvent);
        Bind("No", RatePanel.transform, ResultUI.OnRefuseEvent);
        // This is the third button named "Close". Because it is bound last, Click("Close") presses
        // it whenever it is shown alongside another.
        Set(ResultUI, "closeBtn", RateCloseButton = Bind("Close", RatePanel.transform, ResultUI.OnRefuseEvent));

        // All fields are filled before the first Engine.Frame below, which is where each
        // behaviour's Awake and Start run, so those methods find them set.
        Set(Game, "mainUI", MainUI);
        Set(Game, "selPassUI", SelPassUI);
        Set(Game, "playUI", PlayUI);
        Set(Game, "helpUI", HelpUI);
        Set(Game, "bgHandelUI", BgHandleUI);
        Set(Game, "resultUI", ResultUI);

        // One frame runs every pending Awake, then every pending Start, then Update, and then
        // advances the tweens by FrameTime.
        Engine.Frame(FrameTime);
        // The cells made in Game.Awake carry their prefab's button binding.
        foreach (PassCell cell in Cells<PassCell>(Scroll.content))
        {
            // These cells go into buttons but not PanelButtons, so Describe's button line leaves
            // them out. Click("Level 3") presses the cell whose PassId is 3.
            buttons.Add(("Level " + cell.PassId, cell.GetComponent<Button>(), cell.cellTouchEvent));
        }
        foreach (BgSelcell cell in Cells<BgSelcell>(BgCellRoot.transform))
        {
            buttons.Add(("Background " + cell.iconId, cell.GetComponent<Button>(), cell.CellTouchEvent));
        }
        RunFrames();
    }

    /// <summary>
    /// The extra types are added before T, so T is the last component. They go through reflection
    /// because AddComponent&lt;T&gt; needs its type at compile time.
    /// </summary>
    static T Make<T>(string name, Transform parent, params Type[] others) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (Type type in others)
        {
            // GetMethod by name alone finds the single AddComponent that GameObject declares,
            // closed here over each type in turn.
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        }
        return go.AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        // GetField on the runtime type does not return private fields declared in a base class, so
        // the field must be declared on the object's own class or be non-private.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    Button Bind(string name, Transform parent, Action press)
    {
        Button button = Make<Button>(name, parent, typeof(Image));
        buttons.Add((name, button, press));
        PanelButtons.Add(button);
        return button;
    }

    /// <summary>The six panels, in the order Game names them.</summary>
    public Component[] Panels => new Component[] { MainUI, SelPassUI, PlayUI, ResultUI, HelpUI, BgHandleUI };

    /// <summary>The board's cells in use; the pool keeps the others.</summary>
    public List<BgGridCell> BoardCells() => Cells<BgGridCell>(BgGrid.transform).FindAll(c => c.IsUse);

    /// <summary>
    /// Looks at direct children only, in child order. A child without a T is skipped, so the list
    /// can be shorter than childCount.
    /// </summary>
    public static List<T> Cells<T>(Transform parent)
    {
        var cells = new List<T>();
        for (int i = 0; i < parent.childCount; i++)
        {
            T cell = parent.GetChild(i).GetComponent<T>();
            if (cell != null)
            {
                cells.Add(cell);
            }
        }
        return cells;
    }

    /// <summary>
    /// Presses the named button when it is shown and interactable; of two shown with one name, the
    /// one bound later lies on top.
    /// </summary>
    public bool Click(string name)
    {
        // Scans from the end, so the latest-bound match wins. With HelpUI and the rate panel both
        // shown, "Close" presses the rate panel's button.
        for (int i = buttons.Count - 1; 0 <= i; i--)
        {
            // activeInHierarchy is false when any ancestor is inactive, so a button on a hidden
            // panel is skipped, as is one whose interactable is off.
            if (buttons[i].name == name && buttons[i].button.gameObject.activeInHierarchy && buttons[i].button.interactable)
            {
                // Calls the handler directly; no touch is simulated and no frame runs before it.
                buttons[i].press();
                RunFrames();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Drags the piece on a cell as a finger does: Began on it, Moved most of a cell (or the cells
    /// given) towards Top, Bottom, Left or Right, Ended; one frame each. The finger lands on the
    /// cell's centre, or the given cells away from it.
    /// </summary>
    public bool Swipe(int row, int col, CellMoveDir dir, float cells = 0.8f, Vector2 from = default)
    {
        // BoardCells keeps only cells in use, so a pooled cell is ignored. Find gives null when no
        // cell matches.
        BgGridCell cell = BoardCells().Find(c => c.Row == row && c.Col == col);
        // !cell uses Object's bool conversion, which is true for null or destroyed. A hidden
        // PlayUI also fails the swipe before any touch is sent.
        if (!cell || !PlayUI.gameObject.activeSelf)
        {
            return false;
        }
        var rect = cell.GetComponent<RectTransform>();
        float size = rect.sizeDelta.x;
        // Treats anchoredPosition as the cell's top-left corner relative to the screen centre and
        // adds half a cell right and down. For example, anchoredPosition (-300, 400) with size 200
        // gives (340, 1260), and from (0.5, 0) shifts that 100 to the right.
        Vector2 start = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f) + rect.anchoredPosition + new Vector2(size * 0.5f, -size * 0.5f) + from * size;
        // Any direction not named here, NULL included, steps right.
        Vector2 step = dir == CellMoveDir.Top ? new Vector2(0, 1) : dir == CellMoveDir.Bottom ? new Vector2(0, -1)
            : dir == CellMoveDir.Left ? new Vector2(-1, 0) : new Vector2(1, 0);
        // With size 200 and the default 0.8 cells, Top from (340, 1260) ends at (340, 1420); y
        // grows upward.
        Vector2 end = start + step * (size * cells);
        // Three frames, one per phase; Moved and Ended share the end position.
        Touch(start, TouchPhase.Began);
        Touch(end, TouchPhase.Moved);
        Touch(end, TouchPhase.Ended);
        RunFrames();
        return true;
    }

    void Touch(Vector2 position, TouchPhase phase)
    {
        // The touch is seen only during this one frame, because the list is emptied right after
        // it.
        Input.touches.Add(new Touch { position = position, phase = phase });
        Engine.Frame(FrameTime);
        Input.touches.Clear();
    }

    /// <summary>Runs frames until no sequence or move is left.</summary>
    public void RunFrames()
    {
        // Stops once no tween is playing, or after 100000 frames (2000 s of game time) if tweens
        // never finish.
        for (int i = 0; i < 100000 && 0 < DG.Tweening.DOTween.TotalPlayingTweens(); i++)
        {
            Engine.Frame(FrameTime);
        }
        // Always runs one more frame, so Update runs at least once even when no tween was playing.
        Engine.Frame(FrameTime);
    }
}
