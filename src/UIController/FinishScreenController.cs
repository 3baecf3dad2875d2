using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Velnotia.PositionSystem;

namespace UIController
{
    /// <summary>
    /// The finish screen: the player's race place and time. The texts are assigned in the inspector.
    /// </summary>
    public class FinishScreenController : MonoBehaviour
    {
        public Text positionText;
        public Text timeText;

        public void ShowInfo()
        {
            GameObject userCar = GameObject.FindGameObjectWithTag(PlayerPrefWrapper.getChoosenCar());
            positionText.text = (FindObjectOfType<RoadPositionSystem>().GetUserPosiition() + 1) + "/4";
            timeText.text = StringUtil.formatTime(userCar.GetComponent<CarHandler>().Timer.getCurretLapTime());
        }
    }
}
