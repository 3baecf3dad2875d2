using UnityEngine;
using Velnotia.PositionSystem;

/// <summary>
/// Gives a car to the player's control, or to the AI, which drives it along the road's points.
/// </summary>
public class EnemyCarAttacher {

    public enum PowerLevelComparedToUserCar { LESS, SAME, MORE }

    public void makeItUserCar(GameObject car)
    {
        RCCCarControllerV2 controller = car.GetComponent<RCCCarControllerV2>();
        controller.canControl = true;
        controller.AIDriving = false;
    }

    public void makeItEnemyWayPointedCar(GameObject car, CarData userCarData, PowerLevelComparedToUserCar level)
    {
        RCCCarControllerV2 controller = car.GetComponent<RCCCarControllerV2>();
        controller.canControl = false;
        controller.AIDriving = true;
        controller.waypointContainer = Object.FindObjectOfType<RoadPositionSystem>().transform;
        // A weaker rival has 10% less of the player's torque and top speed, a stronger one 10% more.
        float factor = 1f;
        if (level == PowerLevelComparedToUserCar.LESS)
        {
            factor = 0.9f;
        }
        if (level == PowerLevelComparedToUserCar.MORE)
        {
            factor = 1.1f;
        }
        controller.engineTorque = userCarData.engineTorque * factor;
        controller.maxSpeed = userCarData.maxSpeed * factor;
    }
}
