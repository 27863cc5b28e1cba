/*
 * Drives a bow that fires arrows in sequence from a pool, each launched on a ballistic arc to the
 * destination TargetSwitcher picks on each click. A click while canShoot is set fires the current
 * pool entry: its second child gets an arc peaking at height and its first child an arc peaking at
 * sphereHeight. The entry is then unparented, the index advances, and canShoot is cleared until
 * another script sets it again. Update keeps the launcher turning smoothly towards the current
 * target.
 */
using UnityEngine;

public class ArrowLauncher : MonoBehaviour
{
    public static ArrowLauncher instance;
    
    [Header("Arrow Settings")]
    [SerializeField] private GameObject[] arrow;

    private int arrowIndex;

    private int totalArrows;

    [HideInInspector]
    public bool canShoot;

    public GameObject ArrowLauncherGO;
    [HideInInspector]
    public bool isLookingAtSphere;

    [Header("Launcher Settings")] 
    private Rigidbody rbDirection;
    private Rigidbody rbArrow;
    private Transform finalDest;

    [SerializeField] private float height;
    private float gravity = -30;

    private float sphereHeight;

    [Header("Player Settings")] 
    [SerializeField] private Animator playerAnim;

    [SerializeField] private Animator bowAnim;
    private Transform lookAtTarget;

    [SerializeField] private float rotationDamping;
    
    /// <summary>
    /// Only the first instance becomes the shared reference; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // The count comes from the launcher object's children, not from the length of the arrow
        // array.
        totalArrows = ArrowLauncherGO.transform.childCount;

        arrowIndex = 0;
        
        // Apex height for the guide sphere, 10% below the arrow's; e.g. height 10 gives sphereHeight 9.
        sphereHeight = height - height / 100 * 10;
    }

    /// <summary>
    /// Hides every unfired arrow from arrowIndex onward, then re-shows only the next one to fire.
    /// </summary>
    public void DisableAllArrows()
    {
        if (arrowIndex < totalArrows)
        {
            for (int i = arrowIndex; i < totalArrows; i++)
            {
                arrow[i].SetActive(false);
            }
            
            arrow[arrowIndex].SetActive(true);
        }
    }
    


    private void Update()
    {
        ShootArrow();
        
        Quaternion lookRotation = Quaternion.LookRotation(TargetSwitcher.instance.currentTargetTransform.position - transform.position);
        // Slerp by deltaTime times rotationDamping eases towards the target, so higher damping
        // turns faster.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationDamping);
    }

    private void ShootArrow()
    {
        if (Input.GetMouseButtonDown(0) && canShoot)
        {
            if (isLookingAtSphere == false)
            {
                isLookingAtSphere = true;
            }
            
            // The destination must be set before both launches, because their velocity formulas
            // read finalDest.
            finalDest = TargetSwitcher.instance.SwitchTargetDestination();
            
            playerAnim.SetTrigger("Shoot");
            bowAnim.SetTrigger("Shoot");
            LaunchArrow();
            LaunchDirectionSphere();
            
            // Detaching after launch stops the fired arrow from following the launcher's later
            // rotation.
            arrow[arrowIndex].transform.parent = null;

            arrowIndex++;

            canShoot = false;
        }
        
    }


    private void LaunchDirectionSphere()
    {
        // Global gravity is set to the same value the velocity formula uses, so the simulated arc
        // matches the computed one.
        Physics.gravity = gravity * Vector3.up;
        rbDirection = arrow[arrowIndex].transform.GetChild(0).GetComponent<Rigidbody>();
        rbDirection.useGravity = true;
        rbDirection.velocity = CalculateLaunchVelocityForSphere();
    }
    
    
    private void LaunchArrow()
    {
        Physics.gravity = gravity * Vector3.up;
        rbArrow = arrow[arrowIndex].transform.GetChild(1).GetComponent<Rigidbody>();
        rbArrow.useGravity = true;
        rbArrow.velocity = CalculateLaunchVelocity();
    }


    private Vector3 CalculateLaunchVelocityForSphere()
    {
        float displacement_Y = finalDest.position.y - rbDirection.position.y;
        Vector3 displacement_XZ = new Vector3(finalDest.position.x - rbDirection.position.x, 0,
            finalDest.position.z - rbDirection.position.z);
        // Vertical speed that peaks exactly sphereHeight above the start; gravity is negative, so the
        // root is real.
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * sphereHeight);
        // Horizontal speed is the ground distance divided by rise time plus fall time; the fall
        // root needs displacement_Y at most sphereHeight.
        Vector3 velocityXZ = displacement_XZ / (Mathf.Sqrt(-2 * sphereHeight / gravity) +
                                                Mathf.Sqrt(2 * (displacement_Y - sphereHeight) / gravity));

        return velocityXZ + velocityY;
    }


    private Vector3 CalculateLaunchVelocity()
    {
        float displacement_Y = finalDest.position.y - rbArrow.position.y;
        Vector3 displacement_XZ = new Vector3(finalDest.position.x - rbArrow.position.x, 0,
            finalDest.position.z - rbArrow.position.z);
        // With gravity -30 and height 10, the vertical speed is sqrt(600), about 24.5.
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * height);
        // For the same numbers with a level target, rise and fall each take about 0.82 s, so a
        // 16.3 m ground gap gives a horizontal speed of 10.
        Vector3 velocityXZ = displacement_XZ / (Mathf.Sqrt(-2 * height / gravity) +
                                                Mathf.Sqrt(2 * (displacement_Y - height) / gravity));

        return velocityXZ + velocityY;
    }
}
