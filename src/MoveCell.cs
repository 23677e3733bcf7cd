/*
 * Grid tile that holds its row, column and step number. Setting Step rewrites the label and
 * recolours the tile: a positive step is shown, while zero or a negative step is hidden.
 */
using UnityEngine;
using UnityEngine.UI;


public class MoveCell : MonoBehaviour
{
    public int Row { get; set; }
    public int Col { get; set; }

    private int _step;
    public int Step
    {
        get => _step;
        set
        {

            _step = value;
            UpdateStep(_step);
        }
    }


    Text stepText;





    public void SetContentSize(float w, float h)
    {
        Vector2 size = new Vector2(w, h);
        gameObject.GetComponent<RectTransform>().sizeDelta = size;
    }



    void UpdateStep(int step)
    {
        // The Text child is found on first use because Step may be set before any other setup.
        if (stepText == null)
        {
            stepText = transform.Find("Text").GetComponent<Text>();
        }
        stepText.text = step.ToString();
        // Example: step 3 shows "3" on the step colour; step 0 hides the label and uses the empty
        // colour.
        if (0 < step)
        {
            stepText.gameObject.SetActive(true);
            gameObject.GetComponent<Image>().color = GlobaleData.GetColorByType(ColorType.Type_moveCell1);
        }
        else
        {
            stepText.gameObject.SetActive(false);
            gameObject.GetComponent<Image>().color = GlobaleData.GetColorByType(ColorType.Type_moveCell2);
        }

    }



}
