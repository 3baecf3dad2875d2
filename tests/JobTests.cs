using System.IO;
using System.Linq;
using UIController;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Xunit;

// The engine stand-in keeps the scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job as the example runs it: the scene it builds, the frames and the button presses.
/// </summary>
public class JobTests
{
    /// <summary>
    /// WHITE is the body colour a car shows when no colour has been saved for its name. RED is what
    /// the tests save or set.
    /// </summary>
    static readonly Color WHITE = new Color(1, 1, 1, 1);
    static readonly Color RED = new Color(1, 0, 0, 1);

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. Clearing
    /// PlayerPrefs keeps a colour saved by one test from loading in another.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>The race with Car2 chosen and its decal 1, after its first frame.</summary>
    static WorldUIController Race(int upgradeLevel = 2, string speedType = "SPPED_TYPE_KPH")
    {
        // The trailing 1 is the decal index, which the race test expects to appear as the single
        // active "Decal1".
        Example.Choose("Car2", speedType, upgradeLevel, 1);
        WorldUIController hud = Example.BuildRace();
        Engine.RunFrame();
        return hud;
    }

    static GameObject UserCar()
    {
        // The chosen car is found by its tag. The race test asserts that the three rivals are
        // tagged Car1, Car3 and Car4, so "Car2" matches the user's car only.
        return GameObject.FindGameObjectWithTag("Car2");
    }

    static bool Playing(string key)
    {
        // Single throws when no source, or more than one, has the name. Playing the menu sound
        // twice must therefore still leave one "MenuMusic" source.
        return Object.FindObjectsOfType<AudioSource>().Single(s => s.name == key).isPlaying;
    }

    /// <summary>
    /// Rivals scale with the upgrade level. At level 3, torque is 25 * 0.9 = 22.5 and max speed is
    /// 180 * 0.9 = 162. At level 1 they are 27.5 and 198.
    /// </summary>
    [Theory]
    [InlineData(3, 0.9f)]
    [InlineData(2, 1f)]
    [InlineData(1, 1.1f)]
    public void RaceSetUpSpawnsTheChosenCarAndThreeRivalsMatchedToItsUpgradeLevel(int upgradeLevel, float factor)
    {
        // The garage paints Car2 red.
        CarColorController garageCar = Example.BuildCar("Car2", 0, 0).GetComponent<CarColorController>();
        Engine.RunFrame();
        garageCar.setBodyColor(RED);
        garageCar.saveColors();
        // The scene is reset between garage and race, but PlayerPrefs are not. The red asserted on
        // the race car can only come from what saveColors stored.
        Engine.Reset();

        Race(upgradeLevel);
        Transform markers = GameObject.FindGameObjectWithTag("StartPossition").transform;
        GameObject user = UserCar();
        Assert.Equal("Car2", user.name);
        // The user starts on the fourth marker, child 3. The rivals take children 0 to 2.
        Assert.Equal(markers.GetChild(3).position, user.transform.position);
        Assert.Equal(RED, Example.BodyColor(user));
        Assert.Equal(new[] { "Decal1" }, user.GetComponent<CarDecalController>().decals.Where(d => d.activeSelf).Select(d => d.name));
        Assert.True(user.GetComponent<RCCCarControllerV2>().canControl);

        RCCCarControllerV2[] rivals = Object.FindObjectsOfType<RCCCarControllerV2>().Where(c => c.gameObject != user).ToArray();
        Assert.Equal(new[] { "Car1", "Car3", "Car4" }, rivals.Select(c => c.gameObject.tag).OrderBy(t => t));
        // Both sides are sorted by z, so the order in which rivals fill the three markers doesn't
        // matter.
        Assert.Equal(Enumerable.Range(0, 3).Select(i => markers.GetChild(i).position).OrderBy(p => p.z),
            rivals.Select(c => c.transform.position).OrderBy(p => p.z));
        foreach (RCCCarControllerV2 rival in rivals)
        {
            Assert.True(rival.AIDriving && !rival.canControl);
            Assert.Equal(25 * factor, rival.engineTorque, 3);
            Assert.Equal(180 * factor, rival.maxSpeed, 3);
        }
    }

    [Theory]
    [InlineData("SPPED_TYPE_KPH", "100", "kmh")]
    [InlineData("SPPED_TYPE_MPH", "62", "mph")]
    public void HudShowsTheSpeedInTheStoredUnitAndThePlace(string speedType, string speed, string unit)
    {
        // The user starts on the last marker, so the place reads 4/4 before anyone moves.
        WorldUIController hud = Race(2, speedType);
        Assert.Equal("4/4", hud.positionField.text);
        UserCar().GetComponent<RCCCarControllerV2>().speed = 100;
        // Moving the car 20 along z puts it ahead of every rival, so the place becomes 1/4. At
        // speed 100, KPH shows "100" and MPH shows "62", the rounded mile figure.
        UserCar().transform.position += new Vector3(0, 0, 20);
        Engine.RunFrame();
        Assert.Equal(speed, hud.speedTextField.text);
        Assert.Equal(unit, hud.speedTextTypeField.text);
        Assert.Equal("1/4", hud.positionField.text);
    }

