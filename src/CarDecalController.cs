using UnityEngine;

/// <summary>
/// Shows the decal saved for this car, under a PlayerPrefs key prefixed with the GameObject's name,
/// and hides the others.
/// </summary>
public class CarDecalController : MonoBehaviour {

    public const string DECAL_KEY = ".decal";

    public GameObject[] decals;

    public void reloadDecals()
    {
        // A missing key reads as 0, the first decal.
        int saved = PlayerPrefs.GetInt(name + DECAL_KEY);
        for (int i = 0; i < decals.Length; i++)
        {
            decals[i].SetActive(i == saved);
        }
    }
}
