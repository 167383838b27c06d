/*
 * Destroys its own object when something tagged Player enters its trigger.
 */
using UnityEngine;

public class Pickable : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
            Destroy(gameObject);
    }
}
