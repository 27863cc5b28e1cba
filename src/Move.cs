/*
 * Slides this object along negative x while the game runs, switching between a base speed and a
 * burst speed when TargetSwitcher and FrontCollider raise their events.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    private float timer;
    private float value;
    private float moveSpeed;
    private float burstSpeed;
    private float currentMoveSpeed;
    private TargetSwitcher targetSwitcher;
    private FrontCollider frontCollider;

    void Start()
    {
        targetSwitcher = FindObjectOfType<TargetSwitcher>();
        targetSwitcher.onSpeedIncrease += SpeedIncrease;

        frontCollider = FindObjectOfType<FrontCollider>();
        frontCollider.onSpeedDecrease += DecreaseSpeed;

        moveSpeed = 2f;
        currentMoveSpeed = moveSpeed;
        burstSpeed = moveSpeed;
        // 2 + (2 / 100) * 800 = 18, the base plus 800 percent, nine times the base speed.
        burstSpeed += (moveSpeed / 100) * 800f; //BURST SPEED INCREASE 800%
    }

    void Update()
    {
        if (GameManager.instance.isStart && !GameManager.instance.isGameComplete)
        {
            // Scaled by frame time, so at speed 2 the object moves 2 units per second toward -x.
            transform.position += new Vector3(Time.deltaTime * currentMoveSpeed * -1f, 0f, 0f);
        }
    }

    public void SpeedIncrease()
    {
        currentMoveSpeed = burstSpeed;
    }

    void DecreaseSpeed()
    {
        currentMoveSpeed = moveSpeed;
    }
}
