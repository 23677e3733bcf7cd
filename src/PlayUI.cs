/*
 * In-game screen. Show reads the current level and mode from Game, writes the level counter and
 * redraws the board through BgGrid. It then reapplies the saved background and sound state.
 * ResetPlay draws the board and forces step numbers on for the first four levels, while
 * GetAnswerList redraws any level with steps on. Buttons call back into Game to leave, restart or
 * open help.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayUI : MonoBehaviour, IUIManager
{

    [SerializeField] BgGrid bgGrid;
    [SerializeField] Text passIdText;
    [SerializeField] Text xiaoteishiText;
    [SerializeField] Button soundbtn;


    public void Init()
    {
        this.bgGrid.Init();
        return;
    }


    public void Show()
    {
        transform.gameObject.SetActive(true);
        int curId = Game.Instance.PassId;
        int count = GlobaleData.GetTotalPassSize(Game.Instance.GameMode);
        // Example: level 12 in a 166-level mode reads 12/166.
        this.passIdText.text = string.Format("{0}/{1}", curId, count);
        ResetPlay(curId,false);
        // The text object is shown for levels 1 to 20 only.
        if (curId <= 20)
        {
            xiaoteishiText.gameObject.SetActive(true);
        }
        else
        {
            xiaoteishiText.gameObject.SetActive(false);
        }

        UpdateBgIcon();
        UpdateSoundState();
        return;
    }

    public void SoundEvent()
    {
        // Flips the stored value: 0 becomes 1, and any other value becomes 0.
        int state = GameData.GetSoundState();
        if (state == 0)
        {
            GameData.SetSoundState(1);
        }
        else
        {
            GameData.SetSoundState(0);
        }
        UpdateSoundState();
    }

    void UpdateSoundState()
    {
        int state = GameData.GetSoundState();

        if (state == 1)
        {
            soundbtn.image.sprite = Resources.Load<Sprite>("newui/sound1");
            // Setting IsPlaySound to true already starts the music, and PlayMusic skips restarting
            // it while it plays.
            MusicManager.Instance.IsPlaySound = true;
            MusicManager.Instance.PlayMusic(SoundType.SoundType_bgm);
        }
        else
        {
            soundbtn.image.sprite = Resources.Load<Sprite>("newui/sound");
            MusicManager.Instance.IsPlaySound = false;
        }
    }



    public void Hide()
    {
        transform.gameObject.SetActive(false);
        return;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BackClick()
    {
        Game.Instance.GotoSelPassUI();
    }

    public void ResetClick()
    {
        // Entering the play state again redraws the level from its start.
        Game.Instance.GotoPlayUI();
    }

    public void HelpClick()
    {
        Game.Instance.OpenHelpUI();
    }

    public void ResetPlayArr()
    {
        int curId = Game.Instance.PassId;
        ResetPlay(curId,false);
    }
    void ResetPlay(int passId, bool isShowStep)
    {
        // Levels 1 to 4 always show step numbers.
        if(passId <= 4)
        {
            isShowStep = true;
        }
        bgGrid.UpdateMapInfo(passId, isShowStep);
    }

    /// <summary>
    /// Redraws the level passed in with step numbers shown.
    /// </summary>
    public void GetAnswerList(int passid)
    {
        ResetPlay(passid, true);
    }



    public void UpdateBgIcon()
    {

        int iconId = GameData.GetCurIconId();
        this.GetComponent<Image>().sprite = GlobaleData.GetBgIcon(iconId);

        Debug.Log("UpdateBgIcon:" + iconId);
    }

}
