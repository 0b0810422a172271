/*
 * Tracks one race car's health and race progress, and reacts to its triggers and hits. Trigger
 * entries report finish-line crossings, progress points and checkpoints to the solo or competition
 * managers. Contact with another car's body deals speed-based damage, with a one-second cooldown
 * per target. TakeDamage updates the health bars and turns on smoke and fire as health falls. On
 * death it disables control, then either spawns a coin for a rival or starts the lose sequence for
 * the player. SetInfo fills the floating info panel, which Update keeps turned toward the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Car : MonoBehaviour {
    public PlayerInfo _info;
    public bool rival;
    public float hp;
    public Slider hpBar;
    
    private GameObject previousTarget;
    private float damage = 5f;
    

    public GameObject smoke;
    public GameObject fire;
    public GameObject exp;
    public GameObject info;
    public int lapCount;
    public int checkPointCount;
    public List<Transform> progressPoints;
    private Rigidbody rb;

    private bool dead;

    void Awake() {
        // Awake replaces the list with an empty one, so only points added at run time count toward
        // progress.
        progressPoints = new List<Transform>();
    }
    void Start() {
        rb = GetComponent<Rigidbody>(); 
    }

    public void SetInfo(Slider slider, string name, Sprite sprite) {
        // The panel's first child holds the health slider, name text and icon at child indices 0,
        // 1 and 2; its slider starts full at hpBar's maximum.
        Slider infoHpBar = info.transform.GetChild(0).GetChild(0).GetComponent<Slider>();
        var maxHp = hpBar.maxValue;
        infoHpBar.maxValue = maxHp;
        infoHpBar.value = maxHp;
        info.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = name;
        info.transform.GetChild(0).GetChild(2).GetComponent<Image>().overrideSprite = sprite;
    }

    void Update() {
        if (info != null) {
            info.transform.LookAt(GameManager.instance.RCCcam.transform);
        }
    }

    bool _inTrigger;

    private void OnTriggerExit(Collider coll) {
        if (coll.CompareTag("Finish")) {
            Debug.Log("EXIT");
            _inTrigger = false;
        }
    }

    void OnTriggerEnter(Collider coll) {
        // Training skips every trigger here, including finish, checkpoints and car hits.
        if (PlayerData.instance.currentMode == GameModes.TRAINING) {
            return;
        }

        if (coll.CompareTag("Finish")) {
            // _inTrigger, cleared on exit, makes a finish trigger count once per entry; the early
            // return also skips every later check in this call.
            if (_inTrigger) {
                Debug.Log("RETURN");
                return;
            }
            Debug.Log("ENTER");
            _inTrigger = true;
            if (PlayerData.instance.currentMode == GameModes.SOLO) {
                GameManager.instance.soloManager.CheckFinish();
            } else if (PlayerData.instance.currentMode == GameModes.COMPETITIONS && gameObject.CompareTag("Player")) {
                GameManager.instance.competitionManager.CheckFinish();
            }
        }

        // A progress point counts only if it is in this car's list; the new count is copied to
        // _info and the standings are re-sorted.
        if (coll.CompareTag("progressPoint") && progressPoints.Contains(coll.transform)) {
            if (gameObject.CompareTag("Player") || gameObject.CompareTag("Rival")) {
                checkPointCount++;
                _info.checkPointsCount = checkPointCount;
                GameManager.instance.competitionManager.SortInfos();
            }
        }


        if (gameObject.CompareTag("Player") && coll.CompareTag("checkPoint")) {
            GameManager.instance.competitionManager.DisableCheckPoint(coll.gameObject);
            GameManager.instance.rescueObj = coll.gameObject;
        }

        if (gameObject.CompareTag("Rival") && coll.CompareTag("checkPoint")) {
            GameManager.instance.competitionManager.DisableCheckPoint(coll.gameObject);
        }

        if (coll.CompareTag("Finish") && gameObject.CompareTag("Rival")) {
            GetComponent<Rival>().lapCount++;
            GameManager.instance.competitionManager.CheckRivalFinished(GetComponent<Rival>());
        }

        // Ignores the car's own body and the car hit within the last second; CoolDown clears
        // previousTarget after that delay.
        if (coll.CompareTag("CarBody") && coll.gameObject != gameObject &&
            coll.gameObject != previousTarget) {
            previousTarget = coll.gameObject;
            StartCoroutine(CoolDown());
            var otherCarRb = coll.transform.parent.GetComponent<Rigidbody>();

            // The distance between the two velocity vectors is the relative speed of the cars.
            var dist = Math.Abs(Vector3.Distance(rb.velocity, otherCarRb.velocity));
            if (dist > 5) {
                if (Math.Abs(rb.velocity.magnitude) > 5) {
                    GameManager.instance.CreateCubes(transform.position, 10);
                    var damage = Math.Abs(rb.velocity.magnitude) * this.damage;
                    // Example: at speed 12, damage is 60 and the clamp range is 0 to 20, so the
                    // base 5 is dealt. Since speed here exceeds 5, the range always tops out above
                    // 8.3, so the result is 5.
                    damage = Mathf.Clamp(this.damage, 0, damage / 3);
                    coll.transform.parent.GetComponent<Car>().TakeDamage(damage);
                }
            }
        }
    }

    public void TakeDamage(float damage) {
        if (dead) {
            return;
        }
        Debug.Log(name);
        hp -= damage;
        hpBar.value = hp;
        if (CompareTag("Rival")) {
            info.transform.GetChild(0).GetChild(0).GetComponent<Slider>().value = hp;
        }

        // Example with maxValue 100: hp 65 turns on smoke, and hp 25 turns on both smoke and fire.
        if (hp / hpBar.maxValue <= 0.7) {
            smoke.SetActive(true);
        }

        if (hp / hpBar.maxValue <= 0.3f) {
            fire.SetActive(true);
        }

        if (hp <= 0) {
            // dead makes later calls return at once, so the death effects run only once.
            dead = true;
            GameManager.instance.CreateCubes(transform.position, 15);
            GetComponent<RCCCarControllerV2>().canControl = false;
            exp.SetActive(true);
            if (CompareTag("Rival")) {
                GameManager.instance.competitionManager.destroyEnemies++;
                Instantiate(GameManager.instance.coin, transform.position,
                    Quaternion.LookRotation(-GameManager.instance.RCCcam.transform.forward));
            }
            else if (CompareTag("Player")) {
                GameManager.instance.loseRewardLabel.gameObject.SetActive(false);
                StartCoroutine(GameManager.instance.LoseCorout());
            }
        }
    }

    IEnumerator CoolDown() {
        yield return new WaitForSeconds(1f);
        previousTarget = null;
    }
}
