// The start. It does the engine's part for the game's scripts: builds the scenes' objects as Unity
// would load them, with their inspector fields set, runs frames, moves the cars as the physics would,
// calls the public methods as the game's buttons and screens would, and prints what the scripts did.
using System.Linq;
using System.Reflection;
using UIController;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Velnotia.PositionSystem;

public static class Example
{
    /// <summary>
    /// Runs three scenes in order on one shared PlayerPrefs store: the garage car's colours, an
    /// eight-second race with a pause and a finish, and the menu sounds. Engine.Reset clears the
    /// scene and Time between them but not the prefs, so the choices made by Choose reach the race.
    /// </summary>
    public static void Main()
    {
        // The garage: the player picks Car2, km/h and decal 1; Car2 has upgrade level 3.
        Choose("Car2", "SPPED_TYPE_KPH", 3, 1);
        // Torque and top speed are 0 because the garage car never drives. Its object is named
        // Car2, the prefix under which CarDecalController reads the saved decal.
        CarColorController garageCar = BuildCar("Car2", 0, 0).GetComponent<CarColorController>();
        // This first frame wakes and starts the car's scripts before their colour methods are
        // called.
        Engine.RunFrame();
        garageCar.saveCurrentColor();
        garageCar.setBodyColor(new Color(0, 0, 1, 1));
        Print("Garage: trying blue, body " + BodyColor(garageCar.gameObject));
        garageCar.RestoreColor();
        Print("Garage: restored, body " + BodyColor(garageCar.gameObject));
        garageCar.setBodyColor(new Color(1, 0, 0, 1));
        garageCar.setWheelColor(new Color(0.2f, 0.2f, 0.2f, 1));
        garageCar.saveColors();
        Print("Garage: saved, body " + BodyColor(garageCar.gameObject));

        // The race.
        Engine.Reset();
        WorldUIController hud = BuildRace();
        // RunFrame's loop wakes and starts, in this same frame, any objects that a Start creates,
        // before the cars are listed below.
        Engine.RunFrame();
        Print("Quality: level " + QualitySettings.GetQualityLevel() + ", texture limit " + QualitySettings.masterTextureLimit
            + ", antialiasing " + QualitySettings.antiAliasing + " (" + SystemInfo.systemMemorySize + " MB, " + SystemInfo.processorCount + " cores)");
        Print("Sky: " + RenderSettings.skybox.name);
        // Only active scene objects are found, so the four prefabs that MakePrefab took out are
        // skipped and only their copies print.
        foreach (RCCCarControllerV2 car in Object.FindObjectsOfType<RCCCarControllerV2>())
        {
            Print(car.name + " at " + car.transform.position + (car.canControl ? ", the player's" : ", AI") + ", torque " + car.engineTorque
                + ", top speed " + car.maxSpeed + ", body " + BodyColor(car.gameObject)
                + ", decal " + car.GetComponent<CarDecalController>().decals.First(d => d.activeSelf).name);
        }
        AudioController.playStartEngine();
        AudioController.playTheme();
        Object.FindObjectOfType<BackFadeController>().StartFadeOut();
        // Four passes of two seconds each, ending at seconds 2, 4, 6 and 8.
        for (int second = 2; second <= 8; second += 2)
        {
            Drive(2);
            PrintHud(hud);
            // The scrape comes after the second pass, four seconds into the race.
            if (second == 4)
            {
                // A scrape against the rail.
                AudioController.playSparks();
                Camera.main.GetComponent<CameraShaker>().shake();
                // A frame of 0.02 s lets the shaker's Update and coroutines run before the camera
                // is read; the second RunFrame below does the same after stopShaking.
                Engine.RunFrame();
                Print("Sparks: camera at " + Camera.main.transform.localPosition + ", sounds " + Playing());
                Camera.main.GetComponent<CameraShaker>().stopShaking();
                AudioController.stopSparks();
                Engine.RunFrame();
                Print("Camera back at " + Camera.main.transform.localPosition);
            }
        }
        // The only Image in the scene is the one on Back fade.
        Print("Fade: alpha " + Object.FindObjectOfType<Image>().color.a);

        hud.ShowPauseScreen();
        // If the pause screen sets Time.timeScale to 0, as PauseScreenController.disableObjests
        // does, RunFrame's deltaTime is 0. Drive then moves no car, and Time.time, which the lap
        // timer reads, stands still.
        Drive(1);
        PrintHud(hud);
        hud.HidePauseScreen();
        Drive(1);
        PrintHud(hud);

        hud.setDisenabledRaceButtons();
        hud.ShowFinishScreen();
        FinishScreenController finish = hud.finishScreen.GetComponent<FinishScreenController>();
        Print("Finish: place " + finish.positionText.text + ", time " + finish.timeText.text + ", race buttons shown: " + hud.pauseBtn.gameObject.activeSelf);
        AnalyticsController.registerLevel(3);
        AnalyticsController.registerPlayInterestial();
        AudioController.stopTheme();

        // Back in the menu.
        AudioController.playMenuSound();
        AudioController.playBtnClick();
        AudioController.playPopup();
        AudioController.playBuySound();
        AnalyticsController.registerTwitterLink();
        AnalyticsController.registerFacebookLink();
        Print("Menu: sounds " + Playing());
        AudioController.stopMenuSound();
        Print("Menu left: sounds " + Playing());
    }

