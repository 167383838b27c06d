/*
 * Each frame rebuilds a line renderer path that starts at this object and runs along its forward
 * direction. The path bounces off colliders tagged Mirror. It stops at the first other hit, or 200
 * units out when nothing is hit. A pointer object spawned at start is moved to the path's last
 * point, so its own trigger callbacks react to wherever the beam ends.
 */
using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class Laser : MonoBehaviour
{
    #region Private Serializable Fields

    [SerializeField] private GameObject laserPointerPrefab;
   [SerializeField] private LayerMask mask;
   [SerializeField] private int reflectionLimit = 25;

    #endregion

    #region Private Fields

    private LineRenderer lineRenderer;
   private GameObject laserPointer;

    #endregion

    #region MonoBehaviour Callbacks

    void Awake() {
       lineRenderer = GetComponent<LineRenderer>();
   }

   void Start() {
       laserPointer = Instantiate(laserPointerPrefab,transform.position,Quaternion.identity);
   }

   void Update() {
       DrawLaser();
   }

    #endregion

    #region Private Methods

    void DrawLaser() {

        bool reflecting = true;

        Vector3 direction = transform.forward;
        Vector3 position = transform.position;

       int reflectTimes = 0;
       int laserCount = 1;

       lineRenderer.positionCount = laserCount;
       lineRenderer.SetPosition(0, transform.position);

       while (reflecting) {

           RaycastHit hit;

           // Only layers in mask can be hit; the call's return value is not used, and hit.collider
           // is checked instead.
           Physics.Raycast(position, direction, out hit, Mathf.Infinity, mask);

           if (hit.collider) {

               laserCount++;
               lineRenderer.positionCount = laserCount;

                if (hit.collider.tag == "Mirror") {

                    reflectTimes++;
                    
                    lineRenderer.SetPosition(laserCount - 1, hit.point);
                    position = hit.point;
                    direction = Vector3.Reflect(direction, hit.normal);

                }

               else {
                    lineRenderer.SetPosition(laserCount - 1, hit.point);
                   reflecting = false;
               }

        }

           else {
               laserCount++;
               lineRenderer.positionCount = laserCount;
               // The open end is placed 200 units along the current direction, starting from the
               // last bounce point.
               lineRenderer.SetPosition(laserCount-1, position + direction.normalized * 200f);
               reflecting = false;
           }

            // Caps the number of bounces so two facing mirrors cannot loop forever; with the
            // default of 25, the loop stops after the 26th mirror hit.
            if(reflectTimes > reflectionLimit)
               reflecting = false;

        }

       laserPointer.transform.position = lineRenderer.GetPosition(laserCount-1);
   }

    #endregion

}
