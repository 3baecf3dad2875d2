/*
 * Drives the in-race HUD each frame. It shows the player car's speed in km/h or mph and the
 * player's race place out of 4. It also toggles the pause and finish screens and the race buttons.
 * Start hides both screens and looks up the player car by the chosen-car tag and the scene's
 * RoadPositionSystem. If the car is not found yet, the speedometer retries that lookup every frame
 * until it appears.
 */
using UnityEngine;
using UnityEngine.UI;
using Velnotia.PositionSystem;
using Velnotia;

namespace UIController
{
    public class WorldUIController : MonoBehaviour
    {
        public GameObject pauseScreen;
        public GameObject finishScreen;
        public Text timeField;
        public Text positionField;
        public Text speedTextField;
        public Text speedTextTypeField;
        public Button pauseBtn;
        public Button cameraBtn;

        private RCCCarControllerV2 userCar;
        private CameraShaker camShaker;
        private RoadPositionSystem roadPositionSystem;

        void Start()
        {     
            prepareUI();
            initFields ();
        }

        void Update()
        {
            updateSpeedometer();
            updatePosition();
        }

        public void setEnabledRaceButtons() {
            pauseBtn.gameObject.SetActive (true);
            cameraBtn.gameObject.SetActive (true);
        }
        public void setDisenabledRaceButtons() {
            pauseBtn.gameObject.SetActive (false);
            cameraBtn.gameObject.SetActive (false);
        }
        public void SetPosition(int position){
            // The field count is fixed at 4, so position 2 shows "2/4".
            positionField.text = position + "/4";
        }
        public void SetTimeField(float time){
            timeField.text = StringUtil.formatTime (time);
        }
        public void ShowFinishScreen()
        {
            finishScreen.SetActive(true);
            FinishScreenController finisScreen = finishScreen.GetComponent<FinishScreenController> ();
            finisScreen.ShowInfo ();
        }
        public void HideFinishScreen(){
            finishScreen.SetActive (false);
        }
        public void ShowPauseScreen()
        {
            PauseScreenController pScreen = pauseScreen.GetComponent<PauseScreenController> ();
            // The pause screen's own controller is called before the screen is shown, and again
            // before it is hidden, to switch its related objects off and back on.
            pScreen.disableObjests ();
            pauseScreen.SetActive(true);
        }
        public void HidePauseScreen(){
            PauseScreenController pScreen = pauseScreen.GetComponent<PauseScreenController> ();
            pScreen.enableObjects ();
            pauseScreen.SetActive(false);
        }
        void prepareUI()
        {
            pauseScreen.SetActive(false);
            finishScreen.SetActive (false);
        }
        bool IsFinishScreenInited()
        {
            if (pauseScreen == null)
            {
                return false;
            }
            return true;
        }
        int fromMPHToKPH(int speed){
            // Example: 60 / 0.62137 = 96.56, and the cast truncates it to 96.
            return (int)(speed / (0.62137));
        }
        void initFields(){
            GameObject userCarGO = GameObject.FindGameObjectWithTag(PlayerPrefWrapper.getChoosenCar());
            if (userCarGO) {
                userCar = userCarGO.GetComponent<RCCCarControllerV2> ();
            }
            roadPositionSystem = FindObjectOfType<RoadPositionSystem> ();
        }
        void updateSpeedometer(){
            if (userCar != null) {
                string speedType = PlayerPrefWrapper.getSpeedType ();
                // Only this exact string selects km/h; any other stored value shows mph.
                if (speedType.Equals ("SPPED_TYPE_KPH")) {
                    speedTextField.text = "" + (int)userCar.speed;
                    speedTextTypeField.text = "kmh";
                } else {
                    // userCar.speed is treated as km/h: 100 becomes 62.137, shown as 62 after
                    // truncation.
                    speedTextField.text = "" + (int)ConvertKilometersToMiles (userCar.speed);
                    speedTextTypeField.text = "mph";
                }
            } else {
                initFields ();
            }
        }
        void updatePosition(){
            // The position system's value is 0-based, so 1 is added and first place shows "1/4".
            SetPosition (roadPositionSystem.GetUserPosiition () + 1);
        }

        public static double ConvertMilesToKilometers(double miles)
        {
            return miles * 1.609344;
        }

        public static double ConvertKilometersToMiles(double kilometers)
        {
            return kilometers * 0.621371192;
        }

    }
}
