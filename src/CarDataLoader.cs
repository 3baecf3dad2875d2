/*
 * Copies the car's torque and top speed from its RCCCarControllerV2 into a new CarData when
 * loadData is called; getCarData hands that copy out, and gives null until loadData has run.
 */
using UnityEngine;

public class CarDataLoader : MonoBehaviour {

    CarData _carData;

    public void loadData()
    {
        RCCCarControllerV2 controller = GetComponent<RCCCarControllerV2>();
        _carData = new CarData();
        _carData.engineTorque = controller.engineTorque;
        _carData.maxSpeed = controller.maxSpeed;
    }
    public CarData getCarData()
    {
        return _carData;
    }
}
