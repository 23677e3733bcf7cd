/*
 * One button in the level list. Setting PassId writes its label, setting IsOpen enables or
 * disables the button and colours the text, and a tap asks Game to play that level.
 */
using UnityEngine;
using UnityEngine.UI;


public class PassCell : MonoBehaviour
{

    [SerializeField] Button btn;
    [SerializeField] Text text;

    public Game gameControl;

    bool isOpen;

    int passId;

    public bool IsOpen
    {
        get => isOpen;
        set
        {
            isOpen = value;
            // Disabling the button keeps a locked level from being pressed.
            btn.interactable = isOpen;

            if (isOpen)
            {
                text.color = GlobaleData.GetUIColor(UIColor.wenziweixuanzhongbai);
            }
            else
            {
                text.color = Color.gray;
            }

        }
    }

    public int PassId { get => passId; 
        set
        {
            passId = value;
            text.text = passId.ToString();
        } 
    }

    public void cellTouchEvent()
    {
        Game.Instance.PlayPass(this.passId);

    }

}
