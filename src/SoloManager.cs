/*
 * Runs a solo race. Init puts the player at the mission's first spawn point and wires the HP bar.
 * It then sets the shot interval, lap count and total time from GameManager's difficulty, starts
 * the shooting loop and spawns citizens. Update counts the timer down while GameManager.go is set.
 * Once the timer drops below zero, it gives a consolation reward and starts the lose sequence.
 * CheckFinish counts a lap only when every checkpoint has been deactivated, then turns them all
 * back on. After the last lap, with time left, it pays gold, unlocks the next level and starts the
 * win sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoloManager : MonoBehaviour
{

    public int lap;
    public float timerOnLap;

    public Slider hpSlider;

    public Transform[] bulletPoints;
    public GameObject bullet;

    public GameObject[] citizens;
    public int destroyEnemies;

    public GameObject timerGo;
    private Text timerLabel;
    private Text lapsLabel;
    private float _minutes;
    private float _seconds;

    private float timer2;

    private float _minutes2;
    private float _seconds2;

    private bool gameOver;

    private int lapAmount;
    private int lapCount;

    private float shootFrequency;

    void Awake()
    {
        // timerGo's first child must hold the time Text and its second the lap Text.
        timerLabel = timerGo.transform.GetChild(0).GetComponent<Text>();
        lapsLabel = timerGo.transform.GetChild(1).GetComponent<Text>();
        timerGo.SetActive(true);
    }

    public void Init()
    {
        GameManager.instance.rescueObj = GameManager.instance.currentMission.spawnPoint[0].gameObject;
        GameManager.instance.playerCar.SetActive(true);
        GameManager.instance.playerCar.transform.position = GameManager.instance.currentMission.spawnPoint[0].position;
        GameManager.instance.playerCar.transform.rotation = GameManager.instance.currentMission.spawnPoint[0].rotation;

        GameManager.instance.playerCar.GetComponent<Car>().hpBar = hpSlider;
        GameManager.instance.playerCar.GetComponent<Car>().hpBar.transform.parent.gameObject.SetActive(true);
        GameManager.instance.playerCar.GetComponent<Car>().hpBar.maxValue = GameManager.instance.playerCar.GetComponent<Car>().hp;
        GameManager.instance.playerCar.GetComponent<Car>().hpBar.value = GameManager.instance.playerCar.GetComponent<Car>().hp;

        int _difficulty = GameManager.instance.difficulty;

        SetShootFrequency(_difficulty);
        // SetLapAmount must run before SetTimer, because the timer is multiplied by the lap count.
        SetLapAmount(_difficulty);
        SetTimer(_difficulty);

        Debug.Log("SHOOT+++++++++++");
        StartCoroutine(StartShoot());

        lapsLabel.text = "Lap: " + lapCount.ToString() + "/" + lapAmount;
        CitizenSpawn();
    }

    private void CitizenSpawn()
    {
        for (int i = 0; i < GameManager.instance.currentMission.sitizenSpawnPoints.Length; i++)
        {
            // Eight citizens, each a random prefab, appear at every citizen spawn point, all at
            // the same position.
            for (int j = 0; j < 8; j++)
            {
                Instantiate(citizens[Random.Range(0, citizens.Length)], GameManager.instance.currentMission.sitizenSpawnPoints[i].transform.position, Quaternion.identity);
            }
        }
    }

    private void SetTimer(int difficulty)
    {
        // A difficulty outside 1..3 leaves timerOnLap at its prior value before the
        // multiplication.
        if (difficulty == 1)
        {
            timerOnLap = 60;
        }
        else if (difficulty == 2)
        {
            timerOnLap = 50;
        }
        else if (difficulty == 3)
        {
            timerOnLap = 45;
        }

        // Total time is time per lap times laps. Difficulty 2 gives 50 * 6 = 300 seconds, shown as
        // 05:00.
        timerOnLap *= lapAmount;
    }

    private void SetShootFrequency(int difficulty)
    {
        // This is the wait in seconds between volleys, so a lower value means more frequent fire.
        if (difficulty == 1)
        {
            shootFrequency = 3;
        }

        else if (difficulty == 2)
        {
            shootFrequency = 2;
        }

        else if (difficulty == 3)
        {
            shootFrequency = 1.5f;
        }
    }

    private void SetLapAmount(int difficulty)
    {
        if (difficulty == 1)
        {
            lapAmount = 5;
        }
        else if (difficulty == 2)
        {
            lapAmount = 6;
        }
        else if (difficulty == 3)
        {
            lapAmount = 7;
        }
    }

    private Vector3 ChooseNearesBulletPoint()
    {
        // Squared distances keep the same ordering without a square root. With no bullet points,
        // the result is Vector3.zero.
        float _minDistance = float.MaxValue;
        Vector3 _bulletPoint = Vector3.zero;

        for (int i = 0; i < bulletPoints.Length; i++)
        {
            float curDistance = Vector3.SqrMagnitude(bulletPoints[i].transform.position - GameManager.instance.playerCar.transform.position);

            if (curDistance < _minDistance)
            {
                _minDistance = curDistance;
                _bulletPoint = bulletPoints[i].transform.position;
            }
        }

        return _bulletPoint;
    }

    private void Shoot()
    {
        // Each volley spawns ten bullets at the same nearest point.
        for (int i = 0; i < 10; i++)
        {
            Instantiate(bullet, ChooseNearesBulletPoint(), Quaternion.identity);
        }
    }

    IEnumerator StartShoot()
    {
        // There is a six-second grace period before the first volley. The loop ends at the first
        // check after GameManager.go turns false.
        yield return new WaitForSeconds(6);
        while (GameManager.instance.go)
        {
            Shoot();
            yield return new WaitForSeconds(shootFrequency);
        }
    }

    void Update()
    {
        if (PlayerData.instance.currentMode != GameModes.SOLO)
        {
            return;
        }

        // gameOver stops both branches once a loss has been handled. A timer at exactly 0 matches
        // neither branch.
        if (timerOnLap > 0 && !gameOver)
        {
            if (GameManager.instance.go)
            {
                timerOnLap -= Time.deltaTime;
            }


            // With 125.7 seconds left, this gives 2 minutes and floor(5.7) = 5 seconds, shown as
            // 02:05.
            _minutes = Mathf.Floor(timerOnLap / 60);
            _seconds = Mathf.Floor(timerOnLap % 60);

            timer2 += Time.deltaTime;
            timerLabel.text = string.Format("{0:00}:{1:00}", _minutes, _seconds);
        }
        else if (timerOnLap < 0 && !gameOver)
        {
            timerOnLap = 0;
            _minutes = 0;
            _seconds = 0;
            timerLabel.text = string.Format("{0:00}:{1:00}", _minutes, _seconds);
            gameOver = true;
            // The consolation reward is 40 gold plus destroyEnemies, so 3 gives 43.
            PlayerData.Gold += 40 + destroyEnemies;
            GameManager.instance.loseRewardLabel.gameObject.SetActive(true);
            GameManager.instance.loseRewardLabel.text = "consolation prize: " + (40 + destroyEnemies);
            StartCoroutine(GameManager.instance.LoseCorout());
        }
    }

    public void CheckFinish()
    {
        // An inactive checkpoint counts as passed, so a lap counts only when none are still
        // active.
        if (CheckCheckpointsComplete() == 0)
        {
            foreach (Transform tr in GameManager.instance.currentMission.checkPoints)
            {
                Debug.Log("ENABLE CHECK POINT");
                tr.gameObject.SetActive(true);
            }
            lapCount++;
            Debug.Log("CHECK FINISH");
            // The lap label stops changing once lapCount passes lapAmount.
            if (lapCount <= lapAmount)
            {
                lapsLabel.text = "Lap: " + lapCount.ToString() + "/" + lapAmount;
            }
        }

        if (lapCount >= lapAmount && timerOnLap > 0)
        {
            // Levels 0 to 28 unlock the next level's PlayerPrefs key on a win, so 29 is the last
            // level that can be unlocked.
            if (PlayerData.instance.soloCurrentLevel < 29)
            {
                Debug.Log("!!!!!!!!!!!!!!!!");
                PlayerPrefs.SetInt("soloLevel_" + (PlayerData.instance.soloCurrentLevel + 1), 1);
            }
            Debug.Log("Win");
            // The win reward is 110 + 20 per level + destroyEnemies, so level 3 with 5 enemies
            // gives 175.
            PlayerData.Gold += 110 + 20 * PlayerData.instance.soloCurrentLevel + destroyEnemies;
            GameManager.instance.rewardLabel.text = (110 + 20 * PlayerData.instance.soloCurrentLevel + destroyEnemies).ToString();
            StartCoroutine(GameManager.instance.Win());
        }
    }

    public void DisableTrickZone(GameObject go)
    {
        go.SetActive(false);
    }

    /// <summary>
    /// Returns 1 while any checkpoint is active, and 0 when all are inactive or the list is empty.
    /// </summary>
    public int CheckCheckpointsComplete()
    {
        foreach (Transform tr in GameManager.instance.currentMission.checkPoints)
        {
            if (tr.gameObject.activeSelf)
            {
                return 1;
            }
        }

        return 0;
    }
}
