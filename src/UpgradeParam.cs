/*
 * One upgrade row finds its UpgradeMenu among its parents and shows the stat name, level and cost.
 * On click it asks the menu to apply the upgrade at the row's current cost, then refreshes the
 * shop's stat cards.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeParam : MonoBehaviour
{
    [HideInInspector]
    public int paramId;

    public string paramName;

    public Text paramNameText;
    public Text paramProgressText;
    public Slider paramProgressSlider;

    public Button upgradeButton;
    private GameObject upgradeButtonGO;
    public Text costText;

    public int cost;

    private UpgradeMenu upgradeMenu;

    public void Awake()
    {
        upgradeMenu = GetComponentInParent<UpgradeMenu>();
        paramNameText.text = paramName;
        upgradeButtonGO = upgradeButton.gameObject;
        upgradeButton.onClick.AddListener(() => OnUgradeButtonClick());
    }

    public void SetParamValue(int cur, int max)
    {
        paramProgressText.text = cur.ToString() + "/" + max.ToString();

        paramProgressSlider.value = cur;
    }

    public void SetCurCost(int cost)
    {
        this.cost = cost;
        costText.text = cost.ToString();
    }

    public void CheckButton(bool isActivate = true)
    {
        // The cached button object is fetched here if Awake has not set it yet.
        if (upgradeButtonGO == null)
        {
            upgradeButtonGO = upgradeButton.gameObject;
        }

        upgradeButtonGO.SetActive(isActivate);

        // The button stays visible but cannot be clicked while gold is below cost. So SetCurCost
        // must run first, as UpgradeMenu does.
        upgradeButton.interactable = PlayerData.Gold >= cost;
        MenuManager.instance.GoldUpdate();
    }

    public void OnUgradeButtonClick()
    {
        // The cost passed on is the one last set by SetCurCost.
        upgradeMenu.UpgradeParam(paramId, cost);
        MenuManager.instance.shopMenu.GetComponent<ShopMenu>().UpdateBlocks();
    }
}
