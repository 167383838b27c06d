/*
 * Switches among CanvasGroup pages, deactivating the previous page before activating the requested
 * one. Awake publishes a static instance so other scripts can call EnableCanvas. The static
 * returning and returnPage values outlive scene loads, letting a level tell this menu which page
 * to reopen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    public static UIManager instance = null;

    public CanvasGroup[] states;
    private CanvasGroup currentState;

    public static int returnPage;
    public static bool returning;

    private void Awake () {

        instance = this;
    }

    private void Start () {
        bool isDeclined = false;
        bool isRated = false;
        // Stored value 1 means rated, 2 means declined, anything else neither.
        int rated = PlayerPrefs.GetInt("rated", 0);
        if (rated == 1) {
            isDeclined = false;
            isRated = true;
        }else if (rated == 2) {
            isRated = false;
            isDeclined = true;
        }else {
            isDeclined = false;
            isRated = false;
        }

        if (returning) {
            if (!isDeclined && !isRated) {
                // The early return shows page 7 instead of returnPage and leaves returning set.
                if (PlayerData.instance.levelsCompleted == 4 ||
                PlayerData.instance.levelsCompleted == 7 ||
                PlayerData.instance.levelsCompleted == 11 ||
                PlayerData.instance.levelsCompleted == 14) {
                    EnableCanvas(7);
                    return;
                }
            }
            EnableCanvas(returnPage);
            returning = false;
        }
        else
            Initialize();
    }

    private void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape on page 0 quits; on any other page it goes back to page 0.
            if (currentState == states[0]) {
                ExitGame();
            }
            else {
                EnableCanvas(0);
            }
        }
    }

    public void Initialize () {
        currentState = states[0];
        EnableCanvas(0);
    }

    public void EnableCanvas (int canvasToEnable) {
        // currentState is null on the first call along the returning path, so nothing is
        // deactivated then.
        if (currentState != null )
            currentState.gameObject.SetActive(false);
        
        currentState = states[canvasToEnable];
        currentState.gameObject.SetActive(true);       
    }

    public void ExitGame () {
        Application.Quit();
    }

}
