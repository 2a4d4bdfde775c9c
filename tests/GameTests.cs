/*
 * Drives the game scripts through the stub engine by stepping frames by hand with Run and reading
 * the public fields the scene builder filled. Every test gets a new instance, and its field
 * initializer reloads and starts the game scene. Tests therefore share no scene objects, but they
 * do share static state such as Time.timeScale, the frame count and the in-memory PlayerPrefs. The
 * expected numbers come from the fixed 0.02 second frame, so an enemy at speed 100 moves 2 units a
 * frame.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene as the example builds it, loaded and started, before the first night.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Runs before each test, so every test begins on a newly built scene before the first night,
    /// with timeScale at 0 until StartGame.
    /// </summary>
    ControlCam control = MenuTests.Load<ControlCam>("game");

    /// <summary>
    /// Looked up on each use, because the reloads inside a test replace the scene's GameManager.
    /// </summary>
    GameManager manager => Object.FindObjectOfType<GameManager>();

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Application.RunFrame();
    }

    /// <summary>
    /// The cameras have no parent, so their own flag says whether they are live.
    /// </summary>
    int[] ActiveCams() => Enumerable.Range(0, 7).Where(i => control.cam[i].activeSelf).ToArray();

    [Fact]
    public void GameStartLoadsProgressAndStatesSetTheTimeScale()
    {
        PlayerPrefs.SetInt("LevelCurrent", 3);
        // After the reload, GameManager reads the LevelCurrent just stored, because PlayerPrefs
        // stays in memory between loads.
        MenuTests.Load<ControlCam>("game", true);
        Assert.Equal(3, manager.playerInfo.LevelCurrent);
        Assert.Equal(GameManager.GameState.Play, manager.gameState);

        manager.ChangeState("Play");
        Assert.Equal(1, Time.timeScale);
        manager.ChangeState("Pause");
        Assert.Equal(0, Time.timeScale);
        manager.ChangeState("Lose");
        // After Lose, the unknown name "Nowhere" must change neither the state nor the time scale.
        manager.ChangeState("Nowhere");
        Assert.Equal(GameManager.GameState.Lose, manager.gameState);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WinShowsClampedStarsAndSavesThem()
    {
        // Five stars is above the limit, so the image shows stars3 and lvl2 saves 3; LevelEnded
        // becomes the level just won.
        manager.playerInfo.LevelCurrent = 2;
        manager.playerInfo.Star = 5;
        manager.Win();

        Assert.False(manager.screenGame.activeSelf);
        Assert.True(manager.screenWin.activeSelf);
        Assert.Equal("stars3", manager.screenWin.transform.Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(3, PlayerPrefs.GetInt("lvl2"));
        Assert.Equal(2, manager.playerInfo.LevelEnded);
        manager.Lose();
        Assert.True(manager.screenLose.activeSelf);
    }

    [Fact]
    public void WinKeepsBestStarsAndHighestLevel()
    {
        // A poorer result never overwrites a better one: 1 star against a saved 3 keeps 3, and
        // winning level 2 after LevelEnded 4 keeps 4.
        PlayerPrefs.SetInt("lvl2", 3);
        manager.playerInfo.LevelCurrent = 2;
        manager.playerInfo.LevelEnded = 4;
        manager.playerInfo.Star = 1;
        manager.Win();
        Assert.Equal(3, PlayerPrefs.GetInt("lvl2"));
        Assert.Equal(4, manager.playerInfo.LevelEnded);

        manager.playerInfo.LevelCurrent = 1;
        // A negative star count still writes the key, raised to 0.
        manager.playerInfo.Star = -1;
        manager.Win();
        Assert.True(PlayerPrefs.HasKey("lvl1"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl1"));
    }

    [Fact]
    public void LeavingSavesProgressAndLoadsTheScene()
    {
        manager.playerInfo.LevelEnded = 2;
        // LoadMenulLevel stores param_level 1 and LevelEnded. LoadMenu stores param_level 0 and
        // restores timeScale to 1, even from a pause.
        manager.LoadMenulLevel();
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("param_level"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelEnded"));

        MenuTests.Load<ControlCam>("game", true);
        Time.timeScale = 0;
        manager.LoadMenu();
        Assert.Equal(0, PlayerPrefs.GetInt("param_level"));
        Assert.Equal(1, Time.timeScale);

        MenuTests.Load<ControlCam>("game", true).StartGame();
        // The restart rebuilds the scene, so the ControlCam found by type is a new one at gameMode
        // 0, although StartGame had set 1.
        manager.LevelRestart();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(0, Object.FindObjectOfType<ControlCam>().gameMode);
    }

    [Fact]
    public void NightWaitsForStartGameAndKeepsTheClock()
    {
        Assert.Equal(0, Time.timeScale);
        Assert.True(control.nextBtn.activeSelf);

        // Half energy beforehand shows that StartGame refills the bar. Only camera 5, the door
        // view, stays on.
        control.energy.fillAmount = 0.5f;
        control.StartGame();
        Assert.Equal(1, control.gameMode);
        Assert.Equal(1, Time.timeScale);
        Assert.False(control.nextBtn.activeSelf);
        Assert.Equal(new[] { 5 }, ActiveCams());
        Assert.Equal(1, control.energy.fillAmount);
        control.timer = 6000;
        Run(1);
        Assert.Equal("4am", control.time.text);
    }

    [Fact]
    public void NightEndResetsTheEnemiesAndTheNextBringsThemBack()
    {
        control.StartGame();
        // Even with enemy 0 moved onto the office camera, a timer past 10000 ends the night in
        // that frame. Both enemies are then hidden, their markers shown and botspeed reset to 1.
        control.enemy[0].transform.position = control.cam[0].transform.position;
        control.timer = 10001;
        Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(control.nextBtn.activeSelf);
        for (int i = 0; i < 2; i++)
        {
            Assert.False(control.enemy[i].activeSelf);
            Assert.True(control.botspawn[i].activeSelf);
            Assert.Equal(1, control.enemy[i].GetComponent<Enemy>().botspeed);
        }

        // The next StartGame puts each enemy back at its saved enemyPos, and the frame after that
        // moves gameMode from 1 to 2.
        control.StartGame();
        for (int i = 0; i < 2; i++)
        {
            Assert.True(control.enemy[i].activeSelf);
            Assert.Equal(control.enemyPos[i], control.enemy[i].transform.position);
            Assert.False(control.botspawn[i].activeSelf);
        }
        Run(1);
        Assert.Equal(2, control.gameMode);
    }

    [Fact]
    public void NightFiveEndsInWin()
    {
        control.StartGame();
        // Night 5 is the last, so its end shows Win instead of the next button.
        control.gameMode = 5;
        control.timer = 10001;
        Run(1);

        Assert.True(control.Win.activeSelf);
        Assert.False(control.nextBtn.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EnergyDrainsByLightsAndDoorsUntilPowerOut()
    {
        control.StartGame();
        control.gameMode = 3;
        control.openDoorR();
        Run(100);
        // After 100 frames at night 3 with the right door closed: 1 − 0.002·3 − 2·0.002·3 = 1 −
        // 0.006 − 0.012 = 0.982. Zero energy then cuts to camera 6, the main view, and loses.
        Assert.Equal(1 - 0.002f * 3 - 2 * 0.002f * 3, control.energy.fillAmount, 4);

        control.energy.fillAmount = 0;
        Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { 6 }, ActiveCams());
        Assert.True(control.Lose.activeSelf);
    }

    [Fact]
    public void CamShowsOneCameraForEnergyUnlessOutOrCaught()
    {
        control.StartGame();
        // A switch costs 0.001 energy. With energy at 0, or with gameMode 10 after a catch, the
        // switch to camera 3 is refused, so camera 2 stays.
        control.Cam(2);
        Assert.Equal(new[] { 2 }, ActiveCams());
        Assert.Equal(2, control.activCam);
        Assert.Equal(1 - 0.001f, control.energy.fillAmount, 4);

        control.energy.fillAmount = 0;
        control.Cam(3);
        control.energy.fillAmount = 1;
        control.gameMode = 10;
        control.Cam(3);
        Assert.Equal(2, control.activCam);
        Assert.Equal(new[] { 2 }, ActiveCams());
    }

    [Fact]
    public void LightTogglesTheActiveCamerasSpot()
    {
        control.StartGame();
        // The door spot 5 starts on, so the first call turns it off. After Cam(1), spot 1 starts
        // off, so the same call turns it on.
        control.light();
        Assert.False(control.spot[5].activeSelf);
        control.Cam(1);
        control.light();
        Assert.True(control.spot[1].activeSelf);
    }

    [Fact]
    public void DoorsCloseAndOpenInTurnAndShowOnlyInTheDoorView()
    {
        control.StartGame();
        // Each door's first call closes it and the next call opens it. The door objects show only
        // while the door view is live.
        control.openDoorR();
        control.openDoorL();
        Assert.Equal("closedoor", control.doorRight.lastPlayed);
        Assert.Equal("closedoor", control.doorLeft.lastPlayed);
        control.openDoorR();
        Assert.Equal("opendoor", control.doorRight.lastPlayed);

        Run(1);
        Assert.True(control.doorR.activeSelf);
        control.Cam(1);
        Run(1);
        Assert.False(control.doorR.activeSelf);
        Assert.False(control.doorL.activeSelf);
    }

    [Fact]
    public void EnemyWalksUnwatchedAndFreezesInItsWatchedRoom()
    {
        control.StartGame();
        Transform first = control.enemy[0].transform, second = control.enemy[1].transform;
        Vector3 start = first.position;
        Run(1);
        // Watching room 1 freezes enemy 0, which spawned there, while enemy 1 in room 2 still
        // moves 2 units.
        Assert.Equal(2, (first.position - start).magnitude, 3);

        first.position = start;
        control.Cam(1);
        Vector3 other = second.position;
        Run(1);
        Assert.Equal(start, first.position);
        Assert.Equal(2, (second.position - other).magnitude, 3);
    }

    [Fact]
    public void EnemyTurnsInRoomAndSoundsNearACamera()
    {
        control.StartGame();
        Enemy enemy = control.enemy[0].GetComponent<Enemy>();
        AudioSource sound = enemy.GetComponent<AudioSource>();
        // At the door camera's point the scream plays. At (0,0,12), still in room5 but 7 units
        // from camera 5, it stops.
        enemy.transform.position = control.cam[5].transform.position;
        Run(1);
        Assert.True(sound.isPlaying);
        enemy.transform.position = new Vector3(0, 0, 12);
        Run(1);
        Assert.False(sound.isPlaying);

        enemy.speedMove = 0;
        // With speed 0 the enemy stays inside the lone "room" box, yet its heading must change
        // from one frame to the next.
        enemy.transform.position = new Vector3(0, 0, -60);
        Run(1);
        float heading = enemy.transform.eulerAngles.y;
        Run(1);
        Assert.NotEqual(heading, enemy.transform.eulerAngles.y);
    }

    [Fact]
    public void EnemyCatchesAtGameoverAndLoseFollows()
    {
        control.StartGame();
        // A catch sets gameMode 10, puts the enemy at a fixed point and forces camera 0. Lose
        // stays hidden for 200 more frames and shows on the 201st.
        control.enemy[0].transform.position = control.cam[0].transform.position;
        Run(1);
        Assert.Equal(10, control.gameMode);
        Assert.Equal(new Vector3(-1.4f, 1.5f, 3.7f), control.enemy[0].transform.position);
        Assert.Equal(new[] { 0 }, ActiveCams());
        Assert.Equal(0, control.activCam);

        Run(200);
        Assert.False(control.Lose.activeSelf);
        Run(1);
        Assert.True(control.Lose.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void NightLabelShowsTheCurrentNight()
    {
        Night night = Object.FindObjectOfType<Night>();
        control.StartGame();
        // Two StartGame calls reach night 2, so only Night2 of the six labels is active after a
        // frame.
        control.StartGame();
        Run(1);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 6).Where(i => night.night[i].activeSelf));
    }

    [Fact]
    public void ActiveFlickersThreeTimesEachTick()
    {
        active flicker = Object.FindObjectOfType<active>();
        // Starts one frame past a multiple of 300, with both flags cleared. The count then reads
        // 1, 3 and 5 after 1, 11 and 16 frames.
        while (Time.frameCount % 300 != 1)
            Run(1);
        flicker.activ = false;
        flicker.flash = false;
        Run(1);
        Assert.Equal(1, flicker.count);
        Run(10);
        Assert.Equal(3, flicker.count);
        Run(5);
        Assert.Equal(5, flicker.count);
        Assert.False(flicker.flash);
    }

    [Fact]
    public void WaterTileHandsEachRenderToReflectionAndWater()
    {
        // A second tile beside the scene's Water object carries its own PlanarReflection, which
        // the tile must pick up.
        GameObject own = new GameObject("Pond");
        own.AddComponent<Renderer>();
        PlanarReflection reflection = own.AddComponent<PlanarReflection>();
        WaterTile tile = own.AddComponent<WaterTile>();
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        // Debug writes to standard error, so that stream is captured for one frame. The camera at
        // (0,0,5) is camera 5, the only one active before StartGame.
        Console.SetError(log);
        Run(1);
        Console.SetError(error);

        Assert.Same(reflection, tile.reflection);
        Assert.Contains("PlanarReflection: WaterTile for the camera at (0.0, 0.0, 5.0)", log.ToString());
        Assert.Contains("WaterBase: WaterTile for the camera at (0.0, 0.0, 5.0)", log.ToString());
    }
}
