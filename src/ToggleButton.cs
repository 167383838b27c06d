/*
 * When OnChange runs, buttonEvent fires only if the toggle is on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour {
    public UnityEvent buttonEvent;
    [SerializeField]
    private Toggle toggle;

    public void OnChange () {

        if (toggle.isOn) {
            buttonEvent.Invoke();
        }
        

    }
}
