using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can show and store these settings in the inspector.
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

    public CarSettings(string name, int priсe, float power, float brake, float tires) {
        this.name = name;
        this.priсe = priсe;
        durability = power;
        this.power = brake;
        control = tires;
    }
}
