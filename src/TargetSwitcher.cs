/*
 * Tracks this object's child targets in order and which one is active. NextTargetCall advances
 * them through targetIndex and SwitchTarget, which moves the light indicator, raises
 * onSpeedIncrease and ends the game past the last target. SwitchTargetDestination picks the point
 * an arrow aims at and sets isOuter, which Arrow and NextTargetCall read to judge hits.
 */
using UnityEngine;

public class TargetSwitcher : MonoBehaviour
{
    public static TargetSwitcher instance;
    [HideInInspector]
    public int targetIndex;
    private Transform[] targetsTransform;
    [HideInInspector]
    public Transform currentTargetTransform;
    private int childCount;
    public event System.Action onSpeedIncrease;
    [HideInInspector]
    public Transform finalDestiation;
    [HideInInspector]
    public bool isOuter;
    [HideInInspector]
    public bool canBreak;
    [HideInInspector]
    public int arrowIndex;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        GetTargetTransforms();
    }

    void Start()
    {
        SwitchTargetStart();
    }

    private void GetTargetTransforms()
    {
        // Each child target is expected to hold a middle point at child 0, a star group at 1, an
        // outer group at 2 and a light at 3.
        childCount = gameObject.transform.childCount;
        targetsTransform = new Transform[childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            targetsTransform[i] = transform.GetChild(i);
            targetsTransform[i].GetChild(3).gameObject.SetActive(false); //DESABLE LIGHT AT START
        }
    }

    public void SwitchTargetStart()
    {
        // Unlike SwitchTarget, this also enables shooting, and it never sets canBreak or ends the
        // game.
        if (targetIndex < childCount)
        {
            onSpeedIncrease?.Invoke();
            ArrowLauncher.instance.canShoot = true;
            ArrowLauncher.instance.DisableAllArrows();
            currentTargetTransform = targetsTransform[targetIndex];
            //CALL THE LIGHT INDICATOR
            targetsTransform[targetIndex].GetChild(3).gameObject.SetActive(true);
            if (targetIndex > 0)
            {
                targetsTransform[targetIndex - 1].GetChild(3).gameObject.SetActive(false);
            }
        }
    }

    public void SwitchTarget()
    {
        if (targetIndex < childCount)
        {
            onSpeedIncrease?.Invoke();
            ArrowLauncher.instance.DisableAllArrows();
            currentTargetTransform = targetsTransform[targetIndex];
            //CALL THE LIGHT INDICATOR
            targetsTransform[targetIndex].GetChild(3).gameObject.SetActive(true);
            if (targetIndex > 0)
            {
                targetsTransform[targetIndex - 1].GetChild(3).gameObject.SetActive(false);
            }
            // Only the last target is breakable: with three targets, index 2 sets canBreak and
            // bumps arrowIndex.
            if(targetIndex == childCount - 1)
            {
                canBreak = true;
                arrowIndex++;
            }
        }
        else
        {
            // The index has reached childCount, so the last target's light is switched off before
            // completion.
            targetsTransform[targetIndex - 1].GetChild(3).gameObject.SetActive(false);
            GameManager.instance.GameComplete();
            Debug.Log("STOP HERE");
        }
    }

    public Transform SwitchTargetDestination()
    {
        if(targetIndex < childCount)
        {
            //GET THE RING SPLASH POS
            int ringPos = RingPosition.instance.ringPos;
            // Integer Range excludes the upper bound, giving 0 to 4, so the star and outer groups
            // each need at least five points.
            int pointIndex = UnityEngine.Random.Range(0, 5); //STAR DESTINATION
            //CALCULATE THE RING POS
            if (ringPos == 0)
            {
                //MIDDLE CALCULATION
                isOuter = false;
                finalDestiation = targetsTransform[targetIndex].GetChild(ringPos);
            }
            else if(ringPos == 1)
            {
                isOuter = false;
                //STAR CALCULATION
                finalDestiation = targetsTransform[targetIndex].GetChild(1).GetChild(pointIndex);
            }
            else if(ringPos == 2)
            {
                isOuter = true;
                //OUTER CALCULATION
                finalDestiation = targetsTransform[targetIndex].GetChild(2).GetChild(pointIndex);
            }
        }
        // For a ringPos other than 0, 1 or 2, or an index past the end, the earlier destination
        // (null at first) is returned and isOuter is left unchanged.
        return finalDestiation;
    }
}
