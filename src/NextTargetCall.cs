/*
 * Lets a target react once when the Back collider or an arrow passes it. A breakable, non-outer
 * arrow hit swaps in the broken model, and either way the switcher advances to the next target.
 */
using UnityEngine;

public class NextTargetCall : MonoBehaviour
{
    private bool isHit;
    private GameObject colliderGO;
    private BoxCollider boxCollider;
    [SerializeField]
    private MeshRenderer targetMeshRenderer;
    [SerializeField]
    private GameObject BrokenTarget;

    // Start is called before the first frame update
    void Start()
    {
        isHit = false;
        boxCollider = gameObject.GetComponent<BoxCollider>();
        BrokenTarget.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Back") || other.gameObject.CompareTag("Arrow"))
        {
            if (TargetSwitcher.instance.canBreak && !TargetSwitcher.instance.isOuter && other.gameObject.CompareTag("Arrow"))
            {
                Debug.Log("SHOULD BREAK");
                targetMeshRenderer.enabled = false;
                BrokenTarget.SetActive(true);
            }
            // The index must be bumped before SwitchTarget, which reads it to pick the next target
            // or finish the game.
            TargetSwitcher.instance.targetIndex++;
            TargetSwitcher.instance.SwitchTarget();
            boxCollider.enabled = false; //YOU JUST PASSED THE SPLASH, NO NEED TO COLLIDE ANYMORE
        }
    }
}