    /// <summary>The player's choices, stored as the game's menus store them.</summary>
    public static void Choose(string carTag, string speedType, int upgradeLevel, int decal)
    {
        // PlayerPrefs is one static store for the whole run, so these values outlive Engine.Reset.
        PlayerPrefs.SetString(PlayerPrefWrapper.CHOOSEN_CAR_KEY, carTag);
        PlayerPrefs.SetString(PlayerPrefWrapper.SPEED_TYPE_KEY, speedType);
        // Each per-car key is the tag plus a suffix: for Car2 the keys are "Car2.LevelUpgrate" and
        // "Car2.decal".
        PlayerPrefs.SetInt(carTag + PlayerPrefWrapper.LEVEL_UPGRATE_KEY, upgradeLevel);
        PlayerPrefs.SetInt(carTag + CarDecalController.DECAL_KEY, decal);
    }

    /// <summary>
    /// The new GameObject joins the scene at once. The parent is set before the local position, so
    /// x and z are measured from the parent; y is always 0.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>A car with a white body and four wheels, its decals and its power figures.</summary>
    public static GameObject BuildCar(string tag, float torque, float maxSpeed)
    {
        GameObject car = Make(tag);
        car.tag = tag;
        CarColorController colors = car.AddComponent<CarColorController>();
        foreach (string part in new[] { "_carBody", "_wheel1", "_wheel2", "_wheel3", "_wheel4" })
        {
            // Substring(1) drops the field name's leading underscore, so the body child is named
            // carBody.
            MeshRenderer renderer = Add<MeshRenderer>(part.Substring(1), car.transform);
            renderer.sharedMaterial = new Material();
            renderer.sharedMaterial.SetColor(CarColorController.COLOR_SHADER_ARRT, new Color(1, 1, 1, 1));
            // GetField returns null when CarColorController has no private instance field with
            // exactly this name, and SetValue then throws, so the names above must match its
            // fields.
            typeof(CarColorController).GetField(part, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(colors, renderer);
        }
        // With decal 1 saved, Decal1 is the one that reloadDecals leaves active.
        car.AddComponent<CarDecalController>().decals = new[] { Make("Decal0", car.transform), Make("Decal1", car.transform), Make("Decal2", car.transform) };
        car.AddComponent<CarDataLoader>();
        RCCCarControllerV2 controller = car.AddComponent<RCCCarControllerV2>();
        controller.engineTorque = torque;
        controller.maxSpeed = maxSpeed;
        car.AddComponent<CarHandler>();
        return car;
    }

    /// <summary>The race scene, its four car prefabs Car1 to Car4 and its HUD.</summary>
    public static WorldUIController BuildRace()
    {
        GameObject cam = Make("Main Camera", null, 0, -10);
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShaker>();
        Add<Image>("Back fade").gameObject.AddComponent<BackFadeController>();
        Add<AutoQualityController>("Auto quality");
        Add<WeatherController>("Weather");
        Transform sounds = Add<AudioManager>("Audio").transform;
        // AudioManager finds a sound by its object's name, so each source sits on its own child of
        // Audio, named by its key.
        foreach (string key in new[] { "MenuMusic", "BtnClick", "PopUp", "StartEngine", "buy", "theme", "SparksDemo" })
        {
            Add<AudioSource>(key, sounds);
        }
        Transform road = Add<RoadPositionSystem>("Road").transform;
        // Fifty road points, 10 apart along z from 0 to 490; RoadPositionSystem measures progress
        // from the nearest of them.
        for (int i = 0; i < 50; i++)
        {
            Make("Point" + i, road, 0, i * 10);
        }
        GameObject start = Make("StartPossition");
        start.tag = "StartPossition";
        for (int i = 1; i <= 4; i++)
        {
            // i % 2 * 4 - 2 alternates x between 2 and -2, and z drops by 2 for each car, giving
            // markers at (2, 8), (-2, 6), (2, 4) and (-2, 2).
            Make("Marker" + i, start.transform, i % 2 * 4 - 2, 10 - 2 * i);
        }
        GameObject[] cars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Car1 to Car4 get torque 20, 25, 30 and 35 and top speed 160, 180, 200 and 220.
            cars[i] = BuildCar("Car" + (i + 1), 20 + 5 * i, 160 + 20 * i);
            // Each car and its children leave the scene, so only the copies made from them run and
            // can be found.
            Engine.MakePrefab(cars[i]);
        }
        Add<WorldLoader>("World loader").userCars = cars;

        WorldUIController hud = Add<WorldUIController>("HUD");
        hud.timeField = Add<Text>("Time", hud.transform);
        hud.positionField = Add<Text>("Position", hud.transform);
        hud.speedTextField = Add<Text>("Speed", hud.transform);
        hud.speedTextTypeField = Add<Text>("Speed type", hud.transform);
        hud.pauseBtn = Add<Button>("Pause button", hud.transform);
        hud.cameraBtn = Add<Button>("Camera button", hud.transform);
        GameObject stats = Make("User stats");
        stats.AddComponent<UserStatsController>();
        Add<TextMesh>("Stats text", stats.transform);
        PauseScreenController pause = Add<PauseScreenController>("Pause screen", hud.transform);
        // Pausing hides the speed text and the whole stats object, which is the parent of the only
        // TextMesh.
        pause.objectsToDisable = new[] { hud.speedTextField.gameObject, stats };
        hud.pauseScreen = pause.gameObject;
        FinishScreenController finish = Add<FinishScreenController>("Finish screen", hud.transform);
        finish.positionText = Add<Text>("Place", finish.transform);
        finish.timeText = Add<Text>("Result time", finish.transform);
        hud.finishScreen = finish.gameObject;
        return hud;
    }

