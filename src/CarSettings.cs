using System;
using UnityEngine;

/// <summary>
/// Serializable record of one car's name, price, stats and upgrades; the constructor leaves unlock
/// false and carUpgrade null.
/// </summary>
[Serializable]
public class CarSettings {
    public string name;
    public bool unlock;
    public int priсe;
    public float durability;
    public float power;
    public float control;
    public CarUpgrade[] carUpgrade;

    public CarSettings(string name, int priсe, float durability, float power, float control) {
        this.name = name;
        this.priсe = priсe;
        this.durability = durability;
        this.power = power;
        this.control = control;
    }
}
