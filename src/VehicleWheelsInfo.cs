/*
 * Holds one car model's wheel colliders, wheel visuals and wheel effects.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class VehicleWheelsInfo : MonoBehaviour
{

    public WheelCollider[] wheels;

    public GameObject[] wheelsModels;
    public WheelEffects[] wheelsEffects;
}
