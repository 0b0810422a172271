/*
 * Keeps player progress in a singleton: gold, car and level settings, steering choice and mode.
 * The first instance survives scene loads and loads the data, and any later duplicate destroys
 * itself. The PlayerPrefs key GoldCurrent decides where the data comes from. Without it, defaults
 * are written. With it, state is read from a BinaryFormatter file under persistentDataPath.
 * SaveData writes gold to PlayerPrefs and then the whole GameData file. It runs on quit, on
 * steering change and from the upgrade menu.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;
    public MenuCar[] cars;
    public static int currentCar;
    public static int missionLevel;
    public int soloCurrentLevel;
    public int competitionCurrentLevel;
    public static int highestLevel;
    public static int menuSteeringChoose;
    public int steeringType;

    public LvLSetings[] lvlSetings;
    [SerializeField]
    public SoloLevelsSettings[] soloLevelsSettings;
    [SerializeField]
    public CompetitionsLevelsSettings[] competitionsLevelsSettings;
    /// <summary>
    /// This event is raised on every assignment to Gold, even when the value is the same.
    /// </summary>
    public static Action GoldChanged;

    public CarSettings[] carSettings;

    public int[] upStatsValue;
    private string savePath = "/playerDatav0_2.dat";

    [SerializeField]
    public GameModes currentMode;

    #region Properties
    static int gold;
    /// <summary>
    /// Only setting Gold through this property fires GoldChanged. Loading writes the gold field
    /// directly and so raises no event.
    /// </summary>
    public static int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
            if (GoldChanged != null)
            {
                GoldChanged();
            }
            Debug.Log("GOLD: " + value);
        }
    }
    #endregion

    public void SetSteeringType(int type)
    {
        steeringType = type;
        instance.SaveData();
    }

    void Awake()
    {
        // Initialize runs on every instance, duplicates included, before the singleton check.
        Initialize();

        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
            LoadData();
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void LoadData()
    {
        Debug.Log("Load data");

        // GoldCurrent works as the first-run flag. ClearData deletes it, so the next LoadData
        // starts from defaults again.
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
        }
        else
        {
            LoadBinaryFile();
        }
    }

    void LoadDefault()
    {
        Debug.Log("loadDefault");

        // The defaults are 500 gold, level 1, the first car and steering choice 1. They are saved
        // at once so the key exists on the next launch.
        gold = 500;
        PlayerPrefs.SetInt("GoldCurrent", gold);

        menuSteeringChoose = 1;
        highestLevel = 1;

        currentCar = 0;

        Initialize();
        SaveData();
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("GoldCurrent", gold);

        PlayerPrefs.Save();

        SaveToBinaryFile();
    }


    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("crossPromoShown", 0);
        SaveData();
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // This deletes every PlayerPrefs key, GoldCurrent included, but leaves the save file on
        // disk.
        PlayerPrefs.DeleteAll();
        Initialize();
    }

    private void SaveToBinaryFile()
    {
        // File.Create truncates any existing file, so each save replaces the previous one whole.
        using (FileStream fs = File.Create(Application.persistentDataPath + savePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            Debug.Log("<b>File saved at: </b>" + Application.persistentDataPath + savePath);
            GameData gd = new GameData();

            gd.soloLevelsSettings = soloLevelsSettings;
            gd.competitionsLevelsSettings = competitionsLevelsSettings;

            gd.missionLevel = missionLevel;
            gd.highestLevel = highestLevel;

            gd.steeringType = steeringType;
            gd.menuSteeringChoose = menuSteeringChoose;
            gd.curentCar = currentCar;

            gd.gold = gold;
            gd.carSettings = carSettings;

            bf.Serialize(fs, gd);
        }
    }

    private void LoadBinaryFile()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            using (FileStream fs = File.Open(Application.persistentDataPath + savePath, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();

                GameData gd = (GameData)bf.Deserialize(fs);

                soloLevelsSettings = gd.soloLevelsSettings;
                competitionsLevelsSettings = gd.competitionsLevelsSettings;

                missionLevel = gd.missionLevel;
                highestLevel = gd.highestLevel;

                steeringType = gd.steeringType;
                menuSteeringChoose = gd.menuSteeringChoose;
                currentCar = gd.curentCar;

                gold = gd.gold;
                carSettings = gd.carSettings;
            }
        }
        else
        {
            // When the key exists but the file does not, the file is rebuilt from memory. Gold and
            // the level fields then keep their current values instead of the LoadDefault ones.
            Initialize();
            SaveToBinaryFile();
        }
    }

    private void Initialize()
    {
        // Resets the upgrade stat values and marks the first solo and competition levels open.
        // This is called from Awake, LoadDefault, ClearData and a load with no file.
        upStatsValue = new int[] { 150, 50, 50, 50 };
        PlayerPrefs.SetInt("competitionLevel_0", 1);
        PlayerPrefs.SetInt("soloLevel_0", 1);
    }
}
