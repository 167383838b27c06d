/*
 * Tells the Trigger component on a collider tagged Trigger when the beam's end enters or leaves
 * it, if such a component exists.
 */
using UnityEngine;

public class LaserPointer : MonoBehaviour
{

    private Trigger trigger;

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Trigger") {
            trigger = other.GetComponent<Trigger>();

            if (trigger)
                trigger.OnLaserEnter();
        }
  }
    
    void OnTriggerExit(Collider other) {
        if (other.tag == "Trigger") {
            trigger = other.GetComponent<Trigger>();

            if (trigger)
               trigger.OnLaserExit();

        }
   }
}
