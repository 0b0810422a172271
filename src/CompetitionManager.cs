/*
 * Runs a lap race against AI rivals. Init reads the difficulty to set the rival count and the lap
 * count, then Spawn places the player and the rivals on the mission spawn points and binds each
 * car to its own HP slider and info row. SortInfos reorders those rows by checkpoints passed, and
 * CheckRivalFinished counts rivals that completed all laps. CheckFinish closes a lap once every
 * mission checkpoint is cleared, and on the last lap the number of rivals already finished sets
 * the place, the reward and the next-level unlock. Awake must run before Init because it caches
 * the labels and sets the static instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionManager : MonoBehaviour
{
    /// <summary>
    /// Rival i (counted from 1) takes the name and avatar at index i-1, so both need at least
    /// rivalsAmount-1 entries.
    /// </summary>
    public List<string> EnemyNames = new List<string> { "Barry", "D-Bell", "Fookan", "Oosane Bolte", "Blitzpants", "MerKury", "Chuckie Jan", "Quickboot", "Oscar", "Lil’ Wing", "Creed", "Bart", "Wally", "Jay" };

    public Sprite[] enemyAvatars;

    public static CompetitionManager instance;

    public bool playerFinished;

    /// <summary>
    /// Counts rivals that completed every lap before the player; CheckFinish reads it to decide the
    /// place.
    /// </summary>
    public int rivalFinished;

    public Transform[] checkPoints;
    public Transform[] lapCheckPoints;

    public int playerCheckPointAmount;

    public Text place;

    /// <summary>
    /// Index 0 belongs to the player and rival i uses index i+1, so the array needs rivalsAmount+1
    /// entries.
    /// </summary>
    public Slider[] hpSliders;

    public int destroyEnemies;

    public GameObject timerGo;
    Text timerLabel;
    Text lapsLabel;
    int lapCount;
    int lapAmount;   

    int rivalsAmount;

    public List<Rival> rivals = new List<Rival>();

    int yourPlace;

    /// <summary>
    /// Leaderboard rows, added in spawn order; SortInfos reorders them.
    /// </summary>
    List<PlayerInfo> info = new List<PlayerInfo>();

    private void Awake()
    {
        // The timer object's first child holds the time text and its second child the lap counter.
        timerLabel = timerGo.transform.GetChild(0).GetComponent<Text>();
        lapsLabel = timerGo.transform.GetChild(1).GetComponent<Text>();
        timerGo.SetActive(true);

        instance = this;        
    }

    void Start()
    {
        
    }

    public void Init()
    {
        var difficulty = GameManager.instance.difficulty;
        SetRivalsAmount(difficulty);
        SetLapAmount(difficulty);

        Spawn();

        // lapCount starts at 0, so the label reads, for example, "Lap: 0/3" before the first lap
        // is completed.
        lapsLabel.text = "Lap: " + lapCount.ToString() + "/" + lapAmount;
    }

    void SetRivalsAmount(int difficulty)
    {
        // Difficulty 1, 2 or 3 maps to 4, 6 or 8, and any other value leaves the field unchanged.
        // The player counts toward this amount, so difficulty 1 gives three rivals.
        if (difficulty == 1) rivalsAmount = 4;
        else if (difficulty == 2) rivalsAmount = 6;
        else if (difficulty == 3) rivalsAmount = 8;
    }
    void SetLapAmount(int difficulty)
    {
        // Difficulty 1, 2 or 3 gives 3, 4 or 5 laps, and any other value leaves the field
        // unchanged.
        if (difficulty == 1) lapAmount = 3;
        else if (difficulty == 2) lapAmount = 4;
        else if (difficulty == 3) lapAmount = 5;
    }

    public void Spawn()
    {
        // New lists keep a repeated Spawn from carrying over rivals or rows from an earlier race.
        rivals = new List<Rival>();
        info = new List<PlayerInfo>();

        // Spawn point 0 is both the player's start and the rescue object.
        GameManager.instance.rescueObj = GameManager.instance.currentMission.spawnPoint[0].gameObject;

        GameManager.instance.playerCar.SetActive(true);
        GameManager.instance.playerCar.transform.position = GameManager.instance.currentMission.spawnPoint[0].position;
        GameManager.instance.playerCar.transform.rotation = GameManager.instance.currentMission.spawnPoint[0].rotation;

        var car = GameManager.instance.playerCar.GetComponent<Car>();

        car.hpBar = hpSliders[0];
        car._info = car.hpBar.transform.parent.GetComponent<PlayerInfo>();
        info.Add(car._info);

        car.hpBar.transform.parent.gameObject.SetActive(true);
        car.hpBar.maxValue = GameManager.instance.playerCar.GetComponent<Car>().hp;
        car.hpBar.value = GameManager.instance.playerCar.GetComponent<Car>().hp;

        // The player gets the mission's own progress point transforms, while the rivals below get
        // copies.
        foreach (var point in GameManager.instance.currentMission.progressPoints)
        {
            car.progressPoints.Add(point);
        }

        Debug.Log("Rivals amount    " + rivalsAmount);

        // The loop starts at 1 because spawn point 0 is the player's. For example, difficulty 2
        // gives rivalsAmount 6, so five rivals use spawn points 1-5, sliders 2-6 and names 0-4.
        for (int i = 1; i < rivalsAmount; i++)
        {
            var obj = Instantiate(GameManager.instance.rivalCar, GameManager.instance.currentMission.spawnPoint[i].position, GameManager.instance.currentMission.spawnPoint[i].rotation);
            obj.SetActive(true);

            car = obj.GetComponent<Car>();

            car.hpBar = hpSliders[i + 1];
            car._info = car.hpBar.transform.parent.GetComponent<PlayerInfo>();
            info.Add(car._info);

            car.hpBar.transform.parent.gameObject.SetActive(true);
            car.hpBar.maxValue = obj.GetComponent<Car>().hp;
            car.hpBar.value = obj.GetComponent<Car>().hp;
            // In each row, child 0 is the name text and child 2 is the avatar image.
            car.hpBar.transform.parent.GetChild(0).GetComponent<Text>().text = GameManager.instance.competitionManager.EnemyNames[i - 1];
            car.hpBar.transform.parent.GetChild(2).GetComponent<Image>().overrideSprite = GameManager.instance.competitionManager.enemyAvatars[i-1];
            car.SetInfo(car.hpBar, GameManager.instance.competitionManager.EnemyNames[i - 1], GameManager.instance.competitionManager.enemyAvatars[i - 1]);

            rivals.Add(obj.GetComponent<Rival>());

            foreach (var point in GameManager.instance.currentMission.progressPoints)
            {
                // Each rival gets its own copy of every progress point under the same parent, so
                // switching one car's points off does not affect the other cars.
                var elem = Instantiate(point.gameObject, point.position, point.rotation, point.parent);
                car.progressPoints.Add(elem.transform);
            }
        }
    }

    public void SortInfos()
    {
        // Ranks rows by checkpoints passed, highest first, and OrderByDescending is stable, so
        // ties keep their previous order.
        info = info.OrderByDescending(x => x.checkPointsCount).ToList();

        for (int i = 0; i < info.Count; i++)
        {
            // Setting the sibling index makes the UI layout show the rows in ranking order.
            info[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Returns 1 while any mission checkpoint is still active and 0 once all are off; CheckFinish
    /// treats 0 as a completed lap.
    /// </summary>
    public int CheckCheckpointsComplete()
    {
        foreach (var checkPoint in GameManager.instance.currentMission.checkPoints)
        {
            if (checkPoint.gameObject.activeSelf)
            {
                return 1;
            }
        }

        return 0;
    }

    public void DisableCheckPoint(GameObject go)
    {
        Debug.Log("DISABLE");
        go.SetActive(false);
    }

    public void CheckRivalFinished(Rival rival)
    {
        Debug.Log("CheckRivalFinished");
        var car = rival.GetComponent<Car>();
        // Turns the rival's own progress points back on so it can collect them again on its next
        // lap.
        foreach (var point in car.progressPoints)
        {
            point.gameObject.SetActive(true);
        }

        // Because this is an equality test, the rival is counted when its lap count reaches the
        // lap amount, and its AI controller stops driving.
        if (rival.lapCount == lapAmount)
        {
            rivalFinished++;
            rival.GetComponent<RCCAICarController>().enabled = false;
        }
    }

    public void CheckFinish()
    {
        // A lap counts only when every checkpoint was passed; otherwise this call changes nothing.
        if (CheckCheckpointsComplete() == 1)
        {
            return;
        }

        // Turns every checkpoint back on for the next lap.
        foreach (var checkPoint in GameManager.instance.currentMission.checkPoints)
        {
            Debug.Log("ENABLE CHECK POINT");
            checkPoint.gameObject.SetActive(true);
        }

        lapCount++;

        // Stops the label from going past the lap amount.
        if (lapCount <= lapAmount)
        {
            lapsLabel.text = "Lap: " + lapCount.ToString() + "/" + lapAmount;
        }

        // On the final lap, three or more finished rivals means a loss, and 2, 1 or 0 finished
        // rivals give third, second or first place.
        if (lapCount >= lapAmount)
        {
            if (rivalFinished >= 3)
            {
                Debug.Log("LOSE");
                GameManager.instance.loseRewardLabel.gameObject.SetActive(false);
                StartCoroutine(GameManager.instance.LoseCorout());
            }
            else if (rivalFinished == 2)
            {
                // Stores 1 under the next level's key, which the level-select screen reads as
                // unlocked.
                PlayerPrefs.SetInt("competitionLevel_" + (PlayerData.instance.competitionCurrentLevel + 1), 1);

                Debug.Log("Win");
                yourPlace = 3;
                // Gold is competitionReward[place-1] times (1 + current level) plus 5 per
                // destroyed enemy. With a reward of 100, level 2 and 3 destroyed, that is 100 +
                // 200 + 15 = 315.
                PlayerData.Gold += GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies;
                GameManager.instance.rewardLabel.text = (GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies).ToString();
                StartCoroutine(GameManager.instance.Win());
            }
            else if (rivalFinished == 1)
            {
                PlayerPrefs.SetInt("competitionLevel_" + (PlayerData.instance.competitionCurrentLevel + 1), 1);

                yourPlace = 2;
                PlayerData.Gold += GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies;
                GameManager.instance.rewardLabel.text = (GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies).ToString();
                Debug.Log("WIN");
                StartCoroutine(GameManager.instance.Win());
            }
            else if (rivalFinished == 0)
            {
                PlayerPrefs.SetInt("competitionLevel_" + (PlayerData.instance.competitionCurrentLevel + 1), 1);


                Debug.Log("Win");
                yourPlace = 1;
                PlayerData.Gold += GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies;
                GameManager.instance.rewardLabel.text = (GameManager.instance.competitionReward[yourPlace - 1] + PlayerData.instance.competitionCurrentLevel * GameManager.instance.competitionReward[yourPlace - 1] + 5 * destroyEnemies).ToString();
                StartCoroutine(GameManager.instance.Win());
            }
        }
        
    }

    void Update()
    {
        
    }
}