    /// <summary>
    /// Runs frames of 0.1 s and moves the cars as the physics would: each speeds up by its torque, in
    /// km/h a second, to its top speed, straight down the road.
    /// </summary>
    public static void Drive(float seconds)
    {
        // Ten frames per requested second, so Drive(2) runs 20 frames.
        for (int frame = 0; frame < seconds * 10; frame++)
        {
            Engine.RunFrame(0.1f);
            foreach (RCCCarControllerV2 car in Object.FindObjectsOfType<RCCCarControllerV2>())
            {
                // Speed rises by torque times deltaTime and is kept between 0 and the top speed.
                // At torque 25 and 0.1 s per frame, a car gains 2.5 km/h a frame and reaches 50
                // km/h after 2 s. Every car moves this way, whatever its canControl or AIDriving.
                car.speed = Mathf.Clamp(car.speed + car.engineTorque * Time.deltaTime, 0, car.maxSpeed);
                // Dividing by 3.6 turns km/h into units per second: at 50 km/h, a frame of 0.1 s
                // moves a car about 1.39 along z.
                car.transform.position += new Vector3(0, 0, car.speed / 3.6f * Time.deltaTime);
            }
        }
    }

    public static Color BodyColor(GameObject car)
    {
        // GetComponentInChildren checks the car itself first, which has no MeshRenderer, then its
        // children in order, so it takes the body. material is that renderer's own copy of its
        // shared material, made on first use.
        return car.GetComponentInChildren<MeshRenderer>().material.GetColor(CarColorController.COLOR_SHADER_ARRT);
    }

    static void PrintHud(WorldUIController hud)
    {
        // The time comes from the lap timer of the first active object tagged Car2.
        hud.SetTimeField(GameObject.FindGameObjectWithTag("Car2").GetComponent<CarHandler>().Timer.getCurretLapTime());
        // While paused, the stats object is hidden, so FindObjectOfType gives null, the ?. chain
        // yields null and the stats part prints empty. Newlines are replaced so each HUD line
        // stays on one line.
        Print("HUD: " + hud.speedTextField.text + " " + hud.speedTextTypeField.text + ", place " + hud.positionField.text + ", time " + hud.timeField.text
            + (hud.pauseScreen.activeSelf ? ", paused" : "") + "; stats: " + Object.FindObjectOfType<TextMesh>()?.text.Replace('\n', ' '));
    }

    static string Playing()
    {
        // The names of the active sound objects whose source is playing, joined by commas; an
        // empty string when none are playing.
        return string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.name));
    }

    static void Print(string line)
    {
        System.Console.WriteLine(line);
    }
}
