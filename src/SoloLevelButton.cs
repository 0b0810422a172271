/*
 * Shows one solo level's 1-based number and hides its lock image when PlayerPrefs "soloLevel_<id>"
 * is 1 or SoloLevels.allAvaliable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoloLevelButton : MonoBehaviour
{
    public Image imageLock;
    public Text idLabel;
    public int id;
    public void Awake()
    {
        idLabel = transform.GetChild(0).GetComponent<Text>();
    }
    public void UpdateLabels()
    {
        idLabel.text = ( id + 1 ).ToString();
        imageLock = transform.GetChild(1).GetComponent<Image>();
        imageLock.enabled = PlayerPrefs.GetInt("soloLevel_" + id, 0) != 1 && !FindObjectOfType<SoloLevels>().allAvaliable;
    }
}
