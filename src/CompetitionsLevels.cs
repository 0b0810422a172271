/*
 * Drives the competition level-select screen. Start wires the back button and each level button
 * with its index, number label and lock state. A click on an unlocked level saves player data and
 * loads the game scene in competitions mode at that level. A level counts as unlocked when the
 * PlayerPrefs key "competitionLevel_" plus its index holds 1, or when allAvaliable is set.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class CompetitionsLevelsSettings
{
    public int Id;
    public bool Unlock;
}

public class CompetitionsLevels: MonoBehaviour
{
    public bool allAvaliable = false;

    public Button[] levelButtons;
    public Text gold;
    public Button backButton;

    public PopupPanel popup;
    Text popupText;

    public float disabledAlpha = 0.5f;

    void OnEnable()
    {
            // Refreshes the gold display each time the screen is shown.
            gold.text = PlayerData.Gold.ToString();
            MenuManager.instance.GoldUpdate();
    }

    void Start()
    {
        backButton.onClick.AddListener(() => ToMainScene());
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // This variable must be declared within the scope of the loop so we can do this
            if (levelButtons[i] != null)
            {
                int j = i;
                // Clearing the existing listeners first keeps one click from firing twice when a
                // listener was also added elsewhere, for example in the inspector.
                levelButtons[i].onClick.RemoveAllListeners();
                levelButtons[i].onClick.AddListener(() => OnLevelButtonClick(j));

                levelButtons[i].GetComponent<CompetitionsLevelButton>().id = j;
                // Ids are 0-based while labels are 1-based, so button 0 shows "1".
                levelButtons[i].GetComponent<CompetitionsLevelButton>().idLabel.text = (j+1).ToString();
                levelButtons[i].GetComponent<CompetitionsLevelButton>().UpdateLabels();
            }
        }
    }

    void ToMainScene()
    {
        MenuManager.instance.SwitchMenu(MenuManager.Menus.MainMenu);
    }

    public void OnLevelButtonClick(int levelIndex)
    {
            if (PlayerPrefs.GetInt("competitionLevel_" + levelIndex, 0) == 1 ||  (allAvaliable))
            {
                    MenuManager.instance.loadingScreen.SetActive(true);
                    PlayerData.instance.SaveData();
                    // LoadScene completes on the next frame, so the level and mode set below are
                    // already in place when the game scene starts.
                    SceneManager.LoadScene("game");

                    PlayerData.instance.competitionCurrentLevel = levelIndex;
                    PlayerData.instance.currentMode = GameModes.COMPETITIONS;
            }
        }

    public void SetInteractable()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            if (levelButtons[i] != null)
            {
                // A locked level gets a non-interactable button with its lock image shown.
                levelButtons[i].interactable = (PlayerPrefs.GetInt("competitionLevel_" + i,0) == 1 || (allAvaliable));

                bool isEnabled = ((PlayerPrefs.GetInt("competitionLevel_" + i, 0) == 1 || (allAvaliable)));
                levelButtons[i].GetComponent<CompetitionsLevelButton>().imageLock.gameObject.SetActive(!isEnabled);
            }
        }
    }
}
