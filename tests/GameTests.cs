using UnityEngine;
using Xunit;

/// <summary>
/// The game scene as the example builds it, with night 1 started.
/// </summary>
public class GameTests
{
    ControlCam control = MenuTests.Load<ControlCam>("game");

    public GameTests()
    {
        control.StartGame();
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Application.RunFrame();
    }

    [Fact]
    public void EnemiesComeBackNextNight()
    {
        control.timer = 10001;
        Run(1);
        Assert.False(control.enemy[0].activeSelf);
        control.StartGame();

        for (int i = 0; i < 2; i++)
        {
            Assert.True(control.enemy[i].activeSelf);
            Assert.Equal(control.enemyPos[i], control.enemy[i].transform.position);
            Assert.False(control.botspawn[i].activeSelf);
        }
    }
}
