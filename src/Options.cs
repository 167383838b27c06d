/*
 * Applies and stores the graphics quality index in PlayerData and sets music and sound-effect
 * volumes through each mixer's Volume parameter. Initialize applies the stored index; OnEnable
 * ticks the matching toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Options : MonoBehaviour {

    public AudioMixer music;
    public AudioMixer sfx;
    public Toggle[] qualityBTN;

    private int qIndex;

    public void Initialize()
    {
        qIndex = PlayerData.instance.qIndex;
        ChangeQuality(qIndex);
    }

    private void OnEnable () {
        qIndex = PlayerData.instance.qIndex;
        // The stored index must be a valid position in qualityBTN.
        qualityBTN[qIndex].isOn = true;
    }

    /// <summary>
    /// Only 0, 1 and 2 are handled; any other index changes neither quality nor the stored value.
    /// </summary>
    public void ChangeQuality (int index) {
        switch (index) {
            case 0:
                QualitySettings.SetQualityLevel(0, true);
                PlayerData.instance.qIndex = 0;
                break;
            case 1:
                QualitySettings.SetQualityLevel(1, true);
                PlayerData.instance.qIndex = 1;
                break;
            case 2:
                QualitySettings.SetQualityLevel(2, true);
                PlayerData.instance.qIndex = 2;
                break;
        }
    }

    public void ChangeSFX (float value) {
        sfx.SetFloat("Volume", value);
    }

    public void ChangeMusic (float value) {
        music.SetFloat("Volume", value);
    }

}
