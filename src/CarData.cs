/// <summary>
/// The power figures of a car's RCCCarControllerV2, which rivals are matched on.
/// </summary>
public class CarData {
    public float engineTorque;
    public float maxSpeed;
}
