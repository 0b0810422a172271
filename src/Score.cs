/*
 * Score is a singleton that AddScore adds to, and each new Score's Awake replaces instance. IItem
 * is an abstract set of shop item fields. MenuCar is a component that repeats those fields and
 * adds maximum health and upgrade levels.
 */
using UnityEngine;


public class Score : MonoBehaviour
{
    public static Score instance;

    [HideInInspector]
    public int score;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Adding zero leaves score unchanged.
        AddScore(0);
    }

    public void AddScore(int value)
    {
        score += value;
    }
}

public abstract class IItem
{
    public int level;
    public int cost;
    public bool bought;
    public string name;
    public bool isCanBuy;
    public int itemLevel;
}

[System.Serializable]
public class MenuCar : MonoBehaviour
{
    public int level;
    public int cost;
    public bool bought;
    public string name;
    public bool isCanBuy;
    public int itemLevel;
    public float maxHealth;
    public int[] upgradesLevels;

    public MenuCar(int cost, float maxHealth, bool bought, string name = "", bool isCanBuy = true, int itemLevel = 0)
    {
        this.cost = cost;
        this.bought = bought;
        this.name = name;
        this.maxHealth = maxHealth;
        this.isCanBuy = isCanBuy;
        this.itemLevel = itemLevel;
        // There are three upgrade slots, all starting at 0.
        upgradesLevels = new int[3];
    }
}
