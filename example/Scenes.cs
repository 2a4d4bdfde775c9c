/*
 * Builds the menu and game scenes in code and registers the builder methods under the names
 * LoadLevel uses. LoadLevel clears the scene before each builder runs, so every load makes fresh
 * objects. The builders fill the scripts' public fields directly with the objects they create.
 * Make and Box add objects to whichever scene is being built. Positions are world positions, so a
 * parent never offsets its children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes that the editor would hold, built in code. Sprites and clips are blank
/// placeholders with names.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Application.levels["menu"] = Menu;
        Application.levels["game"] = Game;
    }

    static void Menu()
    {
        new GameObject("StartMenu").AddComponent<StartMenu>();
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        menu.MainMenu = new GameObject("MainMenu").AddComponent<RectTransform>();
        menu.LevelMenu = new GameObject("LevelMenu").AddComponent<RectTransform>();
        // Five sprites named stars0 to stars4, with the last renamed "locked".
        menu.star = Sprites(5);
        menu.star[4].name = "locked";
        menu.blocked = new Sprite { name = "blocked" };
        menu.playerInfo.LevelMax = 5;
        // Buttons Level1 to Level5 each get a child "Image" and a child "Text" holding the
        // button's number; they sit under LevelMenu in the hierarchy only.
        menu.lvlButton = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            menu.lvlButton[i] = Make("Level" + (i + 1), menu.LevelMenu);
            menu.lvlButton[i].AddComponent<Image>().sprite = new Sprite { name = "button" };
            Make("Image", menu.lvlButton[i].transform).AddComponent<Image>();
            Make("Text", menu.lvlButton[i].transform).AddComponent<Text>().text = "" + (i + 1);
        }
        menu.textLoading = new GameObject("Loading");
        Text loading = menu.textLoading.AddComponent<Text>();
        loading.text = "Loading...";
        // The loading label exists from the start, but its Text is disabled.
        loading.enabled = false;
    }

    /// <summary>
    /// The office is at the origin inside the "gameover" box, and "room5", watched by the door view,
    /// lies around it. Cameras 1 to 4 stand in rooms "room1" to "room4", 0 is the office camera
    /// and 6 the main view. Only the door's light is on.
    /// </summary>
    static void Game()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.screenGame = new GameObject("ScreenGame");
        // Pause, win and lose screens start inactive, and only ScreenGame is on.
        manager.screenPause = Make("ScreenPause", null, false);
        manager.screenWin = Make("ScreenWin", null, false);
        Make("Image", manager.screenWin.transform).AddComponent<Image>();
        manager.screenLose = Make("ScreenLose", null, false);
        // Four sprites, stars0 to stars3, for the win screen's Image.
        manager.star = Sprites(4);

        ControlCam control = new GameObject("ControlCam").AddComponent<ControlCam>();
        control.gameObject.AddComponent<AudioSource>();
        control.cam_switch = new AudioClip { name = "cam_switch" };
        control.deltaEnergy = 0.002f;
        // Camera i and spot i both stand at at[i]. Index 0 is the office at the origin, indexes 1
        // to 4 are 100 units out, 5 is the door view 5 ahead, and 6 is the main view 1 behind.
        Vector3[] at = { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(-100, 0, 0), new Vector3(100, 0, 100),
            new Vector3(-100, 0, 100), new Vector3(0, 0, 5), new Vector3(0, 0, -1) };
        control.cam = new GameObject[7];
        control.spot = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Only camera 5 and spot 5 start active. Each camera also carries a 1-unit trigger
            // box, so rays and enemies can touch it.
            control.cam[i] = Make("Camera", null, i == 5, at[i]);
            control.cam[i].AddComponent<Camera>();
            control.cam[i].AddComponent<Collider>().isTrigger = true;
            control.spot[i] = Make("Spot" + i, null, i == 5, at[i]);
            control.spot[i].AddComponent<Light>();
            // Rooms 1 to 5 are 30-wide trigger boxes centred on their cameras. room5 at (0,0,5)
            // spans z from -10 to 20 and x from -15 to 15, so it holds the office and the gameover
            // box.
            if (i >= 1 && i <= 5)
                Box("room" + i, at[i], 30);
        }
        // A lone 10-wide trigger named "room", spanning z from -65 to -55, well away from every
        // camera.
        Box("room", new Vector3(0, 0, -60), 10);
        // The gameover box spans -4 to 4 around the origin, so the office camera lies inside it.
        Box("gameover", at[0], 8);
        control.energy = new GameObject("Energy").AddComponent<Image>();
        control.nextBtn = new GameObject("Next");
        control.Win = Make("Win", null, false);
        control.Lose = Make("Lose", null, false);
        control.time = new GameObject("Time").AddComponent<Text>();
        control.doorR = new GameObject("DoorRight");
        control.doorRight = control.doorR.AddComponent<Animation>();
        control.doorL = new GameObject("DoorLeft");
        control.doorLeft = control.doorL.AddComponent<Animation>();

        // Spawn points sit 2 units from cameras 1 and 2, inside rooms 1 and 2. The botspawn
        // markers share these points and start inactive.
        Vector3[] spawn = { new Vector3(102, 0, 2), new Vector3(-102, 0, 2) };
        control.enemy = new GameObject[2];
        control.botspawn = new GameObject[2];
        control.enemyPos = new Vector3[2];
        for (int i = 0; i < 2; i++)
        {
            control.enemy[i] = Make("Enemy" + (i + 1), null, true, spawn[i]);
            Enemy enemy = control.enemy[i].AddComponent<Enemy>();
            enemy.controlCam = control;
            enemy.scream = new AudioClip { name = "scream" };
            // At the fixed 0.02 seconds a frame, speed 100 is the 2 units a frame the tests
            // measure.
            enemy.speedMove = 100;
            // The controller is a 1-unit box, and trigger messages for it go to the Enemy script
            // on the same object.
            control.enemy[i].AddComponent<CharacterController>();
            control.enemy[i].AddComponent<AudioSource>();
            control.botspawn[i] = Make("Botspawn" + (i + 1), null, false, spawn[i]);
        }

        Night night = new GameObject("Night").AddComponent<Night>();
        night.controlCam = control;
        night.night = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            night.night[i] = Make("Night" + i, night.transform);
            // Labels Night0 to Night5 are children of the Night object.
            night.night[i].AddComponent<Text>().text = "Night " + i;
        }

        active flicker = new GameObject("active").AddComponent<active>();
        flicker.cur = Make("Flicker", flicker.transform);
        flicker.cur.AddComponent<Renderer>();

        GameObject water = new GameObject("Water");
        // PlanarReflection and WaterBase sit on the parent. Only the child has a Renderer, so only
        // the child's WaterTile receives OnWillRenderObject.
        water.AddComponent<PlanarReflection>();
        water.AddComponent<WaterBase>();
        GameObject tile = Make("WaterTile", water.transform);
        tile.AddComponent<Renderer>();
        tile.AddComponent<WaterTile>();
    }

    /// <summary>
    /// Position is set after the parent, so the given point is the world position. The defaults
    /// give an active object at the origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    static void Box(string name, Vector3 position, float size)
    {
        Collider box = Make(name, null, true, position).AddComponent<Collider>();
        // The height is always 4, so every box spans y from -2 to 2 around its position.
        box.size = new Vector3(size, 4, size);
        box.isTrigger = true;
    }

    static Sprite[] Sprites(int n)
    {
        Sprite[] sprites = new Sprite[n];
        for (int i = 0; i < n; i++)
            sprites[i] = new Sprite { name = "stars" + i };
        return sprites;
    }
}
