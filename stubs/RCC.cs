// Stand-in for the RCC car-physics package: plain components carrying the fields the scripts set.
using UnityEngine;
using UnityEngine.UI;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl;
    public float engineTorque;
    public float steerHelper;
    public bool steeringWheelControl;
    public bool useAccelerometerForSteer;
    public Image leftArrowUI;
    public Image rightArrowUI;
}

public class RCCCarCamera : MonoBehaviour { }

public class RCCAICarController : MonoBehaviour { }
