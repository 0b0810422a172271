/*
 * Hides a level button's lock image when that level's "competitionLevel_" key holds 1 or when the
 * level screen marks all levels available.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompetitionsLevelButton : MonoBehaviour
{
    public Image imageLock;
    public Text titleText;
    public Text winAmount;
    public int id;
    public Text idLabel;

    public Text comingSoonText;

    private void Awake()
    {
        idLabel = transform.GetChild(0).GetComponent<Text>();
    }

    public void UpdateLabels()
    {
        idLabel = transform.GetChild(0).GetComponent<Text>();

        imageLock.enabled = !((PlayerPrefs.GetInt("competitionLevel_" + id, 0) == 1 || FindObjectOfType<CompetitionsLevels>().allAvaliable));
    }
}
