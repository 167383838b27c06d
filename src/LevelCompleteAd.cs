/*
 * Shows a plain video ad whenever any collider enters this trigger, with no tag check.
 */
using UnityEngine;

public class LevelCompleteAd : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        AdsManager.instance.ShowVideoAd();
    }
}
