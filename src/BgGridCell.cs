/*
 * One background square of the puzzle grid. Row and Col place it, IsUse shows or hides the whole
 * object and marks it taken in the grid's pool, and Sign toggles a child marker for goal squares.
 * The marker is looked up on first need and cached. SetContentSize sizes the marker to 90 percent
 * of the square, and Reset restores the cell colour and clears Sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgGridCell : MonoBehaviour
{

    bool _isSign;
    public int Row { get; set; }
    public int Col { get; set; }

    public void SetContentSize(float w, float h)
    {

        Vector2 size = new Vector2(w, h);
        gameObject.GetComponent<RectTransform>().sizeDelta = size;
        InitSignIcon();
        signIcon.GetComponent<RectTransform>().sizeDelta = size * 0.9f;
    }

    GameObject signIcon;
    void InitSignIcon()
    {
        if (signIcon == null)
        {
            // transform.Find without a path searches direct children only, so the marker must be
            // an immediate child named target.
            signIcon = transform.Find("target").gameObject;
        }
    }

    void UpdateSign()
    {
        InitSignIcon();
        signIcon.gameObject.SetActive(Sign);
    }

    bool _isUse;
    public bool IsUse
    {
        set
        {
            _isUse = value;
            gameObject.SetActive(_isUse);
           
        }
        get
        {
            return _isUse;
        }
    }
    public void Reset()
    {
        GetComponent<Image>().color = GlobaleData.GetColorByType(ColorType.Type_cell);
        Sign = false;
    }

    public bool IsFinish()
    {
        return false;
    }
    public bool Sign
    {
        set
        {
            _isSign = value;
            UpdateSign();
        }
        get
        {
            return _isSign;
        }
    }
}
