/*
 * One tile in the background picker. InitInfo caches the tile's own Image and its wenhao, text and
 * sel child components. UpdateCellState redraws them from isUnLock and isSel, which the owning
 * picker sets first. Taps are passed to the picker, which decides whether to select the tile or
 * unlock it.
 */
using UnityEngine;
using UnityEngine.UI;


public class BgSelcell : MonoBehaviour
{
    Image iconImg;
    Image wenhao;
    Text destext;
    Image selImg;

    public bool isSel = false;
    public bool isUnLock = false;
    public int iconId = 0;

    public void InitInfo()
    {
        // InitInfo must run before UpdateCellState, which uses these cached components. The
        // children must be named wenhao, text and sel.
        iconImg = transform.GetComponent<Image>();

        wenhao = transform.Find("wenhao").GetComponent<Image>();
        destext = transform.Find("text").GetComponent<Text>();
        selImg = transform.Find("sel").GetComponent<Image>();
    }

    public void SetIsUnLock(bool b)
    {
        isUnLock = b;
    }

    public void UpdateCellState()
    {
        if (isUnLock == false)
        {
            // Passing -1 asks GlobaleData for the shared placeholder sprite instead of this cell's
            // own picture.
            Sprite sp = GlobaleData.GetBgIcon(-1);
            iconImg.sprite = sp;

            wenhao.gameObject.SetActive(true);
            destext.gameObject.SetActive(true);
            selImg.gameObject.SetActive(false);
        }
        else
        {
            Sprite sp = GlobaleData.GetBgIcon(this.iconId);
            iconImg.sprite = sp;

            wenhao.gameObject.SetActive(false);
            destext.gameObject.SetActive(false);
            selImg.gameObject.SetActive(false);
            // The selection marker appears only on unlocked cells; a locked cell keeps it hidden
            // even when isSel is true.
            if (isSel == true)
            {
                selImg.gameObject.SetActive(true);

            }
        }
    }

    public void CellTouchEvent()
    {
        Game.Instance.BgHandleUI.SelBgCellEvent(this);

    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
