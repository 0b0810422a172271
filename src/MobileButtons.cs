/*
 * Each frame sets the car's throttle to gas minus brake and its steering to right minus left, each
 * in -1..1.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class MobileButtons : MonoBehaviour
{
    public UIController gasButton;
    public UIController brakeButton;

    public UIController leftButton;
    public UIController rightButton;

    public TestCarUserControl userControl;

    void Update()
    {
        userControl.v = gasButton.input - brakeButton.input;
        userControl.h = rightButton.input - leftButton.input;
    }
}
