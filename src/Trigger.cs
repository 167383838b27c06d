/*
 * Responds to the laser pointer. On entry it plays its sound, turns on its light, switches every
 * linked door and raises OnTrigger. On exit it turns the light off and switches the doors back.
 */
using System.Collections;
using UnityEngine;

public class Trigger : MonoBehaviour
{
    [SerializeField] private Door[] doorToOpen;
    [SerializeField] private GameObject triggerLight;

    public static event System.Action OnTrigger;

    private AudioSource triggerAudio;
    private CamFollow camFollow;
    
    void Awake() {
        triggerAudio = GetComponent<AudioSource>();
        camFollow = Camera.main.GetComponent<CamFollow>();
    }
    
    public void OnLaserEnter() {
        triggerAudio.Play();
        triggerLight.SetActive(true);

        foreach (var door in doorToOpen)
            door.DoorTrigger(true);

        if (OnTrigger != null) OnTrigger();
    }
    
    public void OnLaserExit() {
        triggerLight.SetActive(false);
        foreach (var door in doorToOpen)
            door.DoorTrigger(false);
    }

    /// <summary>
    /// Waits the given number of seconds, then has the camera follow the player again.
    /// </summary>
    IEnumerator CamOnPlayer(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        camFollow.FollowPlayer();
    }
}
