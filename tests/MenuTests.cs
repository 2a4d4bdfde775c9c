/*
 * Drives the menu scene through Load, which clears saved progress unless told not to, registers
 * scenes, loads one, runs a single frame and returns the first object of the asked type. Tests
 * that seed PlayerPrefs do so before loading and pass keepPrefs true. They then check panel
 * positions, star sprites and which levels the menu lets load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu scene as the example builds it. The engine's state is static, so nothing runs in
/// parallel, and each test starts with no saved progress but what it sets.
/// </summary>
public class MenuTests
{
    public static T Load<T>(string scene, bool keepPrefs = false) where T : Object
    {
        // Tests that seed keys themselves pass true, or their values would be wiped here.
        if (!keepPrefs)
            PlayerPrefs.DeleteAll();
        Scenes.Register();
        Application.LoadLevel(scene);
        Application.RunFrame();
        return Object.FindObjectOfType<T>();
    }

    static Sprite Stars(MenuManager menu, int button)
    {
        // Reads the sprite on the button's child named "Image". Tests compare its name, such as
        // "stars0" or "locked", or expect null.
        return menu.lvlButton[button].transform.FindChild("Image").GetComponent<Image>().sprite;
    }

    [Fact]
    public void StartButtonLoadsGame()
    {
        Load<StartMenu>("menu").Start_btn();

        Assert.Equal("game", Application.loadedLevelName);
        Assert.NotNull(Object.FindObjectOfType<ControlCam>());
    }

    [Fact]
    public void MenuOpensOnMainMenuWithOnlyLevelOneOpen()
    {
        MenuManager menu = Load<MenuManager>("menu");

        Assert.Equal(Vector2.zero, menu.MainMenu.anchoredPosition);
        Assert.Equal(new Vector2(10000, 0), menu.LevelMenu.anchoredPosition);
        Assert.Equal("stars0", Stars(menu, 0).name);
        Assert.Equal("locked", Stars(menu, 1).name);
        Assert.Equal("blocked", menu.lvlButton[1].GetComponent<Image>().sprite.name);
        Assert.False(menu.lvlButton[1].transform.FindChild("Text").GetComponent<Text>().enabled);
    }

    [Fact]
    public void LevelListShowsSavedStarsAndLeavesCountsOutOfRange()
    {
        PlayerPrefs.DeleteAll();
        // With param_level 1, the level panel opens on screen, and the key reads back as 0 after
        // the load.
        PlayerPrefs.SetInt("param_level", 1);
        // LevelEnded 2 with lvl1 at 3 shows "stars3" on button 0. lvl2 at 7 leaves button 1 with
        // no sprite.
        PlayerPrefs.SetInt("LevelEnded", 2);
        PlayerPrefs.SetInt("lvl1", 3);
        PlayerPrefs.SetInt("lvl2", 7);
        MenuManager menu = Load<MenuManager>("menu", true);

        Assert.Equal(Vector2.zero, menu.LevelMenu.anchoredPosition);
        Assert.Equal(new Vector2(10000, 0), menu.MainMenu.anchoredPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("param_level"));
        Assert.Equal("stars3", Stars(menu, 0).name);
        Assert.Null(Stars(menu, 1));
    }

    [Fact]
    public void PanelsMoveOnAndOffScreen()
    {
        MenuManager menu = Load<MenuManager>("menu");
        menu.ShowPanel(menu.LevelMenu);
        menu.HidePanel(menu.MainMenu);

        Assert.Equal(Vector2.zero, menu.LevelMenu.anchoredPosition);
        Assert.Equal(new Vector2(10000, 0), menu.MainMenu.anchoredPosition);
    }

    [Fact]
    public void OnlyOpenLevelsUpToLevelMaxLoad()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelEnded", 5);
        MenuManager menu = Load<MenuManager>("menu", true);
        // With LevelEnded 5, level 6 is refused and the scene stays "menu".
        menu.LoadLevel(6);
        Assert.Equal("menu", Application.loadedLevelName);

        // Reloading without keepPrefs clears LevelEnded, so level 2 is refused. Level 1 loads
        // "game", stores LevelCurrent 1 and enables the loading text.
        menu = Load<MenuManager>("menu");
        Text loading = menu.textLoading.GetComponent<Text>();
        menu.LoadLevel(2);
        Assert.Equal("menu", Application.loadedLevelName);
        menu.LoadLevel(1);

        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent"));
        Assert.True(loading.enabled);
    }
}
