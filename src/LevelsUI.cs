/*
 * Drives the level-select screen: enables level buttons up to levelsCompleted and shows key and
 * coin counts. Keys refresh live through OnKeysChanged while enabled; coins refresh only on
 * enable. Starting a level costs one key, and with none left page 6 opens instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour {

    public SceneFader sceneFader;
    public Text keysText;
    public Text coinsText;
    public Button[] levelButtons;

    private int currentLevel;

    private void OnEnable () {
        currentLevel = PlayerData.instance.levelsCompleted;
        UpdateButtons (currentLevel);

        UpdateKeys ();
        UpdateCoins ();

        // Paired with the removal in OnDisable, so the handler exists only while this screen is
        // active.
        PlayerData.instance.OnKeysChanged += UpdateKeys;
    }

    private void OnDisable () {
        PlayerData.instance.OnKeysChanged -= UpdateKeys;
    }

    public void OnClickKeys () {
        // Keys below capacity open page 6; a full stock opens page 3.
        if (PlayerData.instance.keys < PlayerData.instance.keySlots) {
            UIManager.instance.EnableCanvas (6);
        }
        else {
            UIManager.instance.EnableCanvas (3);
        }
    }

    public void LoadLevel (string _levelToLoad) {
        if(PlayerData.instance.keys > 0) {
            sceneFader.FadeToScene (_levelToLoad);
            PlayerData.instance.RemoveKeys(1);
            // True only if keys were full before this removal, so the time in ticks is stored
            // under lastKey only when spending from a full stock.
            if(PlayerData.instance.keys == PlayerData.instance.keySlots - 1)
            {
                PlayerPrefs.SetString("lastKey", System.DateTime.Now.Ticks.ToString());
            }
        }
        else
        {
            UIManager.instance.EnableCanvas(6);
        }
        
    }

    /// <summary>
    /// Example: levelsCompleted 2 becomes 3 and button 3 is enabled.
    /// </summary>
    public void UnlockNextLevel () {
        currentLevel = PlayerData.instance.levelsCompleted;
        int nextLevel = currentLevel + 1;
        PlayerData.instance.levelsCompleted = nextLevel;
        levelButtons[nextLevel].interactable = true;
    }

    public void UpdateButtons (int i) {
        foreach(Button levelButton in levelButtons) {
            levelButton.interactable = false;
        }

        // The bound is inclusive, so with levelsCompleted 0 button 0 is enabled, and button i is
        // always the next level to play.
        for (int index = 0; index <= i; index++) {
            levelButtons[index].interactable = true;
        }
    }

    public void UpdateKeys () {
        keysText.text = PlayerData.instance.keys.ToString();
    }

    public void UpdateCoins () {
        coinsText.text = PlayerData.instance.coins.ToString();
    }
}
