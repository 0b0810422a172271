/*
 * Drives the front-end menu scene. SwitchMenu shows one panel at a time: it hides panels through
 * CloseAllMenus, stores the chosen Menus value and refreshes every gold label from PlayerData.
 * Start wires the main-menu and monster-show buttons to SwitchMenu, while level and steering
 * buttons call OnLvlButton, SetSteering and OpenLevels. Other scripts reach this component through
 * the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    public enum Menus
    {
        StartMenu,
        MainMenu,
        MonsterShowMenu,
        MonsterJamMenu,
        ShopMenu,
        UpgradeMenu,
        CompetitionsMenu,
        SetSteering
    }
    /// <summary>
    /// Assigned in Awake; if several MenuManagers exist, the last one to wake is the one kept.
    /// </summary>
    public static MenuManager instance;

    public Button[] lvl_buttons;
    public Sprite[] carImages;
    public GameObject loadingScreen;
    /// <summary>
    /// When set, OpenLevels unlocks 40 buttons regardless of PlayerData.highestLevel.
    /// </summary>
    public bool openAllLevels;

    public GameObject[] cars;

    public Menus currentMenu;

    [Header("Menus")]
    public GameObject startMenu;
    public GameObject mainMenu;
    public GameObject monsterShowMenu;
    public GameObject monsterJamMenu;
    public GameObject shopMenu;
    public GameObject upgradeMenu;
    public GameObject competitionsMenu;
    public GameObject setSteeringMenu;

    [Header("Buttons")]
    public Button playButton;

    [Header("Main Menu Buttons")]
    public Button shopButton;
    public Button shopButton2;
    public Button upgradeButton;
    public Button monsterShowButton;

    [Header("Monster Show Buttons")]
    public Button jamButton;
    public Button jamButton2;
    public Button competitionsButton;
    public Button competitionsButton2;

    public Text[] goldText;
    public Text gold;

    /// <summary>
    /// Writes the same PlayerData.Gold value into each label of goldText; the separate gold label
    /// is set in Start instead.
    /// </summary>
    public void GoldUpdate()
    {
        foreach(Text t in goldText)
        {
            t.text = PlayerData.Gold.ToString();
        }
    }

    private void Awake()
    {
        instance = this;
    }
    void Start () {
        gold.text = PlayerData.Gold.ToString();
        PlayerData.instance.LoadData();
      
        // The shop, jam and competitions buttons each come in two copies that open the same panel.
        playButton.onClick.AddListener(() => SwitchMenu(Menus.MainMenu));
        upgradeButton.onClick.AddListener(() => SwitchMenu(Menus.UpgradeMenu));
        monsterShowButton.onClick.AddListener(() => SwitchMenu(Menus.MonsterShowMenu));
        shopButton.onClick.AddListener(() => SwitchMenu(Menus.ShopMenu));
        shopButton2.onClick.AddListener(() => SwitchMenu(Menus.ShopMenu));

        jamButton.onClick.AddListener(() => SwitchMenu(Menus.MonsterJamMenu));
        jamButton2.onClick.AddListener(() => SwitchMenu(Menus.MonsterJamMenu));

        competitionsButton.onClick.AddListener(() => SwitchMenu(Menus.CompetitionsMenu));
        competitionsButton2.onClick.AddListener(() => SwitchMenu(Menus.CompetitionsMenu));
    }
	

    public void SwitchMenu(Menus menu)
    {
        // Panels are hidden before the new one is enabled, so the target ends up active even if it
        // was among those just hidden.
        CloseAllMenus();

        currentMenu = menu;

        // This goes through the static instance, which is this same object when only one
        // MenuManager exists.
        instance.GoldUpdate();
        switch (currentMenu)
        {
            case Menus.StartMenu:
                startMenu.SetActive(true);
                break;
            case Menus.MainMenu:
                mainMenu.SetActive(true);
                break;
            case Menus.MonsterShowMenu:
                monsterShowMenu.SetActive(true);
                break;
            case Menus.MonsterJamMenu:
                monsterJamMenu.SetActive(true);
                break;
            case Menus.ShopMenu:
                shopMenu.SetActive(true);
                break;
            case Menus.UpgradeMenu:
                upgradeMenu.SetActive(true);
                break;
            case Menus.CompetitionsMenu:
                competitionsMenu.SetActive(true);
                break;
            case Menus.SetSteering:
                setSteeringMenu.SetActive(true);
                break;

            default:
                break;
        }
        

    }

    /// <summary>
    /// Only these five panels are switched off; startMenu, monsterShowMenu and setSteeringMenu keep
    /// their current active state.
    /// </summary>
    void CloseAllMenus()
    {
        
        mainMenu.SetActive(false);
        monsterJamMenu.SetActive(false);
        shopMenu.SetActive(false);
        upgradeMenu.SetActive(false);
        competitionsMenu.SetActive(false);
    }

    public void OnLvlButton(int lvl)
    {
        // The chosen level is stored and saved before the "game" scene is requested and the
        // loading screen is shown.
        PlayerData.missionLevel = lvl;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene("game");
        loadingScreen.SetActive(true);
    }

    public void SetSteering(int type)
    {
        PlayerData.instance.SetSteeringType(type);
       
    }

    public void OpenLevels()
    {
        // Unlocks the first N level buttons. For example, highestLevel 3 opens indices 0, 1 and 2.
        // lvl_buttons must hold at least N entries, or the indexing throws.
        int levelsToOpen = 0;

        if (openAllLevels)
            levelsToOpen = 40;
        else
            levelsToOpen = PlayerData.highestLevel;

        for (int i = 0; i < levelsToOpen; i++)
        {
            lvl_buttons[i].interactable = true;
            // Child 1 of each button holds the lock image, which is hidden, while its first Text
            // child is shown.
            lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
            lvl_buttons[i].GetComponentInChildren<Text>().enabled = true;
        }
    }
}
