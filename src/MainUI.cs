using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Title panel. Begin starts mode 001 and opens level select with a scroll jump to the saved level.
/// </summary>
public class MainUI : MonoBehaviour, IUIManager
{
    public void Init()
    {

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

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Begin()
    {
        Game.Instance.BeginGame();
    }
}
