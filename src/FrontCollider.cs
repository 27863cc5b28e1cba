/*
 * Hides a confetti child at start and shows it on request. When a Target-tagged collider enters
 * the trigger, it raises onSpeedDecrease and lets the ArrowLauncher fire again.
 */
using System;
using UnityEngine;

public class FrontCollider : MonoBehaviour
{
    public static FrontCollider instance;

    private GameObject confetti;
    public event Action onSpeedDecrease;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        confetti = gameObject.transform.GetChild(0).gameObject;
        confetti.SetActive(false);
        
        // Handlers run here only if they subscribed before this Start.
        if (onSpeedDecrease != null)
        {
            onSpeedDecrease();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Target")
        {
            onSpeedDecrease();

            ArrowLauncher.instance.canShoot = true;
        }
    }

    public void ThrowConfetti()
    {
        confetti.SetActive(true);
    }
}
