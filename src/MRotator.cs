/*
 * Turns an object from the Euler angles mFrom to mTo over mDuration seconds after Begin,
 * optionally looping; the component stays disabled until Begin enables it.
 */
using UnityEngine;

public class MRotator : MonoBehaviour
{
    public bool mLoop;
    public Vector3 mFrom;
    public Vector3 mTo;
    public float mDuration;
    private float mElapsedTime;

    public void Begin()
    {
        transform.localRotation = Quaternion.Euler(mFrom);
        mElapsedTime = 0.0f;
        // A non-positive duration jumps straight to mTo and leaves the component disabled, so
        // Update never divides by zero.
        if (mDuration <= 0.0f)
            transform.localRotation = Quaternion.Euler(mTo);
        else
            enabled = true;
    }

    private void Awake()
    {
        enabled = false;
    }

    private void Update()
    {
        float num = mElapsedTime / mDuration;
        if (1f <= num)
        {
            // Looping subtracts one duration, so leftover time carries into the next pass.
            if (mLoop)
                mElapsedTime -= mDuration;
            else
            {
                transform.localRotation = Quaternion.Euler(mTo);
                enabled = false;
                return;
            }
        }
        // Angles are interpolated per component rather than as quaternions, so mFrom 0 to mTo 360
        // turns through a full circle.
        transform.localRotation = Quaternion.Euler((mTo - mFrom) * num + mFrom);
        mElapsedTime += Time.deltaTime;
    }
}