    [Fact]
    public void PauseStopsTheLapTimeThatTheStatsAndTheFinishScreenShow()
    {
        WorldUIController hud = Race();
        TextMesh stats = Object.FindObjectOfType<TextMesh>();
        CarHandler.LapTimer timer = UserCar().GetComponent<CarHandler>().Timer;
        Example.Drive(2);
        float lap = timer.getCurretLapTime();
        Assert.Equal(2, lap, 3);
        // The stats text is the formatted lap time, a newline and the place.
        Assert.Equal(StringUtil.formatTime(lap) + "\n4/4", stats.text);
        // 83.456 seconds is 1 minute 23.456 seconds. It shows as "01:23.45": the hundredths are
        // cut off, not rounded up to 46.
        Assert.Equal("01:23.45", StringUtil.formatTime(83.456f));

        // Pausing hides the stats and freezes the lap timer. The second of driving while paused
        // leaves the time unchanged.
        hud.ShowPauseScreen();
        Assert.True(hud.pauseScreen.activeSelf);
        Assert.False(stats.gameObject.activeInHierarchy);
        Example.Drive(1);
        Assert.Equal(lap, timer.getCurretLapTime());
        hud.HidePauseScreen();
        Assert.False(hud.pauseScreen.activeSelf);
        Assert.True(stats.gameObject.activeInHierarchy);
        Example.Drive(1);
        // Only the second driven after unpausing counts, so the time is the 2 seconds from before
        // plus 1.
        Assert.Equal(lap + 1, timer.getCurretLapTime(), 3);

        // The finish screen's time must equal the HUD time field, so the field is filled before
        // the screen is shown.
        hud.SetTimeField(timer.getCurretLapTime());
        hud.ShowFinishScreen();
        FinishScreenController finish = hud.finishScreen.GetComponent<FinishScreenController>();
        Assert.True(hud.finishScreen.activeSelf);
        Assert.Equal("4/4", finish.positionText.text);
        Assert.Equal(hud.timeField.text, finish.timeText.text);
        Assert.Equal(StringUtil.formatTime(timer.getCurretLapTime()), finish.timeText.text);

        hud.setDisenabledRaceButtons();
        Assert.False(hud.pauseBtn.gameObject.activeSelf || hud.cameraBtn.gameObject.activeSelf);
        hud.setEnabledRaceButtons();
        Assert.True(hud.pauseBtn.gameObject.activeSelf && hud.cameraBtn.gameObject.activeSelf);
    }

    [Fact]
    public void CarColoursAreSavedUnderTheCarsNameLoadedAtAwakeAndReloadAndRestoredFromTheSnapshot()
    {
        CarColorController car = Example.BuildCar("Car1", 0, 0).GetComponent<CarColorController>();
        Engine.RunFrame();
        // The snapshot taken here is still white. RestoreColor after the red paint brings white
        // back.
        car.saveCurrentColor();
        car.setBodyColor(RED);
        car.RestoreColor();
        Assert.Equal(WHITE, Example.BodyColor(car.gameObject));

        Color grey = new Color(0.5f, 0.5f, 0.5f, 1);
        car.setBodyColor(RED);
        car.setWheelColor(grey);
        car.setBodyReflection(grey);
        car.saveColors();
        // Colours load when a car is first built, after its frame. The new Car1 gets the saved
        // red, while Car3 has nothing saved and stays white.
        GameObject same = Example.BuildCar("Car1", 0, 0);
        GameObject other = Example.BuildCar("Car3", 0, 0);
        Engine.RunFrame();
        Assert.Equal(RED, Example.BodyColor(same));
        MeshRenderer[] parts = same.GetComponentsInChildren<MeshRenderer>();
        // The first renderer carries the body reflection colour, and the rest are wheels holding
        // the wheel colour.
        Assert.Equal(grey, parts[0].material.GetColor(CarColorController.REFLECTION_SHADER_ARRT));
        Assert.All(parts.Skip(1), wheel => Assert.Equal(grey, wheel.material.GetColor(CarColorController.COLOR_SHADER_ARRT)));
        Assert.Equal(WHITE, Example.BodyColor(other));
        // Reloading reads under the object's current name. Renaming Car3 to Car1 makes it pick up
        // Car1's red.
        other.name = "Car1";
        other.GetComponent<CarColorController>().reloadColors();
        Assert.Equal(RED, Example.BodyColor(other));
    }

    [Fact]
    public void SoundsPlayAndStopThroughTheAudioManager()
    {
        Race();
        // A second playMenuSound call must leave the music playing, not stopped or duplicated.
        AudioController.playMenuSound();
        AudioController.playMenuSound();
        AudioController.playTheme();
        AudioController.playBtnClick();
        Assert.True(Playing("MenuMusic") && Playing("theme") && Playing("BtnClick"));
        AudioController.stopMenuSound();
        AudioController.stopTheme();
        Assert.False(Playing("MenuMusic") || Playing("theme"));
    }

