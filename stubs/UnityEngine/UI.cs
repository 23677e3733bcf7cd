// Stand-in for Unity's UI package: the members of its text, image, button and scroll view that
// the game calls. Nothing is drawn; the host program reads these values to print the screen.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    public class ScrollRect : Component
    {
        public RectTransform content { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
}
