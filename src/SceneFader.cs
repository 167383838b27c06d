using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen before a scene change: fadeGroup's alpha rises from 0 to 1 over fadeTime
/// seconds, then the scene loads.
/// </summary>
public class SceneFader : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private CanvasGroup fadeGroup;
    [SerializeField] private float fadeTime = 1f;

    #endregion

    #region Public Methods

    public void FadeToScene(string sceneName)
    {
        StartCoroutine(FadeOut(sceneName));
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Alpha rises by deltaTime/fadeTime each frame, e.g. fadeTime 1 at 60 fps takes 60 frames.
    /// </summary>
    IEnumerator FadeOut(string sceneName)
    {
        fadeGroup.alpha = 0f;
        while (fadeGroup.alpha < 1f)
        {
            fadeGroup.alpha += Time.deltaTime / fadeTime;
            yield return null;
        }
        SceneManager.LoadScene(sceneName);
    }

    #endregion
}
