/*
 * Runs the in-level pause menu, where Escape flips it and showing it hides the controls object.
 * Restart reloads the active scene by name; exit fades to LevelSelect and sets UIManager's static
 * return flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class InGameUI : MonoBehaviour
{
    [SerializeField] private GameObject Controls;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private SceneFader sceneFader;


    private void Start ()
    {
        TogglePauseMenu(false);
    }

    private void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (pauseMenu.activeSelf) {
                TogglePauseMenu(false);
            }
            else {
                TogglePauseMenu(true);
            }
        }
    }

    public void TogglePauseMenu (bool value)
    {
        pauseMenu.SetActive(value);
        Controls.SetActive(!value);
    }


    public void RestartLevel ()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ExitLevel ()
    {
        sceneFader.FadeToScene("LevelSelect");
        // These statics make UIManager's Start reopen page 2 instead of its default page.
        UIManager.returning = true;
        UIManager.returnPage = 2;
    }
}
