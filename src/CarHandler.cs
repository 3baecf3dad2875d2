using UnityEngine;

/// <summary>
/// A car's part in the race. Its Timer counts race time from the car's start, so a pause stops it.
/// </summary>
public class CarHandler : MonoBehaviour {

    public LapTimer Timer { get; private set; }

    void Start () {
        Timer = new LapTimer();
    }

    public class LapTimer {
        readonly float startTime = Time.time;

        public float getCurretLapTime()
        {
            return Time.time - startTime;
        }
    }
}
