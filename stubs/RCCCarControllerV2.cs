// Stand-in for the RCCCarControllerV2 vehicle-physics asset: it keeps the driving mode and the power
// figures that the game's scripts set and read, and drives nothing itself. Whoever moves the car, as
// the physics would, sets its speed.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    // km/h
    public float speed;
    // Driven by the player's input.
    public bool canControl;
    // Driven by the AI along the children of waypointContainer, in order.
    public bool AIDriving;
    public Transform waypointContainer;
    public float engineTorque;
    public float maxSpeed;
}
