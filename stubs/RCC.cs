// Stand-in for the Realistic Car Controller asset (RCC_*): the fields this game sets and reads, no physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum WheelType
    {
        FWD
    }

    public bool canControl = true;
    public float gasInput;
    public float brakeInput;
    public float handbrakeInput;
    public float steerInput;
    public float maxspeed;
    public float engineTorque;
    public float brakeTorque;
    public float orgSteerAngle;
    public bool steerAngleSensitivityAdjuster;
    public WheelType _wheelTypeChoise;
    public GameObject chassis;

    /// <summary>
    /// Empty here, unlike RCC, where it rebuilds the engine torque curve from these fields.
    /// </summary>
    public void TorqueCurve()
    {
    }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public float TPSDistance;
    public float TPSHeight;
}

public class RCC_AICarController : MonoBehaviour
{
}

public class RCC_Chassis : MonoBehaviour
{
}