    /// <summary>
    /// Each row is cores, memory in MB, then the expected quality level, texture limit and
    /// anti-aliasing. For example, 1 core with 499 MB expects level 1, limit 2 and 2x
    /// anti-aliasing.
    /// </summary>
    [Theory]
    [InlineData(3, 2048, 0, 0, 8)]
    [InlineData(2, 1000, 1, 1, 8)]
    [InlineData(1, 499, 1, 2, 2)]
    public void AutoQualityFollowsTheDevicesMemoryAndCores(int cores, int memory, int level, int textureLimit, int antiAliasing)
    {
        SystemInfo.processorCount = cores;
        SystemInfo.systemMemorySize = memory;
        Example.Make("Auto quality").AddComponent<AutoQualityController>();
        Engine.RunFrame();
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
        Assert.Equal(antiAliasing, QualitySettings.antiAliasing);
    }

    [Fact]
    public void FadesMoveTheAlphaAtTheirSpeedAndStopAtTheEnds()
    {
        Image image = Example.Make("Fade").AddComponent<Image>();
        image.color = new Color(1, 1, 1, 0.5f);
        BackFadeController fade = image.gameObject.AddComponent<BackFadeController>();
        fade.maxAlpha = 0.7f;
        Image capped = Example.Make("Capped fade").AddComponent<Image>();
        capped.color = new Color(1, 1, 1, 0.4f);
        BackFadeController cappedFade = capped.gameObject.AddComponent<BackFadeController>();
        // With initialIsMax, the starting alpha of 0.4 becomes the ceiling. Fading back in after
        // fading out stops there.
        cappedFade.initialIsMax = true;
        // A zero-length frame lets both components start without moving any alpha.
        Engine.RunFrame(0);

        fade.StartFadeIn();
        // From 0.5, half a second of fading in gives 0.65, so alpha changes at 0.3 per second. The
        // next second would reach 0.95 but stops at maxAlpha 0.7.
        Engine.RunFrame(0.5f);
        Assert.Equal(0.65f, image.color.a, 4);
        Engine.RunFrame(1);
        Assert.Equal(0.7f, image.color.a, 4);
        fade.StartFadeOut();
        // Five seconds of fading out would go far below zero, so alpha stops at 0.
        Engine.RunFrame(5);
        Assert.Equal(0, image.color.a);

        cappedFade.StartFadeOut();
        Engine.RunFrame(1);
        cappedFade.StartFadeIn();
        Engine.RunFrame(5);
        Assert.Equal(0.4f, capped.color.a, 4);
    }

    [Fact]
    public void ShakeMovesTheMainCameraUntilStoppedThenPutsItBack()
    {
        GameObject cam = Example.Make("Main Camera", null, 3, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraShaker shaker = cam.AddComponent<CameraShaker>();
        Engine.RunFrame();
        shaker.shake();
        // Ten frames are sampled while shaking. Each offset on x and y must stay within magnitude
        // of the rest position (3, 0, -10), and z must not move.
        Vector3[] shaken = Enumerable.Range(0, 10).Select(i => { Engine.RunFrame(); return cam.transform.localPosition; }).ToArray();
        Assert.All(shaken, p => Assert.True(System.Math.Abs(p.x - 3) <= shaker.magnitude && System.Math.Abs(p.y) <= shaker.magnitude && p.z == -10));
        // At least two samples must differ, so a camera that never moves fails.
        Assert.True(shaken.Distinct().Count() > 1);
        shaker.stopShaking();
        Engine.RunFrame();
        Assert.Equal(new Vector3(3, 0, -10), cam.transform.localPosition);
    }

    [Fact]
    public void WeatherGivesTheRaceOneOfTheThreeSkies()
    {
        // The sky is cleared first so that a skybox left from an earlier test cannot satisfy the
        // check.
        RenderSettings.skybox = null;
        Example.Make("Weather").AddComponent<WeatherController>();
        Engine.RunFrame();
        Assert.Contains(RenderSettings.skybox.name, new[] { "Sky1", "Sky2", "Sky3" });
    }

    [Fact]
    public void AnalyticsSendsEachDesignEventWithTheLevelAsItsValue()
    {
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        // Console output is captured to read the analytics events. It is restored in finally, so a
        // throwing call can't leave later output redirected.
        System.Console.SetOut(log);
        try
        {
            AnalyticsController.registerLevel(7);
            AnalyticsController.registerPlayInterestial();
            AnalyticsController.registerTwitterLink();
            AnalyticsController.registerFacebookLink();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // The prefix is stripped from each line. Only the level event carries a value, "LevelDone
        // = 7", and the other three send bare names.
        Assert.Equal(new[] { "LevelDone = 7", "WatchInterestial", "GotoTwitter", "GotoFacebook" },
            log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("GameAnalytics design event: ", "").Trim()));
    }
}
