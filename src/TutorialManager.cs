/*
 * Advances tutorial hints from static events raised by PickingMirrors, PlayerController and
 * Trigger, attaching every handler on enable. In scene "1" only the move hint is used: a coroutine
 * shows it after two seconds and the first move afterwards hides it, while the other handlers
 * return early. Elsewhere the chain runs mirror, pickup, rotate, trigger, then levelComplete, each
 * handler activating the next panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one hint panel at a time; each handler, once its panel is shown, hides it, shows the next
/// one and unsubscribes itself so the chain advances only once.
/// </summary>
public class TutorialManager : MonoBehaviour {
    public GameObject moveHelp;
    public GameObject rotateHelp;
    public GameObject pickupHelp;
    public GameObject mirrorHelp;
    public GameObject triggerHelp;
    public GameObject levelComplete;

    private void OnEnable () {
        PickingMirrors.OnCloseUp += DisableMirrorHelp;
        PlayerController.OnMove += DisableMoveHelp;
        PickingMirrors.OnPickUp += DisablePickHelp;
        PlayerController.OnRotate += DisableRotateHelp;
        Trigger.OnTrigger += DisableTriggerHelp;
    }
    /// <summary>
    /// Removing a handler that already unsubscribed itself is a no-op for C# events, so this is
    /// fine after any point in the chain.
    /// </summary>
    private void OnDisable () {
        PickingMirrors.OnCloseUp -= DisableMirrorHelp;
        PlayerController.OnMove -= DisableMoveHelp;
        PickingMirrors.OnPickUp -= DisablePickHelp;
        PlayerController.OnRotate -= DisableRotateHelp;
        Trigger.OnTrigger -= DisableTriggerHelp;
    }

    void Start(){
        string scene = SceneManager.GetActiveScene().name;
        if (scene == "1") {
            StartCoroutine(FirstLevelTut());
        }
    }

    private void DisableMoveHelp () {
        // Moves during the two-second delay are ignored and the handler stays subscribed, so the
        // first move after the hint appears is the one that hides it.
        if (!moveHelp.activeSelf) {
            return;
        }
        moveHelp.SetActive(false);
        PlayerController.OnMove -= DisableMoveHelp;
    }

    private void DisablePickHelp () {
        string scene = SceneManager.GetActiveScene().name;
        if (scene == "1") {
            return;
        }
        pickupHelp.SetActive(false);
        rotateHelp.SetActive(true);
        PickingMirrors.OnPickUp -= DisablePickHelp;
    }

    private void DisableMirrorHelp () {
        string scene = SceneManager.GetActiveScene().name;
        if (scene == "1") {
            return;
        }
        mirrorHelp.SetActive(false);
        pickupHelp.SetActive(true);
        PickingMirrors.OnCloseUp -= DisableMirrorHelp;
    }

    private void DisableRotateHelp () {
        string scene = SceneManager.GetActiveScene().name;
        // A rotation before the rotate hint is shown is ignored and keeps the subscription, so the
        // chain cannot skip ahead.
        if (scene == "1" || !rotateHelp.activeSelf) {
            return;
        }
        rotateHelp.SetActive(false);
        triggerHelp.SetActive(true);
        PlayerController.OnRotate -= DisableRotateHelp;
    }

    private void DisableTriggerHelp () {
        string scene = SceneManager.GetActiveScene().name;
        // Likewise, a trigger before its hint appears leaves the subscription in place.
        if (scene == "1" || !triggerHelp.activeSelf) {
            return;
        }
        triggerHelp.SetActive(false);
        levelComplete.SetActive(true);
        Trigger.OnTrigger -= DisableTriggerHelp;
    }

    IEnumerator FirstLevelTut () {
        yield return new WaitForSeconds(2f);
        moveHelp.SetActive(true);
    }
}
