/*
 * Invokes the inspector-assigned OnEnterFinish event when an object tagged Player enters this
 * trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class FinishDemo : MonoBehaviour
{

    public UnityEvent OnEnterFinish;
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
            OnEnterFinish.Invoke();
    }
}
