/*
 * Sets the scene skybox at startup to a material loaded from Resources, picked at random from
 * three names.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {

    string[] skyBoxes   = { "Sky1","Sky2","Sky3"};


    void Start () {
        setUpSkyBox();
    }

    void setUpSkyBox()
    {
        RenderSettings.skybox = Resources.Load<Material>(getRandomSkyBox());
    }

    string getRandomSkyBox(){
        // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
        return skyBoxes [Random.Range (0, skyBoxes.Length)];
    }

}
