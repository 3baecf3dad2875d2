/*
 * Writes the player's current lap time and race place onto a child TextMesh every frame, as two
 * lines such as the time and then "2/4". Start needs the car tagged with the chosen-car tag to
 * exist, or the lookup fails.
 */
using UnityEngine;
using Velnotia;
using Velnotia.PositionSystem;

public class UserStatsController : MonoBehaviour {

    RoadPositionSystem _pSystem;
    CarHandler _userHandler;
    TextMesh _tMesh;

	// Use this for initialization
	void Start () {
        _pSystem = FindObjectOfType<RoadPositionSystem>();
        _userHandler = GameObject.FindGameObjectWithTag(PlayerPrefWrapper.getChoosenCar()).GetComponent<CarHandler>();
        _tMesh = GetComponentInChildren<TextMesh>();
    }
	
	// Update is called once per frame
	void Update () {
        if (_tMesh) { 
            _tMesh.text = StringUtil.formatTime(_userHandler.Timer.getCurretLapTime()) + '\n';
            // The value from the position system is 0-based, so 1 is added for display.
            _tMesh.text += (_pSystem.GetUserPosiition() + 1) + "/4";
        }
    }
}
