using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Lets the player carry one mirror at a time by parenting it under mirrorHold. Static events
/// report proximity and pick/drop.
/// </summary>
public class PickingMirrors : MonoBehaviour
{
    
    [SerializeField] private Transform mirrorHold; //transform of the empty gameobject Mirror Holder
    public ParticleSystem hold; //mirrorfloating particle effect in the player

    public static event System.Action<bool> OnCloseToMirror;
    public static event System.Action<bool> OnMirrorPicked;
    public static event System.Action OnPickUp;
    public static event System.Action OnCloseUp;

    private GameObject mirrorToPick; //mirror that's gonna be picked

    /// <summary>
    /// While true, the trigger callbacks ignore other mirrors, so the target can't change during a
    /// carry.
    /// </summary>
    private bool isMirrorPicked; //if some mirror has been picked

    /// <summary>
    /// hold must be assigned here; the effect starts hidden.
    /// </summary>
    void Awake(){
        hold.gameObject.SetActive(false); //player hold effect is deactivated
    }

    void Start(){
    }

    //in the update we chek wether or not to pick or to drop a mirror
    void Update(){
        // childCount 0 means empty hands. Anything else parented under mirrorHold counts as
        // carrying.
        if (mirrorToPick && mirrorHold.transform.childCount == 0){ //if we are close to a mirror and have nothing on our hands
            if (SimpleInput.GetButtonDown("Pick")){ //if player pressed the pick button
                mirrorToPick.transform.position = mirrorHold.position; //we grab the mirror and recolocate it on the mirrorHold
                mirrorToPick.transform.rotation = mirrorHold.rotation; 
                // Snapping position and rotation before parenting leaves the mirror at the hold's
                // pose with no local offset.
                mirrorToPick.transform.SetParent(mirrorHold); //we make the mirrorHold the parent of mirrorPicked (cause the mirrorHold empty gameobject is where the player holds the mirror)
                isMirrorPicked = true;
                hold.gameObject.SetActive(true); //player holding efect is activated
                if (OnMirrorPicked != null) OnMirrorPicked(true);
                if (OnPickUp != null) OnPickUp();
            }
        }
        else if (SimpleInput.GetButtonDown("Pick") && mirrorHold.transform.childCount == 1){ //if we are holding a mirror and we want to left it
            // Drop needs exactly one child. Afterwards mirrorToPick still points at this mirror,
            // so the next press picks it again while in range.
            var mirror = mirrorHold.transform.GetChild(0).gameObject; //we retrieve the mirror from the Player (MirrorHold)
            // DetachChildren releases everything under mirrorHold at its current world pose.
            mirrorHold.transform.DetachChildren(); //we detach it from mirrorholder
            mirror.transform.position -= new Vector3(0f, 0.25f, 0f); //left the mirror a little bit down
            isMirrorPicked = false;
            hold.gameObject.SetActive(false); //player holding effect is deactivated
            if (OnMirrorPicked != null) OnMirrorPicked(false);
        }
    }

    public bool HasMirrorPicked(){
        return isMirrorPicked;
    }

    
    void OnTriggerEnter(Collider collider){
        if (HasMirrorPicked())
            return; //we cant detecte another mirror if we are holding one

        if (collider.tag == "Mirror" || collider.tag == "Pickable") //if the collider is a mirror or a pickable
        {
            mirrorToPick = collider.gameObject; //mirror we can pick has been detected
            // OnCloseUp always fires before OnCloseToMirror(true).
            if (OnCloseUp != null) OnCloseUp();
            if (OnCloseToMirror != null) OnCloseToMirror(true); //we are close to a mirror
        }
    }

    /// <summary>
    /// Leaving any mirror clears the target, even if another mirror is still in range.
    /// </summary>
    void OnTriggerExit(Collider collider){
        if (HasMirrorPicked())
            return;//we cant do that if we are holding a mirror

        if (collider.tag == "Mirror" || collider.tag == "Pickable")//if the collider is a mirror or a pickable
        { 
            mirrorToPick = null; //we cant pick a mirror anymore
            if (OnCloseToMirror != null) OnCloseToMirror(false); //we arent close to a mirror anymore
        }
    }
}
