/*
 * Runs the solo level menu. Start gives each assigned button its index, click handler and lock
 * state. A click on an unlocked level saves the data and loads the "game" scene in SOLO mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SoloLevels : MonoBehaviour
{
    public bool allAvaliable = false;

    // you have to place thru inspector
    public Button[] levelButtons;

    // ссылки
    public Text gold;
    public Button backButton;
    public PopupPanel popup;

    // txt которая в панели выскакивает при нажатии на незакрытый уровень
    private Text popupText;

    // надпись о лучшем времени
    public Text bestTimeLabel;

    public float disabledAlpha = .5f;

    /// <summary>
    /// Refreshes the gold label each time the panel is enabled.
    /// </summary>
    void OnEnable()
    {
        gold.text = PlayerData.Gold.ToString();
    }

    void Start()
    {
        backButton.onClick.AddListener(() => ToMainScene());
        for(int i=0; i < levelButtons.Length; i++)
        {
            if(levelButtons[i]!= null)
            {
                // A per-iteration copy, so each listener keeps its own index instead of the loop's
                // final value.
                int index = i;
                levelButtons[i].onClick.RemoveAllListeners();
                levelButtons[i].onClick.AddListener(() => OnLevelButtonClick(index));
                // The id must be set before UpdateLabels, which uses it for both the label and the
                // PlayerPrefs key.
                levelButtons[i].GetComponent<SoloLevelButton>().id = index;
                levelButtons[i].GetComponent<SoloLevelButton>().UpdateLabels();
            }
        }
    }

    void ToMainScene()
    {
        MenuManager.instance.SwitchMenu(MenuManager.Menus.MainMenu);
    }

    public void OnLevelButtonClick(int levelIndex)
    {
        // 1 == true = open levels and stuff like that, 0 == false = it is disabled
        if (PlayerPrefs.GetInt("soloLevel_" + levelIndex, 0) == 1 || allAvaliable)
        {
            // Clicks on locked levels fall through and do nothing.
            MenuManager.instance.loadingScreen.SetActive(true);
            PlayerData.instance.SaveData();
            SceneManager.LoadScene("game");
            PlayerData.instance.soloCurrentLevel = levelIndex;
            PlayerData.instance.currentMode = GameModes.SOLO;
        }
    }
}
