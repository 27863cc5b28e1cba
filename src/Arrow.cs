/*
 * Steers an arrow toward a direction marker while the launcher reports aiming, then judges what it
 * touches. A Target hit while the shot is not outer counts as a win. An outer shot touching the
 * Ground counts as a loss, and stopped arrows are frozen kinematic.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private Transform directionSphere;
    private GameObject trail;
    private GameObject starParticle;
    private bool isArrowStop;
    private Rigidbody rb;

    void Start()
    {
        // Children are read by position: child 0 is the trail and child 1 the star effect.
        trail = gameObject.transform.GetChild(0).gameObject;
        starParticle = gameObject.transform.GetChild(1).gameObject;

        starParticle.SetActive(false);
        trail.SetActive(false);
        rb = gameObject.GetComponent<Rigidbody>();
    }

    private void Update()
    {
        if(ArrowLauncher.instance.isLookingAtSphere && !isArrowStop) 
        {
            trail.SetActive(true);
            transform.LookAt(directionSphere);
            // LookAt points forward at the marker, then the fixed world-space turn taking down
            // onto forward is composed on top.
            transform.rotation = Quaternion.FromToRotation(Vector3.down, Vector3.forward) * transform.rotation;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Target" && !TargetSwitcher.instance.isOuter)
        {
            //CHECK IF IT HAS TO BREAK
            if (TargetSwitcher.instance.canBreak == false)
            { //IF NOT BREAK THE OBJECT SHOULD BE HELD
                // Clearing the launcher's shared aiming flag also stops Update from re-aiming any
                // arrow.
                isArrowStop = true;
                ArrowLauncher.instance.isLookingAtSphere = false;
                rb.isKinematic = true;
                Debug.Log("FIRST");
            }
            // The star, win text and counter appear on breakable hits too, where the arrow is not
            // frozen.
            starParticle.SetActive(true);
            UIManager.instance.WinText();
            UIManager.instance.IncreasePerfectCounter();
        }
        else if(other.gameObject.tag == "Ground" && TargetSwitcher.instance.isOuter)
        {
            isArrowStop = true;
            ArrowLauncher.instance.isLookingAtSphere = false;
            rb.isKinematic = true;
            UIManager.instance.LoseText();
        }
    }
}
