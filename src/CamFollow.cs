/*
 * Moves the camera toward its target plus a fixed offset, snapping there on start. The target can
 * be changed to any transform, or set back to the player found at start.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    private Transform player;
    private float smoothness = 0.125f;

    void Start()
    {
        transform.position = target.position + offset;
        player = FindObjectOfType<PlayerController>().transform;
    }
    void LateUpdate()
    {
        if (!target) return;
        Vector3 pos = target.position + offset;
        // Closes a fixed 0.125 of the gap each frame, so the lag depends on frame rate.
        transform.position = Vector3.Lerp(transform.position, pos, smoothness);
    }

    public void SetTarget(Transform targetToFollow)
    {
        target = targetToFollow;
    }

    public void FollowPlayer()
    {
        target = player;
    }
}
