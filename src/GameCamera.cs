/*
 * Makes this rig follow a target using named configurations, each giving an offset and how fast to
 * close the gap. Every Update moves the rig toward target plus offset at a capped speed, along a
 * straight line in AxleSingleLerpMode and per axis otherwise. ChangeCamera swaps the target and/or
 * configuration and can snap instantly, and CheckFinishMoving tells callers when the rig has
 * arrived. Shakes act on the camera's own transform, which is reset to local zero while time is
 * stopped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public enum CameraMotionType
    {
        Axle3LerpMode,
        AxleSingleLerpMode
    }
    public enum SmoothFollowUpdateType
    {
        Update,
        LateUpdate,
        FixedUpdate,
    }

    [Serializable]
    public class CameraConfig
    {
        public CameraMotionType motionType;
        public string name;
        public Vector3 positionOffset;
        public float distanceDamping = 40;
        /// <summary>
        /// Units per second per axis in the non-single mode; an axis left at zero never moves.
        /// </summary>
        public Vector3 positionDamping = Vector3.zero;
    }

    public Camera theCamera;
    public CameraConfig nowCameraData;
    public List<CameraConfig> cameraDataList = new List<CameraConfig>();
    [SerializeField]
    private Transform target;
    private bool isShake = false;

    public Transform cameraTransfrom { get { return theCamera.transform; } }

    public CameraConfig GetCameraData(string cameraName)
    {
        // An empty name is logged but still searched; the first config whose name matches is
        // returned, or null after logging.
        if (string.IsNullOrEmpty(cameraName))
        {
            Debug.LogError("Null Camera Name" + Time.time, this.gameObject);
        }
        for (int i = 0; i < cameraDataList.Count; i++)
        {
            if (cameraDataList[i].name == cameraName)
            {
                return cameraDataList[i];
            }
        }
        Debug.LogError("not find cameraData :" + cameraName, this.gameObject);
        return null;
    }

    public void ChangeCamera(Transform _target, bool fixPosition = false)
    {
        ChangeCamera(_target, nowCameraData.name, fixPosition);
    }

    public void ChangeCamera(string cameraName, bool fixPosition = false)
    {
        ChangeCamera(target, cameraName, fixPosition);
    }

    public void ChangeCamera(Transform _target, string cameraName, bool fixPosition)
    {
        target = _target;
        var data = GetCameraData(cameraName);
        // When the name isn't found the previous configuration stays active, but the new target
        // still applies.
        if (data != null)
        {
            nowCameraData = data;
        }
        MoveDelta(fixPosition);
    }

    public void Init(Transform _target, string name)
    {
        ChangeCamera(_target, name, true);
    }

    [ContextMenu("BigShake")]
    public void BigShake()
    {        
        theCamera.gameObject.transform.DOShakePosition(.5f, new Vector3(.1f, .1f), 10).SetId("shake");
    }

    void Update()
    {
        // While time is stopped the shake tween is killed and the camera goes back to its local
        // origin, so it never freezes off-centre.
        if (TimeManager.scale == 0) {
            isShake = false;
            cameraTransfrom.localPosition = Vector3.zero;
            DG.Tweening.DOTween.Kill("shake", false);
        }
        MoveDelta(false);
    }

    void MoveDelta(bool forcePosition)
    {
        if (target == null)
            return;
        var deltaTime = Time.deltaTime;
        var targetPosition = target.position + nowCameraData.positionOffset;
        if (forcePosition)
        {
            transform.position = targetPosition;
        }
        else if (nowCameraData.motionType == CameraMotionType.AxleSingleLerpMode)
        {
            // MoveTowards gives a constant speed, not an eased fraction: damping 40 at 0.02 s per
            // frame moves at most 0.8 units toward the target.
            transform.position = MoveDamping(transform.position, targetPosition, nowCameraData.distanceDamping, deltaTime);
        }
        else
        {
            transform.position = MoveDamping(transform.position, targetPosition, nowCameraData.positionDamping, deltaTime);
        }
    }

    public bool CheckFinishMoving()
    {
        var finished = false;
        if (target == null)
            return finished;
        var targetPosition = target.position + nowCameraData.positionOffset;
        var offset = targetPosition - this.transform.position;
        if (nowCameraData.motionType != CameraMotionType.AxleSingleLerpMode)
        {
            // Axes with zero damping never move in per-axis mode, so their gap is ignored;
            // otherwise the rig could never count as finished.
            if (nowCameraData.positionDamping.x == 0)
            {
                offset.x = 0;
            }
            if (nowCameraData.positionDamping.y == 0)
            {
                offset.y = 0;
            }
            if (nowCameraData.positionDamping.z == 0)
            {
                offset.z = 0;
            }
        }
        // Arrived when the remaining gap is under 0.1 units; with no target it reports not
        // finished.
        finished = (offset.magnitude < .1f);
        return finished;
    }

    public Vector3 MoveDamping(Vector3 current, Vector3 target, Vector3 damping, float deltaTime)
    {
        // Each axis has its own step: damping (5, 0, 0) at 0.02 s moves x by at most 0.1 and
        // leaves y and z still.
        current.x = Mathf.MoveTowards(current.x, target.x, damping.x * deltaTime);
        current.y = Mathf.MoveTowards(current.y, target.y, damping.y * deltaTime);
        current.z = Mathf.MoveTowards(current.z, target.z, damping.z * deltaTime);
        return current;
    }

    public Vector3 MoveDamping(Vector3 current, Vector3 target, float damping, float deltaTime)
    {
        current = Vector3.MoveTowards(current, target, damping * deltaTime);
        return current;
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return theCamera.ScreenToWorldPoint(position);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return theCamera.WorldToScreenPoint(position);
    }

    public bool IsInScreen(Vector3 position)
    {
        var screenPosition = WorldToScreenPoint(position);
        if (screenPosition.x < 0 || screenPosition.x > Screen.width ||
            screenPosition.y < 0 || screenPosition.y > Screen.height)
        {
            return false;
        }
        return true;
    }

    public bool IsInScreen(BeltPlayer player)
    {
        // Tests a point halfway up the player along its own up axis rather than its pivot.
        return IsInScreen(player.transform.position + player.transform.up * player.beltFollowItem.height / 2);
    }
}
