/*
 * Runs one race scene. Start loads saved player data, picks the track and difficulty from the
 * current mode's level, applies car upgrades and the steering mode, then hands off to the solo or
 * competition manager. Other scripts reach it through the static instance set in Awake. A
 * countdown coroutine gives control to the player, and in competitions to the rivals, after about
 * five seconds. Win and Lose freeze time, show a result panel and save; the scene-changing buttons
 * set timeScale back to 1 because Unity's timeScale is global and stays set after a scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapaSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it can be used from any Start in the scene; if two GameManagers exist, the
    /// one whose Awake runs last is kept.
    /// </summary>
    public static GameManager instance;
    private PlayerData playerData;
    private int playerCurrentCar;
    private int missionLvl;
    public Transform playerTransform;
    
    public int difficulty;

    public GameObject RssCanvas;
    public GameObject pauseMenu;
    public GameObject winMenu;
    public GameObject loseMenu;
    public GameObject pauseButton;
    public GameObject LoardingImage;
    
    [Header("Награда")]
    public int[] soloReward;
    public int[] competitionReward;

    [Header("Машины")] public GameObject playerCar;
    public GameObject rivalCar;
    
    public Mission[] missions;
    public RCCCarCamera RCCcam;
    public RCCCarControllerV2 rccCarController;
    public GameObject rival;
    public GameObject jamObject;
    public GameObject competitionObject;
    public Mission[] trackTypes;
    
    /// <summary>
    /// The base values read before upgrades are added; SetStats scales each one by the upgrade
    /// level.
    /// </summary>
    private float _defaultDurabilityTorque;
    private float _defaultEngineTorque;
    private float _defaultControl;
    private float _grip;
    
    public SoloManager soloManager;
    public CompetitionManager competitionManager;
    
    public GameObject placeObject;
    public Text rewardLabel;
    public Text loseRewardLabel;
    public Text lapLabel;
    
    public Button rescueButton;
    public GameObject rescueObj;
    public bool go;
    private int rnd;
    private int rndMission;
    
    public Text countdownLabel;
    public AudioSource applauseSnd;
    public Image[] dirt;
    
    public Mission currentMission;
    public Mesh[] Cars;
    
    public Transform center;
    
    [Header("Cubes")]
    public GameObject[] cubes;
    
    [Header("Sounds")]
    public GameObject expSound;
    public GameObject humanDeathSound;
    
    public GameObject coin;
    public Slider playerHPBar;

    /// <summary>
    /// place is 1-based and must lie between 1 and the length of competitionReward (3 after Start).
    /// For example, place 1 at competition level 2 gives 160 + 160 * 2 = 480. Outside competitions
    /// it returns 0.
    /// </summary>
    public int GetReward(int place)
    {
        
        int placeIndex = place - 1;
        
        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            return competitionReward[placeIndex] + competitionReward[placeIndex] * (PlayerData.instance.competitionCurrentLevel);
        }

        return 0;
    }

    public int GetReward(bool win)
    {

        // A win maps to index 0. At solo level 3 a win pays 110 + 110 * 3 = 440 and a loss pays 40
        // + 40 * 3 = 160.
        int r = win ? 0 : 1;
        
        if (PlayerData.instance.currentMode == GameModes.SOLO)
        {
            return soloReward[r] + soloReward[r] * (PlayerData.instance.soloCurrentLevel);
        }

        return 0;
    }
    
    public void PauseButton()
    {
        // A timeScale of 0 halts physics and every WaitForSeconds, which also stops the Countdown
        // and Applause coroutines until Resume.
        Time.timeScale = 0;
        pauseButton.SetActive(false);
        RssCanvas.SetActive(false);
        pauseMenu.SetActive(true);
    }

    public void ResumeButton()
    {
        Time.timeScale = 1;
        pauseButton.SetActive(true);
        RssCanvas.SetActive(true);
        pauseMenu.SetActive(false);
    }
    
    public void MenuButton()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("menu");
        LoardingImage.SetActive(true);
    }
    public void RetrueButton()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("game");
        LoardingImage.SetActive(true);
    }

    public void NextMissionButton()
    {
        // missionLevel is capped at 39 and the mode levels at 29, which keeps them inside the 0–29
        // range that SetDifficulty and ChooseTrackType map.
        if (PlayerData.missionLevel < 39)
        {
            PlayerData.missionLevel += 1;
            playerData.SaveData();
        }

        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS && PlayerData.instance.competitionCurrentLevel < 29)
        {
            PlayerData.instance.competitionCurrentLevel += 1;
        }

        if (PlayerData.instance.currentMode == GameModes.SOLO && PlayerData.instance.soloCurrentLevel < 29)
        {
            PlayerData.instance.soloCurrentLevel += 1;
        }
        
        Time.timeScale = 1;
        // Reloading the active scene runs Start again, so the new level picks the track,
        // difficulty and rewards.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        LoardingImage.SetActive(true);
    }

    public void SetPlayerHPBar(int maxHP, int curretHP)
    {
        // maxValue is set before value because a Slider clamps value to its current range.
        playerHPBar.maxValue = maxHP;
        playerHPBar.value = curretHP;
    }

    void Awake()
    {   
        instance = this;
    }
    
    void Rescue()
    {
        // Velocity is cleared before the teleport so the car does not keep its old momentum at the
        // rescue point.
        rccCarController.gameObject.transform.GetComponent<Rigidbody>().velocity =Vector3.zero;
        rccCarController.gameObject.transform.position = rescueObj.transform.position;
        rccCarController.gameObject.transform.rotation = rescueObj.transform.rotation;
    }
    
    void Start()
    {   
        // Both coroutines wait one second before they act. By then rccCarController, which
        // Countdown uses, has been assigned further down in Start.
        StartCoroutine(Countdown());
        StartCoroutine(Applause());
        
        GMHZ_Show.Instance.ShowNow();
        
        playerData = PlayerData.instance;
        playerData.LoadData();
        playerCurrentCar = PlayerData.currentCar;
        rescueButton.onClick.AddListener(() =>
        {
            Rescue();
        });
        missionLvl = PlayerData.missionLevel;
        
        if (PlayerData.instance.currentMode == GameModes.SOLO)
        {
            
        }
        else if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            
        } 
        else if (PlayerData.instance.currentMode == GameModes.TOURNAMENTS)
        {   
            // The integer Random.Range excludes its upper bound, so rnd is 0 or 1 and rndMission
            // is 0–2. The chosen parent object needs at least three children that carry a Mission.
            rnd=Random.Range(0,2);
            rndMission=Random.Range(0,3);
            missions = new Mission[3];
            if (rnd==0)
            {
                for (var i = 0; i < 3; i++)
                {
                    missions[i] = jamObject.transform.GetChild(i).GetComponent<Mission>();
                }

                missions[rndMission].gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    missions[i] = competitionObject.transform.GetChild(i).GetComponent<Mission>();
                }

                missions[rndMission].gameObject.SetActive(true);
            }
        }
        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // These arrays overwrite whatever the Inspector held, so rewards are always set from these
        // numbers.
        competitionReward = new [] {160, 120, 80};
        soloReward = new [] {110, 40};
        // This must come before SetStats, which reads and writes steerHelper on this controller.
        rccCarController = playerCar.GetComponent<RCCCarControllerV2>();
        SetStats();
        SetStereringType(playerData.steeringType);
        Init();
    }

    public void CreateCubes(Vector3 pos, int cubesAmount)
    {
        for (int i = 0; i < cubesAmount; i++)
        {
            // Each cube picks its own prefab at random and spawns 2 units above pos. A cubesAmount
            // of zero or less spawns nothing.
            Instantiate(cubes[Random.Range(0, cubes.Length)], pos + Vector3.up * 2, Quaternion.identity);
        }
    }

    
    public void Init()
    {
        SetDifficulty();
        // ChooseTrackType can return up to 5, so trackTypes needs at least six entries. In
        // tournaments the level stays 0, so index 0 is used and neither manager below is started.
        currentMission = trackTypes[ChooseTrackType()];
        currentMission.gameObject.SetActive(true);
        
        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            Debug.Log("!!!!!!!!!!!!!");
            competitionManager.gameObject.SetActive(true);
            competitionManager.Init();
        }
        else if (PlayerData.instance.currentMode == GameModes.SOLO)
        {
            soloManager.gameObject.SetActive(true);
            soloManager.Init();
        }
    }

    private void SetDifficulty()
    {
        
        int level = 0;
        
        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            level = PlayerData.instance.competitionCurrentLevel;
        }
        else if (PlayerData.instance.currentMode == GameModes.SOLO)
        {
            level = PlayerData.instance.soloCurrentLevel;
        }
        
        // Levels 0–9 give 1, 10–19 give 2 and 20–29 give 3; for example, level 15 gives 2. A level
        // outside 0–29 leaves difficulty at its previous value.
        if (level >= 0 && level < 10)
        {
            difficulty = 1;
        }
        else if (level >= 10 && level < 20) 
        {
            difficulty = 2;
        }
        else if (level >= 20 && level < 30)
        {
            difficulty = 3;
        }
    }

    private int ChooseTrackType()
    {
        int level = 0;
        
        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            level = PlayerData.instance.competitionCurrentLevel;
        }
        else if (PlayerData.instance.currentMode == GameModes.SOLO)
        {
            level = PlayerData.instance.soloCurrentLevel;
        }

        // For levels 0–29 these checks give the same result as level % 6, so the six tracks repeat
        // in turn. Level 14 gives track 2, and any other level falls through to track 0.
        if (level == 0 || level == 6 || level == 12 || level == 18 || level == 24)
        {
            return 0;
        }

        if (level == 1 || level == 7 || level == 13 || level == 19 || level == 25)
        {
            return 1;
        }

        if (level == 2 || level == 8 || level == 14 || level == 20 || level == 26)
        {
            return 2;
        }

        if (level == 3 || level == 9 || level == 15 || level == 21 || level == 27)
        {
            return 3;
        }

        if (level == 4 || level == 10 || level == 16 || level == 22 || level == 28)
        {
            return 4;
        }

        if (level == 5 || level == 11 || level == 17 || level == 23 || level == 29)
        {
            return 5;
        }

        return 0;
    }
    

    void CarSpawn()
    {
    }

    void SetStats()
    {
        var durability = PlayerData.instance.carSettings[PlayerData.currentCar].carUpgrade[0].up;
        var power = PlayerData.instance.carSettings[PlayerData.currentCar].carUpgrade[1].up;
        var control = PlayerData.instance.carSettings[PlayerData.currentCar].carUpgrade[2].up;
        _defaultDurabilityTorque = PlayerData.instance.carSettings[PlayerData.currentCar].durability;
        _defaultEngineTorque = PlayerData.instance.carSettings[PlayerData.currentCar].power;
        _defaultControl = rccCarController.steerHelper;
        // Each upgrade step adds 1/20 of the base durability and power, and 1/40 of the base steer
        // helper. With a base torque of 1000 and power upgrade 4, the result is 1000 + 4 * 1000 /
        // 20 = 1200.
        rccCarController.GetComponent<Car>().hp = _defaultDurabilityTorque + (durability * _defaultDurabilityTorque / 20f);
        rccCarController.engineTorque = _defaultEngineTorque + (power * _defaultEngineTorque / 20f);  
        rccCarController.steerHelper = _defaultControl + (control * _defaultControl / 40f);  
    }

    public void SetStereringType(int i)
    {
        // The choice is stored on PlayerData but not saved here. Mode 1 uses the steering wheel,
        // mode 2 the accelerometer and mode 3 neither. Other values are stored only, and mode 3
        // leaves the arrow buttons as they were.
        PlayerData.instance.steeringType = i;
        var rccController = playerCar.GetComponent<RCCCarControllerV2>();
        
        if (PlayerData.instance.steeringType == 1)
        {
            rccController.steeringWheelControl = true;
            rccController.useAccelerometerForSteer = false;
            rccController.leftArrowUI.gameObject.SetActive(false);
            rccController.rightArrowUI.gameObject.SetActive(false);
            return;
        }
        if (PlayerData.instance.steeringType == 2)
        {
            rccController.steeringWheelControl = false;
            rccController.useAccelerometerForSteer = true; 
            rccController.leftArrowUI.gameObject.SetActive(false);
            rccController.rightArrowUI.gameObject.SetActive(false);
            return;
        }

        if (PlayerData.instance.steeringType == 3)
        {
            rccController.useAccelerometerForSteer = false;
            rccController.steeringWheelControl = false;
            return;
        }
    }

    IEnumerator Countdown()
    {
        // Trace: after a one-second wait, the loop shows 3, 2, 1 and then "GO!" for one second
        // each, then enables control. That is about five seconds in all, and longer while paused.
        var countdown = 4;
        yield return new WaitForSeconds(1);

        while (countdown > 0)
        {
            countdown--;

            if (countdown != 0)
            {
                countdownLabel.text = countdown.ToString();
            }
            else
            {
                countdownLabel.text = "GO!";
            }
            
            yield return new WaitForSeconds(1);
        }
        countdownLabel.enabled = false;
        go = true;
        rccCarController.canControl = true;
        
        if (PlayerData.instance.currentMode == GameModes.COMPETITIONS)
        {
            // The rivals come from the CompetitionManager found in the scene rather than from the
            // competitionManager field. Each rival needs an RCCCarControllerV2.
            var rivals = FindObjectOfType<CompetitionManager>().rivals;
            foreach (var rival in rivals)
            {
                rival.GetComponent<RCCCarControllerV2>().canControl = true;
            }
        }
    }

    IEnumerator Applause()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            // Each pass plays the sound with a 50% chance. The integer Random.Range(6, 10) waits
            // 6–9 seconds, and the loop ends only when the coroutine stops or the object is
            // destroyed.
            if (Random.Range(0, 2) == 0)
            {
                applauseSnd.Play();
            }

            yield return new WaitForSeconds(Random.Range(6, 10));
        }
    }
    
    public void Lose()
    {
        StartCoroutine(LoseCorout());
    }
    public IEnumerator LoseCorout()
    {
        // This scaled wait lets the crash play out for 1.5 seconds before time freezes; a pause
        // during the wait lengthens it.
        yield return new WaitForSeconds(1.5f);
        GMHZ_Show.Instance.ShowNow();
        Time.timeScale = 0;
        pauseButton.SetActive(false);
        RssCanvas.SetActive(false);
        loseMenu.SetActive(true);
        playerData.SaveData();
        go = false;
    }
    /// <summary>
    /// As an iterator it does nothing unless run with StartCoroutine. The zero-second wait puts the
    /// body after the current frame's yield point.
    /// </summary>
    public IEnumerator Win()
    {
        yield return new WaitForSeconds(0f);
        go = false;
        GMHZ_Show.Instance.ShowNow();
        Time.timeScale = 0;
        pauseButton.SetActive(false);
        RssCanvas.SetActive(false);
        winMenu.SetActive(true);
        playerData.SaveData();
        
        // The rating prompt appears only when missionLevel is 1, 3 or 5.
        if(PlayerData.missionLevel == 1 || PlayerData.missionLevel == 3 || PlayerData.missionLevel == 5)
            AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
    }
}

/// <summary>
/// A plain data holder whose constructor copies its three arguments into the matching fields.
/// </summary>
public class LvLSetings
{
    public int enemiNumber;
    public int revard;
    public int enemyLvL;

    public LvLSetings(int enemiNumber, int revard, int enemyLvL)
    {
        this.enemiNumber = enemiNumber;
        this.revard = revard;
        this.enemyLvL = enemyLvL;
    }
}
