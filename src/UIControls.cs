/*
 * Mirrors pickup state in the HUD: OnCloseToMirror shows or hides the pickup button, and
 * OnMirrorPicked sets the mirrorPicked and hasPicked animator bools. Both handlers are attached
 * only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControls : MonoBehaviour {
    [SerializeField]
    private GameObject pickupBtn;
    [SerializeField]
    private Animator pickupAnim;
    [SerializeField]
    private Animator mirrorControlAnim;
    
    private void OnEnable () {
        PickingMirrors.OnCloseToMirror += PickUpButtonActive;
        PickingMirrors.OnMirrorPicked += PickUpButtonAnimation;
    }
    private void OnDisable () {
        PickingMirrors.OnCloseToMirror -= PickUpButtonActive;
        PickingMirrors.OnMirrorPicked -= PickUpButtonAnimation;
    }

    private void PickUpButtonActive (bool value) {
        pickupBtn.SetActive(value);
    }

    private void PickUpButtonAnimation (bool value) {
        pickupAnim.SetBool("mirrorPicked", value);
        mirrorControlAnim.SetBool("hasPicked", value);
    }
}
