/*
 * Help panel that only toggles its own GameObject: Game opens it, and its close button hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;


public class HelpUI : MonoBehaviour, IUIManager
{
    public void Init()
    {
        return;
    }

    public void Show()
    {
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
        return;
    }

}
