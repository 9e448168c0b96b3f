/*
 * Moves this object along a Curvy spline at a constant speed and reports when it reaches the end.
 * StartMove resets the parameter to InitialF, waits for the spline to initialize, snaps the object
 * to its start point and only then enables movement. Each tick of the chosen update loop advances
 * the parameter by Speed times delta time through MoveFast, which applies the clamping mode and
 * may flip direction. Once the parameter reaches 0.99, the over events fire and movement stops
 * until ReStart.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using FluffyUnderware.Curvy;
using UnityEngine.Events;

[System.Obsolete("Use SplineController instead!")]
[ExecuteInEditMode]
public class FlyFollowSpline : MonoBehaviour
{
    public CurvySplineBase Spline;
    public CurvyClamping Clamping;
    [Range(0, 1)]
    public float InitialF;
    public float Speed = 0f;
    public CurvyUpdateMethod UpdateIn;
    private float mTF = 0;
    public bool needTransformPointFlag = true;
    public bool Forward = true;
    private bool isMoving = false;
	public UnityEvent overEvents = new UnityEvent();
    public float TF
    {
        get { return mTF; }
        set { mTF = value; }
    }


    public int Dir
    {
        get { return Forward ? 1 : -1; }
        set
        {
            // Zero counts as forward; only the sign is mapped onto Forward.
            bool Fwd = value >= 0;
            if (Fwd != Forward)
                Forward = Fwd;
        }
    }

    public void Start()
    {
        StartCoroutine(StartMove());
    }

    [ContextMenu("Test")]
    public void ReStart()
    {
        StartCoroutine(StartMove());
    }

    public void MoveOver()
    {
        if (overEvents != null)
            overEvents.Invoke();

        isMoving = false;
    }

    IEnumerator StartMove()
    {
        mTF = InitialF;

        // Direction is carried by Dir rather than by the sign of Speed, so the speed is forced
        // non-negative.
        Speed = Mathf.Abs(Speed);

        mTransform = transform;
        if (Spline)
        {
            while (!Spline.IsInitialized)
            {
                yield return null;
            }
            InitPosAndRot();
        }
        isMoving = true;
    }

    void Update()
    {
        if (UpdateIn == CurvyUpdateMethod.Update)
        {
            doUpdate();
        }
    }

    void LateUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.LateUpdate)
        {
            doUpdate();
        }
    }

    void FixedUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.FixedUpdate)
        {
            doUpdate();
        }
    }

    private void doUpdate()
    {
        if (!isMoving)
        {
            return;
        }
        if (!Spline || !Spline.IsInitialized)
        {
            return;
        }

        if (Application.isPlaying)
        {
            int localDir = Dir;
            // MoveFast writes the new parameter and direction back by reference; the direction
            // goes through a local because a property cannot be passed by ref.
            Spline.MoveFast(ref mTF, ref localDir, Speed * Time.deltaTime, Clamping);
            getInterpolatedSourcePosition(Spline, mTF, out targetPos, out targetTan, out targetUp);
            transform.position = targetPos;
            Dir = localDir;
            // Reaching this threshold ends the run once, because MoveOver clears isMoving.
            if (mTF >= 0.99f)
            {
                MoveOver();
            }
        }
        else
        {
            InitPosAndRot();
        }

    }

    private void getInterpolatedSourcePosition(CurvySplineBase spline, float tf, out Vector3 position, out Vector3 tangent, out Vector3 up)
    {
        position = spline.Interpolate(tf);
        tangent = spline.GetTangent(tf, position);
        up = spline.GetOrientationUpFast(tf);
        // When set, results in the spline's local space are converted to world space through the
        // spline's transform.
        if (needTransformPointFlag)
        {
            position = spline.transform.TransformPoint(position);
            tangent = spline.transform.TransformDirection(tangent);
            up = spline.transform.TransformDirection(up);
        }
    }

    private void InitPosAndRot()
    {
        if (!Spline)
        {
            return;
        }
        getInterpolatedSourcePosition(Spline, InitialF, out targetPos, out targetTan, out targetUp);
        if (targetPos != mTransform.position)
        {
            mTransform.position = targetPos;
        }
    }

    Transform mTransform;
    Vector3 targetPos;
    Vector3 targetTan;
    Vector3 targetUp;
}
