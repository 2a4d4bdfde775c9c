using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu scene as the example builds it. The engine's state is static, so nothing runs in
/// parallel, and each test starts with no saved progress.
/// </summary>
public class MenuTests
{
    public static T Load<T>(string scene) where T : Object
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Application.LoadLevel(scene);
        Application.RunFrame();
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void StartButtonLoadsGame()
    {
        Load<StartMenu>("menu").Start_btn();

        Assert.Equal("game", Application.loadedLevelName);
        Assert.NotNull(Object.FindObjectOfType<ControlCam>());
    }
}
