/*
 * Shows the upgrade screen for the current car. Each UpgradeParam row gets its index on Awake. On
 * enable, each row shows its cost and level and whether its button is offered, using the car's
 * carUpgrade levels. UpgradeParam, called from a row's button, raises one level, deducts the cost,
 * saves and refreshes every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenu : MonoBehaviour
{
    public UpgradeParam[] upgradeParams;

    public int selectedCar;

    public Image carImage;
    public Text goldText;
    public int startUpgradeCost = 50;
    public int stepUpgradeCost = 10;
    public int maxUpgradeLevel = 10;

    void Awake()
    {
        for (int i = 0; i < upgradeParams.Length; i++)
        {
            // Row i maps to carUpgrade[i], so row order must match the upgrade order.
            upgradeParams[i].paramId = i;
        }
    }

    void OnEnable()
    {
        selectedCar = PlayerData.currentCar;
        carImage.overrideSprite = MenuManager.instance.carImages[selectedCar];

        goldText.text = PlayerData.Gold.ToString();
        CheckParamsButtons();
        MenuManager.instance.GoldUpdate();
    }

    private void CheckParamsButtons()
    {
        for (int i = 0; i < upgradeParams.Length; i++)
        {
            // Cost rises linearly with level. With the defaults, level 3 costs 50 + 10 * 3 = 80.
            upgradeParams[i].SetCurCost(startUpgradeCost + stepUpgradeCost * PlayerData.instance.carSettings[selectedCar].carUpgrade[i].up);
            // The button is hidden once the stat reaches maxUpgradeLevel.
            upgradeParams[i].CheckButton(PlayerData.instance.carSettings[selectedCar].carUpgrade[i].up < maxUpgradeLevel);
            upgradeParams[i].SetParamValue(PlayerData.instance.carSettings[selectedCar].carUpgrade[i].up, maxUpgradeLevel);
        }
    }

    public void UpgradeParam(int id, int cost)
    {
        PlayerData.instance.carSettings[selectedCar].carUpgrade[id].up++;
        PlayerData.Gold -= cost;
        goldText.text = PlayerData.Gold.ToString();
        PlayerData.instance.SaveData();
        CheckParamsButtons();
        MenuManager.instance.GoldUpdate();
    }
}
