/*
 * Every frame, points the attached Cinemachine camera's look-at target at the target
 * TargetSwitcher currently marks active.
 */
using UnityEngine;
using Cinemachine;

public class ChangeCameraTarget : MonoBehaviour
{
    private CinemachineVirtualCamera virtualCamera;
    private Transform cameraTarget;

    private void Awake()
    {
        virtualCamera = GetComponent<CinemachineVirtualCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        virtualCamera.m_LookAt = TargetSwitcher.instance.currentTargetTransform;
    }
}
