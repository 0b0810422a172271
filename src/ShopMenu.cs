/*
 * Runs the car shop screen, keyed by ShopSlider's curIndex. Buy compares gold with the selected
 * car's price in PlayerData.carSettings. If there is enough, it unlocks the car, charges for it
 * and makes it the current car. UpdateBlocks fills each ShopObject card with base stats raised by
 * upgrade levels. It also shows either the buy or the upgrade button for the selected car.
 * UpdatePrice shows the price of the car passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : MonoBehaviour
{
    public ShopObject[] cars;

    public Button buyButton;
    public Button upgradeButton;

    private ShopSlider shopSlider;

    public Text priceText;
    public Text goldText;

    public void OnEnable()
    {
        goldText.text = PlayerData.Gold.ToString();
    }

    void Awake()
    {
    }

    // Use this for initialization
    public void Start()
    {
        // Upgrade moves to the upgrade menu, which reads PlayerData.currentCar.
        buyButton.onClick.AddListener(() => Buy());
        upgradeButton.onClick.AddListener(() => MenuManager.instance.SwitchMenu(MenuManager.Menus.UpgradeMenu));
        shopSlider = GetComponent<ShopSlider>();
        UpdateBlocks();
        UpdatePrice(0);
    }

    private void Buy()
    {
        // With too little gold nothing is bought and no message appears, but the blocks and gold
        // display still refresh.
        if (PlayerData.Gold >= PlayerData.instance.carSettings[shopSlider.curIndex].priсe)
        {
            PlayerData.instance.carSettings[shopSlider.curIndex].unlock = true;
            // The charge goes through the Gold property so GoldChanged subscribers are told.
            PlayerData.Gold -= PlayerData.instance.carSettings[shopSlider.curIndex].priсe;
            goldText.text = PlayerData.Gold.ToString();
            PlayerData.currentCar = shopSlider.curIndex;
            MenuManager.instance.GoldUpdate();
        }
        UpdateBlocks();
        MenuManager.instance.GoldUpdate();
    }


    public void UpdatePrice(int idCar)
    {
        priceText.text = PlayerData.instance.carSettings[idCar].priсe.ToString();
    }

    private void Upgrade()
    {
    }

    public void UpdateBlocks()
    {

        foreach (ShopObject shop in cars)
        {

            // The child at sibling index 0 is skipped, and the card at index n shows car n-1. So
            // the cards must come after one other child under the same parent.
            if (shop.transform.GetSiblingIndex() != 0)
            {
                int indCar = shop.transform.GetSiblingIndex() - 1;
                Debug.Log(indCar);
                Debug.Log(PlayerData.instance.carSettings[indCar].durability);

                // Each upgrade level adds 5% of the base stat. Durability 100 with level 2 shows
                // 100 + 2 * 100 * 0.05 = 110.
                shop.durability.text = (PlayerData.instance.carSettings[indCar].durability + PlayerData.instance.carSettings[indCar].carUpgrade[0].up * PlayerData.instance.carSettings[indCar].durability * 0.05f).ToString();
                shop.power.text = (PlayerData.instance.carSettings[indCar].power + PlayerData.instance.carSettings[indCar].carUpgrade[1].up * PlayerData.instance.carSettings[indCar].power * 0.05f).ToString();
                shop.control.text = (PlayerData.instance.carSettings[indCar].control + PlayerData.instance.carSettings[indCar].carUpgrade[2].up * PlayerData.instance.carSettings[indCar].control * 0.05f).ToString();
                shop.carImage.overrideSprite = MenuManager.instance.carImages[indCar];
                // Button visibility depends only on the selected car, so every pass of the loop
                // sets the same state.
                buyButton.gameObject.SetActive(!PlayerData.instance.carSettings[GetComponent<ShopSlider>().curIndex].unlock);
                upgradeButton.gameObject.SetActive(PlayerData.instance.carSettings[GetComponent<ShopSlider>().curIndex].unlock);
            }


        }
    }
}
