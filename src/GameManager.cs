/*
 * Holds the game scene's state and the player's progress. Start loads progress from PlayerPrefs,
 * resets the star count and enters Play. ChangeState sets the state, and for Play and Pause also
 * the time scale. Win shows the win screen, keeps the best star count for the current level and
 * raises LevelEnded in memory. The scene-changing methods write that progress back to PlayerPrefs
 * before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour
{
    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    public GameState gameState;
    public PlayerData playerInfo;
    public Sprite[] star;

    private void Start()
    {
        LoadPlayerData();

        // Star is never read from PlayerPrefs, so every load of this scene starts from zero stars.
        playerInfo.Star = 0;

        ChangeState("Play");
    }

    private void Update()
    {
        if (gameState == GameState.Play)
        {
        }
    }

    /// <summary>
    /// The state is matched by string. An unknown string only logs a warning and leaves gameState
    /// and the time scale unchanged.
    /// </summary>
    public void ChangeState(string state)
    {
        Debug.Log("Switch game state to " + state);

        switch (state)
        {
            case "Play":
                {
                    gameState = GameState.Play;
                    Time.timeScale = 1;
                    break;
                }
            case "Pause":
                {
                    gameState = GameState.Pause;
                    Time.timeScale = 0;
                    break;
                }
            // Win and Lose do not touch Time.timeScale, so it keeps whatever value Play or Pause
            // last gave it.
            case "Win":
                {
                    gameState = GameState.Win;
                    break;
                }
            case "Lose":
                {
                    gameState = GameState.Lose;
                    break;
                }
            default:
                {
                    Debug.LogWarning("STATE NOT FOUND!");
                    break;
                }
        }
    }

    public void LevelRestart()
    {
        SavePlayerData();
        // Time.timeScale persists across scene loads, so it is set back to 1 here in case a pause
        // left it at 0.
        Time.timeScale = 1;
        Application.LoadLevel("game");
    }

    public void LoadMenu()
    {
        // MenuManager.Start reads this key. With 0 it shows the main menu; with 1 it opens the
        // level panel and then resets the key to 0.
        PlayerPrefs.SetInt("param_level", 0);//отдельное меню уровней
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void LoadMenulLevel()
    {
        PlayerPrefs.SetInt("param_level", 1);//отдельное меню уровней
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }
   public void Lose()
    {
        Debug.Log("Lose");

        screenGame.SetActive(false);
        screenLose.SetActive(true);
    }

    public void Win()
    {
        Debug.Log("Win " + playerInfo.Star + " stars");

        screenGame.SetActive(false);
        screenWin.SetActive(true);

        //Сохраняем кол-во звёзд
        playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);
        SetLevelStar(playerInfo.Star);

        // LevelEnded only ever grows. It reaches PlayerPrefs only on a later SavePlayerData call
        // from LevelRestart or one of the menu loads.
        if (playerInfo.LevelCurrent > playerInfo.LevelEnded)
        {
            playerInfo.LevelEnded = playerInfo.LevelCurrent;
        }

        screenWin.transform.Find("Image").GetComponent<Image>().sprite = star[playerInfo.Star];
    }

    /// <summary>
    /// Missing keys leave the fields at their current values. LevelMax and Star are never loaded
    /// here.
    /// </summary>
    private void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");

        if (PlayerPrefs.HasKey("LevelEnded"))
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");

        if (PlayerPrefs.HasKey("Score"))
            playerInfo.Score = PlayerPrefs.GetInt("Score");
    }

    private void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("Score", playerInfo.Score);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the key "lvl" plus the current level, for example "lvl3", and returns 0 when that key
    /// is absent.
    /// </summary>
    private int GetLevelStar()
    {
        int stars = 0;
        string level = "lvl" + playerInfo.LevelCurrent;

        if (PlayerPrefs.HasKey(level))
            stars = PlayerPrefs.GetInt(level);

        return stars;
    }

    /// <summary>
    /// Keeps the best result. If 2 is stored, a new 1 is ignored and a new 3 replaces it. A level
    /// with no key gets any value written.
    /// </summary>
    private void SetLevelStar(int stars)
    {

        int oldStars = 0;
        string level = "lvl" + playerInfo.LevelCurrent;

        if (PlayerPrefs.HasKey(level))
        {
            oldStars = PlayerPrefs.GetInt(level);

            if (oldStars < stars)
            {
                PlayerPrefs.SetInt(level, stars);
                Debug.Log("saved stars: ");
                Debug.Log(stars);
            }
        }
        else
        { 
            PlayerPrefs.SetInt(level, stars);
           
            Debug.Log("saved stars: ");
            Debug.Log(stars);
        }

    }

    public enum GameState
    {
        Play,
        Pause,
        Win,
        Lose
    }

    /// <summary>
    /// Serializable lets Unity show and store these fields in the Inspector. LevelMax gets its
    /// value only from there.
    /// </summary>
    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
        public int Star;
    }
}
