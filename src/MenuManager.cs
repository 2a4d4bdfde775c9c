/*
 * Drives the main menu and the level-select menu. Start chooses which panel is visible, loads
 * progress from PlayerPrefs and marks each level button as locked, next or showing its saved
 * stars. LoadLevel accepts only unlocked levels, stores the choice as LevelCurrent and switches to
 * the game scene, where GameManager reads it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuManager : MonoBehaviour
{
    public RectTransform MainMenu;
    public RectTransform LevelMenu;
    public Sprite blocked;
    public Sprite[] star;
    public GameObject[] lvlButton;
    public GameObject textLoading;

    public PlayerData playerInfo;


    private void Start()
    {
        HidePanel(LevelMenu);
        // param_level is a one-shot flag set by GameManager.LoadMenulLevel. Resetting it to 0
        // makes the next plain visit open the main menu.
        if (PlayerPrefs.HasKey("param_level") && PlayerPrefs.GetInt("param_level") == 1)
        {
            ShowPanel(LevelMenu);
            HidePanel(MainMenu);
            PlayerPrefs.SetInt("param_level", 0);//отдельное меню уровней
        }
        LoadPlayerData();
        UpdateStars(lvlButton.Length);
    }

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

    public void ShowPanel(RectTransform panelRect)
    {
        panelRect.anchoredPosition = Vector2.zero;
    }

    public void HidePanel(RectTransform panelRect)
    {
        // Panels are hidden by moving them 10000 units aside rather than deactivating them.
        // ShowPanel brings them back to the origin.
        panelRect.anchoredPosition = new Vector2(10000, 0);
    }

    public void LoadLevel(int levelID)
    {
        // A level is unlocked when it is at most LevelEnded+1 and at most LevelMax. For example,
        // with LevelEnded 2 and LevelMax 10, levels up to 3 load and level 4 is silently ignored.
        if(levelID <= (playerInfo.LevelEnded + 1) && levelID <= playerInfo.LevelMax)
        {
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.GetComponent<Text>().enabled = true;
            Debug.Log("Level " + levelID +" loaded");
            Application.LoadLevel("game");
        }
    }

    private void UpdateStars(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // Button i stands for level i+1. With LevelEnded 2, buttons 0 and 1 show saved stars,
            // button 2 is the next level with zero stars, and later buttons are locked. star needs
            // a fifth sprite at index 4.
            if (i > playerInfo.LevelEnded || i >= playerInfo.LevelMax)
            {
                lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[4];
                lvlButton[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
                lvlButton[i].GetComponent<Image>().sprite = blocked;
            }
            else if (i == playerInfo.LevelEnded)
            {
                // Устанавливаем изображения звезды на нулевое
                lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[0];
            }
            else
            {
                int stars = 0;
                string level = "lvl" + (i+1);

                if (PlayerPrefs.HasKey(level))
                    stars = PlayerPrefs.GetInt(level);

                // Stored counts outside 0..3 leave the button's current sprite unchanged.
                if (stars >= 0 && stars < 4)
                {
                    // Устанавливаем изображения звезды из массива star[], в компонент Image в дочернем объекте Image каждой кнопки уровня
                    lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[stars];
                }
            }
        }
    }

    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
    }

}
