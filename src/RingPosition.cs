/*
 * Stores which ring was hit as an integer code: 0 for centre, 1 for inner and 2 for outer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingPosition : MonoBehaviour
{
    public static RingPosition instance;
    [HideInInspector]
    public int ringPos;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }


    private void Centre()
    {
        ringPos = 0;
    }

    private void Inner()
    {
        ringPos = 1;
    }

    private void Outer()
    {
        ringPos = 2;
    }
}
