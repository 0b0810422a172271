/*
 * Runs a horizontal car carousel. blocksArr holds the card RectTransforms inside container, and
 * the card at blocksArr[curIndex + 1] is the highlighted one, scaled to 1.15. Each arrow slides
 * container by one card spacing over 0.6 seconds, changes curIndex and swaps the highlight. It
 * then refreshes the arrows, the buy/upgrade buttons and the price through the ShopMenu component
 * on the same object. curIndex also serves as the car index into PlayerData.carSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSlider : MonoBehaviour {

    public Button leftButton;
    public Button rightButton;
    public GameObject container;
    public RectTransform[] blocksArr;
    private Vector3 startScale;
    public int curIndex = 0;
    /// <summary>
    /// True while the container tween runs; further arrow clicks are ignored until the tween's
    /// completion callback clears it.
    /// </summary>
    bool _isMoving = false;



    // Use this for initialization
    void Start()
    {
        // The first card's scale is kept as the normal size, restored whenever a card loses the
        // highlight.
        startScale = blocksArr[0].localScale;
        PlayerData.currentCar = 0;        
        Time.timeScale = 1;
        // curIndex starts at 0, so the left arrow starts hidden and card 1 starts enlarged.
        leftButton.gameObject.SetActive(false);
        leftButton.onClick.AddListener(() => MoveLeft());
        rightButton.onClick.AddListener(() => MoveRight());
        blocksArr[1].transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void UpdateButtons()
    {
        // Only an unlocked car becomes the current car; a locked one shows the buy button instead
        // of the upgrade button.
        if(PlayerData.instance.carSettings[curIndex].unlock)
             PlayerData.currentCar = curIndex;
                
        GetComponent<ShopMenu>().buyButton.gameObject.SetActive(!PlayerData.instance.carSettings[curIndex].unlock);
        GetComponent<ShopMenu>().upgradeButton.gameObject.SetActive(PlayerData.instance.carSettings[curIndex].unlock);
        
    }
    public void MoveLeft()
    {
        if(!_isMoving)
        {
            _isMoving = true;
            // The step is the x distance between the first two cards, so the cards must be evenly
            // spaced.
            LeanTween.moveX(container.GetComponent<RectTransform>(), container.GetComponent<RectTransform>().anchoredPosition.x + Mathf.Abs(blocksArr[0].transform.localPosition.x - blocksArr[1].transform.localPosition.x), 0.6f).setOnComplete(() => { _isMoving = false; });
            curIndex--;
            // For example, when curIndex goes from 2 to 1, card 3 shrinks back and card 2 grows.
            LeanTween.scale(blocksArr[curIndex + 2], startScale, 0.6f);
            LeanTween.scale(blocksArr[curIndex + 1], new Vector3(1.15f, 1.15f, 1.15f), 0.6f);
            ButtonController();
            UpdateButtons();
            GetComponent<ShopMenu>().UpdatePrice(curIndex);
        }
    }    

    
    public void MoveRight()
    {
        
        if(!_isMoving)
        {
            _isMoving = true;
            LeanTween.moveX(container.GetComponent<RectTransform>(), container.GetComponent<RectTransform>().anchoredPosition.x - Mathf.Abs(blocksArr[0].transform.localPosition.x - blocksArr[1].transform.localPosition.x), 0.6f).setOnComplete(() => { _isMoving = false; });
            curIndex++;
            Debug.Log(curIndex + 1);
            // For example, when curIndex goes from 0 to 1, card 2 grows and card 1 shrinks.
            LeanTween.scale(blocksArr[curIndex + 1], new Vector3(1.15f, 1.15f, 1.15f), 0.6f);
            LeanTween.scale(blocksArr[curIndex], startScale, 0.6f);
            ButtonController();
            UpdateButtons();
            GetComponent<ShopMenu>().UpdatePrice(curIndex);
        }
    }

    /// <summary>
    /// Hides the arrow at the reached end and shows the other one.
    /// </summary>
    void ButtonController()
    {        
        // The right arrow hides at blocksArr.Length - 3; for example, six cards allow curIndex 0
        // to 3.
        if (curIndex == 0)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        }
        else if (curIndex == blocksArr.Length-3)
        {
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(true);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);

        }
    }
}
