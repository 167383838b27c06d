using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent music player that survives scene loads. Duplicates destroy themselves, so only the
/// first instance's sources ever fade.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    [SerializeField] public AudioSource mainMenu;
    [SerializeField] public AudioSource[] gamePlayAmbient;
    [SerializeField] private float timetofade;

    private int randomAudioIndex;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
            StartCoroutine(FadeIN(mainMenu)); 
        }

        SceneManager.activeSceneChanged += OnSceneChange;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnSceneChange;
    }

    /// <summary>
    /// Any scene with build index above 0 counts as a level and index 0 as the menu. Both branches
    /// fade out the ambient track picked on the last level entry, or index 0 if none was picked
    /// yet; a level keeps it when it picks the same one.
    /// </summary>
    void OnSceneChange(Scene current, Scene next)
    {
        if (next.buildIndex > 0)
        {
            int lastAudioIndex = randomAudioIndex;
            randomAudioIndex = Random.Range(0, gamePlayAmbient.Length);
            print(randomAudioIndex);
            // Running fades stop first so an old fade can't fight the new ones over the same
            // volume.
            StopAllCoroutines();
            StartCoroutine(FadeOUT(mainMenu));
            if (lastAudioIndex != randomAudioIndex)
                StartCoroutine(FadeOUT(gamePlayAmbient[lastAudioIndex]));
            StartCoroutine(FadeIN(gamePlayAmbient[randomAudioIndex]));
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(FadeOUT(gamePlayAmbient[randomAudioIndex]));
            StartCoroutine(FadeIN(mainMenu));
        }
    }

    /// <summary>
    /// Volume rises by deltaTime/timetofade each frame, e.g. timetofade 2 at 60 fps takes about 120
    /// frames. timetofade must be above zero.
    /// </summary>
    IEnumerator FadeIN(AudioSource clip)
    {
        clip.enabled = true;
        clip.volume = 0.0f;
        while (clip.volume <1f)
        {
            clip.volume += Time.deltaTime / timetofade;
            yield return null;
        }
        yield return null;
    }
    
    IEnumerator FadeOUT(AudioSource clip)
    {
        while (clip.volume > 0f)
        {
            clip.volume -= Time.deltaTime / timetofade;
            yield return null;
        }
        clip.enabled = false;
        yield return null;
    }
}
