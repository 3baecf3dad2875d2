using UnityEngine;

namespace UIController
{
    /// <summary>
    /// The pause screen: while it shows, the game stops and the objects assigned in the inspector
    /// are hidden.
    /// </summary>
    public class PauseScreenController : MonoBehaviour
    {
        public GameObject[] objectsToDisable;

        public void disableObjests()
        {
            foreach (GameObject obj in objectsToDisable)
            {
                obj.SetActive(false);
            }
            // WorldLoader sets it back to 1 for the next race.
            Time.timeScale = 0;
        }
        public void enableObjects()
        {
            foreach (GameObject obj in objectsToDisable)
            {
                obj.SetActive(true);
            }
            Time.timeScale = 1;
        }
    }
}
