/*
 * Makes an object jitter around its resting local position in bursts: it waits a random time
 * between mRandomMin and mRandomMax, shakes for 0.4 to 0.8 seconds, snaps back and waits again.
 * Update dispatches on mState (0 idle, 1 waiting, 2 shaking). Awake starts the cycle through
 * Begin, and Stop restores the position only when called mid-shake.
 */
using UnityEngine;

public class MObjectShake : MonoBehaviour
{
    private float mTimeCount;
    private float mTimeDecide;
    private float mTimeFrame;
    public float mRandomMin;
    public float mRandomMax;
    public Vector3 mShakeMin;
    public Vector3 mShakeMax;
    private int mState;
    private Vector3 mOriginalPos;
    private bool mUp;

    private void Awake()
    {
        mTimeCount = 0.0f;
        mTimeDecide = 0.0f;
        mOriginalPos = transform.localPosition;
        Begin();
    }

    private void Update()
    {
        switch (mState)
        {
            case 0:
                break;
            case 1:
                DoState_1();
                break;
            case 2:
                DoState_2();
                break;
        }
    }

    public void Reset()
    {
        mState = 0;
        mTimeCount = 0.0f;
        mTimeDecide = Random.Range(mRandomMin, mRandomMax);
        mTimeFrame = 0.0f;
        mUp = true;
    }

    public void Begin()
    {
        Reset();
        mState = 1;
    }

    public void Stop()
    {
        if (mState == 2)
            transform.localPosition = mOriginalPos;
        mState = 0;
    }

    private void DoState_1()
    {
        mTimeCount += Time.deltaTime;
        if (mTimeCount > mTimeDecide)
        {
            // The rest position is captured at the start of each shake, so any movement made while
            // waiting becomes the new centre.
            mOriginalPos = transform.localPosition;
            mState = 2;
            mTimeCount = 0.0f;
            mTimeDecide = Random.Range(0.4f, 0.8f);
        }
    }

    private void DoState_2()
    {
        mTimeCount += Time.deltaTime;
        if (mTimeCount > mTimeDecide)
        {
            transform.localPosition = mOriginalPos;
            Begin();
        }
        else
        {
            // Offsets are applied at most once every 0.05 seconds; subtracting the step instead of
            // zeroing keeps that rate on long frames.
            mTimeFrame += Time.deltaTime;
            if (mTimeFrame < 0.05f)
                return;
            mTimeFrame -= 0.05f;
            Vector3 originalPos = mOriginalPos;
            if (mUp)
            {
                // Each step adds or subtracts a random offset from the rest position, alternating
                // sign, divided by the elapsed shake time so the shake starts large and fades; the
                // 0.001 keeps the divisor non-zero. An offset of 0.1 moves about 1.96 units at
                // 0.05 s but only about 0.2 at 0.5 s.
                originalPos.x += Random.Range(mShakeMin.x, mShakeMax.x) / (mTimeCount + 0.001f);
                originalPos.y += Random.Range(mShakeMin.y, mShakeMax.y) / (mTimeCount + 0.001f);
                originalPos.z += Random.Range(mShakeMin.z, mShakeMax.z) / (mTimeCount + 0.001f);
                mUp = !mUp;
            }
            else
            {
                originalPos.x -= Random.Range(mShakeMin.x, mShakeMax.x) / (mTimeCount + 0.001f);
                originalPos.y -= Random.Range(mShakeMin.y, mShakeMax.y) / (mTimeCount + 0.001f);
                originalPos.z -= Random.Range(mShakeMin.z, mShakeMax.z) / (mTimeCount + 0.001f);
                mUp = !mUp;
            }
            transform.localPosition = originalPos;
        }
    }
}
