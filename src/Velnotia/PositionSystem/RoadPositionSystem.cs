using UnityEngine;

namespace Velnotia.PositionSystem
{
    /// <summary>
    /// Ranks the race cars by how far along the road each has got. The road is this object's child
    /// points, in order.
    /// </summary>
    public class RoadPositionSystem : MonoBehaviour
    {
        /// <summary>
        /// Zero-based: 0 when no car is ahead of the player's.
        /// </summary>
        public int GetUserPosiition()
        {
            GameObject userCar = GameObject.FindGameObjectWithTag(PlayerPrefWrapper.getChoosenCar());
            float userProgress = getProgress(userCar.transform.position);
            int position = 0;
            foreach (RCCCarControllerV2 car in FindObjectsOfType<RCCCarControllerV2>())
            {
                if (getProgress(car.transform.position) > userProgress)
                {
                    position++;
                }
            }
            return position;
        }

        float getProgress(Vector3 carPosition)
        {
            // The index of the nearest point, and of two cars at the same point the one nearer the
            // next point is ahead: the fraction stays below the next index.
            int nearest = 0;
            float nearestDistance = Vector3.Distance(carPosition, transform.GetChild(0).position);
            for (int i = 1; i < transform.childCount; i++)
            {
                float distance = Vector3.Distance(carPosition, transform.GetChild(i).position);
                if (distance < nearestDistance)
                {
                    nearest = i;
                    nearestDistance = distance;
                }
            }
            float toNext = 0;
            if (nearest + 1 < transform.childCount)
            {
                toNext = Vector3.Distance(carPosition, transform.GetChild(nearest + 1).position);
            }
            return nearest + 1f / (1f + toNext);
        }
    }
}
