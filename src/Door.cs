/*
 * Opens and closes a door by scaling its transform along Y in coroutines. It starts open if
 * inverse is set and closed otherwise. DoorTrigger stops any running motion, moves the door away
 * from that starting state for true and back to it for false. While a collider stays in this
 * trigger or in a linked sensor, canScale is false, and a coroutine started then ends without
 * moving the door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private float scaleStep;
    [SerializeField] private float targetScale;
    [SerializeField] private Transform doorTrandform;
    [SerializeField] private bool inverse;

    private bool doorOpen;
    private bool canScale;

    #endregion

    #region MonoBehaviour Callbacks

    void Start() {

        canScale = true;

        if (inverse) {
            StartCoroutine(OpenDoor());
        }

        else {
            StartCoroutine(CloseDoor());
        }
    }

    #endregion

    #region Public Methods

    public void StopScaling(bool value) {
        canScale = value;
    }

    public void DoorTrigger(bool value) {

        StopAllCoroutines();

        if (value) {

            if (inverse) {
                StartCoroutine(CloseDoor());
            }

            else {
                StartCoroutine(OpenDoor());
            }
        }

        else {

            if (inverse) {
                StartCoroutine(OpenDoor());
            }

            else {
                StartCoroutine(CloseDoor());
            }
        }
    }

    #endregion

    #region Coroutines

    IEnumerator OpenDoor() {

        if (canScale) {
            // Shrinks by scaleStep per frame until Y drops below 1, so the door can end up to one
            // step under 1.
            while (doorTrandform.localScale.y >= 1f) {
                doorTrandform.localScale -= new Vector3(0f, scaleStep, 0f);
                yield return null;
            }
            doorOpen = true;
        }

    }

    IEnumerator CloseDoor() {

        if (canScale) {
            // Grows until Y reaches targetScale, which it can pass by up to one step.
            while (doorTrandform.localScale.y < targetScale) {
                doorTrandform.localScale += new Vector3(0f, scaleStep, 0f);
                yield return null;
            }
            doorOpen = false;
        }
    }

    void OnTriggerStay(Collider other) {
        StopScaling(false);
    }

    void OnTriggerExit(Collider other) {
        StopScaling(true);
    }

    #endregion
}
