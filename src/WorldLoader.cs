/*
 * Spawns the race grid at startup: the player's chosen car and three random opponents, placed at
 * the child transforms of the object tagged "StartPossition". Start runs the steps in a fixed
 * order. The candidate pool is copied from userCars first and the spawn points are found. Then the
 * player car is created, and the opponents last, because they need the player car's data and its
 * prefab removed from the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Velnotia.PositionSystem;

public class WorldLoader : MonoBehaviour
{

    [Header("User cars")]
    [Space(5)]
    public GameObject[] userCars;

    private GameObject startPossition;
    /// <summary>
    /// GetComponentsInChildren includes the parent itself at index 0, so slots 1 to 3 take
    /// opponents and slot 4 takes the player. At least four child transforms are required.
    /// </summary>
    private Transform[] possition;
    private EnemyCarAttacher carAttacher;



    private List<GameObject> enemiesCar;

    private GameObject choosenUserCar;
    private GameObject userCarToInstantiate;
    private RoadPositionSystem roadPositionSystem;
    private Vector3 setUpRotation = new Vector3(0, 0, 0);

    void Start()
    {
        // Resets time to normal speed so the race moves even if timeScale was set to 0 before this
        // scene.
        Time.timeScale = 1;
        carAttacher = new EnemyCarAttacher();
        enemiesCar = copyArrayToList(userCars);
        getCarsPossition();
        setUpUserCar();
        setUpEnemiesCar();
    }
    void getCarsPossition(){
        startPossition = GameObject.FindGameObjectWithTag("StartPossition");
        possition = startPossition.GetComponentsInChildren<Transform>();
    }
    void setUpUserCar()
    {
        string choosenCarTag = PlayerPrefWrapper.getChoosenCar();
        foreach (GameObject car in userCars)
        {
            if (car.tag == choosenCarTag)
            {
                userCarToInstantiate = car;
                // If no prefab's tag matches the chosen car, nothing is spawned and choosenUserCar
                // stays null.
                choosenUserCar = (GameObject)Instantiate(car, possition[4].position, Quaternion.Euler(setUpRotation));
                // Removes the 7-character "(Clone)" that Instantiate appends. The name then
                // matches the prefab's, so the color and decal reloads read the same PlayerPrefs
                // keys the garage saved.
                choosenUserCar.name = choosenUserCar.name.Substring(0, choosenUserCar.name.Length - 7);
                choosenUserCar.GetComponent<CarColorController>().reloadColors();
                choosenUserCar.GetComponent<CarDecalController>().reloadDecals();
                carAttacher.makeItUserCar(choosenUserCar);
                break;
            }
        }
    }
    /// <summary>
    /// Sets up enemies car.
    /// </summary>
    void setUpEnemiesCar()
    {
        CarData userCarData = getCarData(choosenUserCar);
        enemiesCar.Remove(userCarToInstantiate);
        int numOfCars = 3;
        int userCarLevelUp = PlayerPrefWrapper.getLevelUpgrate(userCarToInstantiate.tag);
        roadPositionSystem = FindObjectOfType<RoadPositionSystem>();
        for (int i = 0; i < numOfCars; i++)
        {
            // Picks a random index from 0 to Count - 1. Each pick is removed below, so opponents
            // never repeat, and userCars needs at least four prefabs for three opponents.
            GameObject chosenCar = getElementById(Random.Range(0, enemiesCar.Count), enemiesCar);
            GameObject newCar = (GameObject)Instantiate(chosenCar, possition[i + 1].position, Quaternion.Euler(setUpRotation));
            // Upgrade level 3 makes opponents weaker, 2 makes them equal and below 2 makes them
            // stronger. A value above 3 matches none of these, so the car is spawned without
            // makeItEnemyWayPointedCar.
            if (userCarLevelUp == 3)
            {
                carAttacher.makeItEnemyWayPointedCar(newCar, userCarData, EnemyCarAttacher.PowerLevelComparedToUserCar.LESS);
            }
            if (userCarLevelUp == 2)
            {
                carAttacher.makeItEnemyWayPointedCar(newCar, userCarData, EnemyCarAttacher.PowerLevelComparedToUserCar.SAME);
            }
            if (userCarLevelUp < 2)
            {
                carAttacher.makeItEnemyWayPointedCar(newCar, userCarData, EnemyCarAttacher.PowerLevelComparedToUserCar.MORE);
            }
            enemiesCar.Remove(chosenCar);

        }
    }
    CarData getCarData(GameObject car)
    {
        // Data is loaded into the loader before it is read.
        car.GetComponent<CarDataLoader>().loadData();
        return car.GetComponent<CarDataLoader>().getCarData();
    }
    List<GameObject> copyArrayToList(GameObject[] userCars)
    {
        // The copy lets opponents be removed from the pool without changing the userCars array.
        List<GameObject> tempList = new List<GameObject>();
        for (int i = 0; i < userCars.Length; i++)
        {
            tempList.Add(userCars[i]);
        }
        return tempList;
    }

    GameObject getElementById(int index, List<GameObject> list)
    {
        GameObject pickedObject = null;
        int count = 0;
        foreach (GameObject obj in list)
        {
            // Walks to the index-th element and returns null when the index is past the end of the
            // list.
            if (count++ == index)
            {
                pickedObject = obj;
                break;
            }
        }
        return pickedObject;
    }


}
