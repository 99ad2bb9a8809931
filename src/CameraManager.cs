/*
 * Moves the main camera each frame: flights started by GoTo and AlignWithTrackBegining, then the
 * current CamMode. FollowTarget eases toward follow_Position while looking at follow_LookPosition,
 * RotateAround turns around the target, Basic keeps the camera where it is.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    private const float FlightDuration = 1f; // s
    private const float OrbitSpeed = 10f; // degrees per second

    /// <summary>False while the camera is flying to a pose.</summary>
    public bool alignmentCompleted = true;
    public float smoothFactor = 0.5f;
    public Vector3 follow_Position;
    public Vector3 follow_LookPosition;
    public Rect BaseRect = new Rect(0, 0, 1, 1);
    public Rect RectView = new Rect(0, 0, 1, 1);
    public CamMode Mode { get; private set; } = CamMode.Basic;

    private Transform target;
    private int followSpeed = 1;
    private Vector3 fromPos, toPos;
    private Quaternion fromRot, toRot;
    private float flightTime, flightDuration;
    private CamMode arrivalMode;

    public void SetCamMode(CamMode pMode, Transform pTarget = null)
    {
        Mode = pMode;
        if (pTarget != null)
            target = pTarget;
    }

    public void SetFollowSpeed(int pSpeed)
    {
        followSpeed = pSpeed;
    }

    public Vector3 GetPos()
    {
        return transform.position;
    }

    public Quaternion GetRot()
    {
        return transform.rotation;
    }

    /// <summary>Flies to the follow pose the simulation has just set, then follows pTarget.</summary>
    public void AlignWithTrackBegining(Transform pTarget, bool pImmediate)
    {
        target = pTarget;
        GoTo(follow_Position, Quaternion.LookRotation(follow_LookPosition - follow_Position), pImmediate, CamMode.FollowTarget);
    }

    /// <summary>Flies to the pose (pImmediate: arrives on the next frame) and then sets pMode; a camera already there stops any flight and arrives at once.</summary>
    public void GoTo(Vector3 pPos, Quaternion pRot, bool pImmediate, CamMode pMode)
    {
        if (transform.position == pPos && Quaternion.Dot(transform.rotation, pRot) > 0.99999f)
        {
            Mode = pMode;
            alignmentCompleted = true;
            return;
        }
        fromPos = transform.position;
        fromRot = transform.rotation;
        toPos = pPos;
        toRot = pRot;
        flightTime = 0f;
        flightDuration = pImmediate ? 0f : FlightDuration;
        arrivalMode = pMode;
        alignmentCompleted = false;
    }

    void Update()
    {
        if (!alignmentCompleted)
        {
            flightTime += Time.deltaTime;
            float t = flightDuration > 0 ? Mathf.Clamp01(flightTime / flightDuration) : 1f;
            transform.position = Vector3.Lerp(fromPos, toPos, t);
            transform.rotation = Quaternion.Lerp(fromRot, toRot, t);
            if (t >= 1f)
            {
                alignmentCompleted = true;
                Mode = arrivalMode;
            }
            return;
        }

        switch (Mode)
        {
            case CamMode.FollowTarget:
                float k = Mathf.Clamp01(smoothFactor * followSpeed * Time.deltaTime);
                transform.position = Vector3.Lerp(transform.position, follow_Position, k);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(follow_LookPosition - transform.position), k);
                break;
            case CamMode.RotateAround:
                if (target == null)
                    break;
                float a = OrbitSpeed * Mathf.Deg2Rad * Time.deltaTime;
                Vector3 offset = transform.position - target.position;
                transform.position = target.position + new Vector3(offset.x * Mathf.Cos(a) + offset.z * Mathf.Sin(a),
                    offset.y, offset.z * Mathf.Cos(a) - offset.x * Mathf.Sin(a));
                transform.LookAt(target.position);
                break;
        }
    }
}
