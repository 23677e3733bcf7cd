/*
 * Central scene controller, reached through the static Instance set in Awake. Awake initialises
 * every panel before any Start runs. SetGameState switches screens by showing the target panel and
 * hiding the others, and does work for each state, such as readying ads, refreshing the level list
 * or recording a finished level. Panels call back through the Goto methods, PlayPass and WinEvent.
 * PassId and GameMode carry the current level between screens, and isChangePassPos carries a
 * one-time request to scroll the level list.
 */
using UnityEngine;

using UnityEngine.UI;



public class Game : MonoBehaviour
{
    public static Game Instance;

    [SerializeField] private MainUI mainUI;
    [SerializeField] private PlayUI playUI;
    [SerializeField] private SelPassUI selPassUI;
    [SerializeField] private ResultUI resultUI;
    [SerializeField] private HelpUI helpUI;
    [SerializeField] private BgHandleUI bgHandelUI;


    [SerializeField] private Button rewardBtn;
    [SerializeField] private Button selBgCellbtn;


    GameState curGameState;

    /// <summary>
    /// BeginGame sets this so the next visit to the level list scrolls to the saved level.
    /// SetGameState clears it after that one use.
    /// </summary>
    bool isChangePassPos;

    public int PassId { get; private set; }

    public GameMode GameMode { get; set; }

    public GameState GameState { get => curGameState; }
    public PlayUI PlayUI { get => playUI; }
    public MainUI MainUI { get => mainUI; }
    public SelPassUI SelPassUI { get => selPassUI; }
    public ResultUI ResultUI { get => resultUI; }
    public HelpUI HelpUI { get => helpUI; }
    public BgHandleUI BgHandleUI { get => bgHandelUI; }

    void Awake()
    {
        // Assigned in Awake so other components can reach Game.Instance from their own Start or
        // later.
        Instance = this;

        curGameState = GameState.GameState_mainUI;

        MainUI.Init();
        this.PlayUI.Init();
        this.SelPassUI.Init();
        this.ResultUI.Init();
        HelpUI.Init();

        BgHandleUI.Init();
    }
    void Start()
    {
        GotoMainUI();

        GameData.OpenAll();

    }


    public void RewardEvent()
    {
        AdsManager.Instance.PlayAds(AdsType.AdsType_csj_RewardVideo, 2);
    }

    public void GamesUrl()
    {
        Application.OpenURL("https://games.example/developer/apps");
    }

    /// <summary>
    /// Redraws the current level through PlayUI.GetAnswerList, with step numbers shown.
    /// </summary>
    public void FinishRewardShow()
    {
        playUI.GetAnswerList(PassId);
    }


    // Update is called once per frame
    void Update()
    {

    }

    void SetGameState(GameState state)
    {

        curGameState = state;
        switch (state)
        {
            case GameState.GameState_mainUI:
                AdsManager.Instance.Ready();
                this.MainUI.Show();
                this.SelPassUI.Hide();
                this.PlayUI.Hide();
                this.ResultUI.Hide();
                this.HelpUI.Hide();
                BgHandleUI.Hide();
                break;

            case GameState.GameState_selPassUI:
                AdsManager.Instance.Ready();
                this.MainUI.Hide();
                this.SelPassUI.Show();
                this.PlayUI.Hide();
                this.ResultUI.Hide();
                this.HelpUI.Hide();
                BgHandleUI.Hide();
                this.SelPassUI.UpdateScrollCells(this.isChangePassPos);
                isChangePassPos = false;
                break;

            case GameState.GameState_playUI:
                AdsManager.Instance.Ready();
                // Levels 1 to 5 hide both buttons; later levels show the background picker button.
                if (PassId <= 5)
                {
                    rewardBtn.gameObject.SetActive(false);
                    selBgCellbtn.gameObject.SetActive(false);
                }
                else
                {
                    selBgCellbtn.gameObject.SetActive(true);
                    rewardBtn.gameObject.SetActive(true);
                }
                // This runs after both branches, so rewardBtn ends up hidden on every level.
                rewardBtn.gameObject.SetActive(false);

                this.MainUI.Hide();
                this.SelPassUI.Hide();
                this.PlayUI.Show();
                this.ResultUI.Hide();
                this.HelpUI.Hide();
                this.BgHandleUI.Hide();
                break;
            case GameState.GameState_resultUI:
                // Records the next level as reached. CompletePoints ignores ids at or below the
                // saved one, and ids past the mode's level count. Example: finishing level 7 with
                // 7 saved stores 8.
                GameData.CompletePoints(this.GameMode, this.PassId + 1);
                this.MainUI.Hide();
                this.SelPassUI.Hide();
                this.ResultUI.Show();
                this.HelpUI.Hide();
                this.BgHandleUI.Hide();

                break;
        }
    }

    public void OpenSelbgIconUI()
    {
        bgHandelUI.Show();
    }

    public void GotoMainUI()
    {
        SetGameState(GameState.GameState_mainUI);
    }
    public void GotoSelPassUI()
    {
        SetGameState(GameState.GameState_selPassUI);
    }
    public void GotoPlayUI()
    {
        SetGameState(GameState.GameState_playUI);
    }

    public void GotoNextPlayUI()
    {
        int count = GlobaleData.GetTotalPassSize(this.GameMode);
        // Advances only while PassId is below the mode's level count, so nothing happens on level
        // 166.
        if (PassId < count)
        {
            this.PassId++;
            this.GotoPlayUI();
        }
    }
    public void GotoResultUI()
    {
        SetGameState(GameState.GameState_resultUI);
    }

    public void BeginGame()
    {
        // Only mode 001 is started from here.
        this.GameMode = GameMode.GameMode_001;
        this.isChangePassPos = true;
        this.GotoSelPassUI();
    }

    public void PlayPass(int passId)
    {
        this.PassId = passId;
        this.GotoPlayUI();
    }

    public void WinEvent()
    {
        this.GotoResultUI();
    }

    public void OpenHelpUI()
    {
        this.HelpUI.Show();

    }
    public void CloseHelpUI()
    {
        this.HelpUI.Hide();
    }


}
