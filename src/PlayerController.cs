/*
 * Moves the player from SimpleInput each physics step. Stick input is mapped onto the camera's
 * flattened axes and applied as force, up to a speed cap. The left and right buttons spin the body
 * with a growing step, and the right stick also spins it. With no right-stick input and no held
 * mirror, the body turns toward the move direction. OnMove and OnRotate fire so the UI can react.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    #region Public Fields

    public float moveSpeed, accForce, rotationSpeed;

    #endregion

    #region Private Fields

    private bool isRotating;
    private Vector2 movementInput;
    private Vector2 rotationInput;
    private Quaternion rotation;
    private PickingMirrors mirrorComponent;
    private Rigidbody playerRB;
    private Camera mainCam;

    private float rotDelta = .1f;

    #endregion

    #region Public events

    public static event System.Action OnMove;
    public static event System.Action OnRotate;

    #endregion

    #region MonoBehaviour Callbacks

    void Start()
    {
        playerRB = GetComponent<Rigidbody>();
        mirrorComponent = GetComponent<PickingMirrors>();
        mainCam = Camera.main;
    }

   void FixedUpdate()
   {
       isRotating = false;
       movementInput = new Vector2(SimpleInput.GetAxis("Horizontal"), SimpleInput.GetAxis("Vertical"));
       rotationInput = new Vector2(SimpleInput.GetAxisRaw("RotateH"), SimpleInput.GetAxisRaw("RotateV"));

       // Getting the correct world positions for movement, based on camera position
       Vector3 camFwd = mainCam.transform.forward;
       Vector3 camRight = mainCam.transform.right;
       
       // Zeroing y before normalizing keeps movement level even when the camera tilts down.
       camFwd.y = 0;
       camRight.y = 0;

       camFwd = camFwd.normalized;
       camRight = camRight.normalized;

       // Normalizing gives a small stick tilt the same push as a full one; input (0.2, 0) still
       // yields a unit vector.
       Vector3 m_CamForward = (camFwd * movementInput.y + camRight * movementInput.x).normalized;
       Vector3 r_CamForward = (camFwd * rotationInput.y + camRight * rotationInput.x);

       // Player state for UI joystick animation
       if (movementInput != Vector2.zero) {
           if (OnMove != null) OnMove();
       }
       
       // Movement
       if (playerRB.velocity.magnitude < moveSpeed && m_CamForward != Vector3.zero)
           playerRB.AddForce(m_CamForward * accForce);

       // DIY Mirror rotation
       if (SimpleInput.GetButton("left")) {

           transform.RotateAroundLocal(Vector3.up, rotDelta * rotationSpeed);
           isRotating = true;
           if (OnRotate != null) OnRotate();
       }

       else if (SimpleInput.GetButton("right")) {
           transform.RotateAroundLocal(Vector3.up, rotDelta * -rotationSpeed);
           isRotating = true;

           if (OnRotate != null) OnRotate();
       }

       if (isRotating) {
           // While a button is held, the step grows by 0.025 each physics step, up to 1. After
           // release it resets to 0.3, so only the very first hold starts at 0.1.
           rotDelta += .025f;
            
           if (rotDelta > 1f)
               rotDelta = 1f;
       }

       else
           rotDelta = .3f;

       // If player uses right stick for rotation
        if (rotationInput != Vector2.zero) {
            print(rotationInput.y);

            // Turns by the vertical right-stick value times rotationSpeed each step.
            transform.RotateAroundLocal(Vector3.up, rotationInput.y * rotationSpeed);
       }

       // Turn player towards movement direction if not holding a mirror
       else if (!mirrorComponent.HasMirrorPicked() && m_CamForward != Vector3.zero) {
           Quaternion r = Quaternion.LookRotation(m_CamForward, Vector3.up);
           // Moves a tenth of the way toward the target facing each step, so the turn eases in
           // over several steps.
           Quaternion lerp = Quaternion.Lerp(transform.rotation, r, 0.1f); // smooth character rotation
           transform.rotation = lerp;
       }
   }

    #endregion
}
