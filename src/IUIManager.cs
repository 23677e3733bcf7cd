/// <summary>
/// A panel that Game prepares once in Awake and then shows or hides on each state change.
/// </summary>
public interface IUIManager
{
    void Init();
    void Show();
    void Hide();
}
