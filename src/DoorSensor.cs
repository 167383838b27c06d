/*
 * Lets a separate trigger volume hold the linked door still while any collider stays inside it.
 */
using UnityEngine;

public class DoorSensor : MonoBehaviour
{
    #region Private Serializable Variables

    [SerializeField] private Door door;

    #endregion

    #region MonoBehaviour Callbacks

    void OnTriggerStay(Collider other) {
        door.StopScaling(false);
    }

    void OnTriggerExit(Collider other) {
        door.StopScaling(true);
    }

    #endregion
}
