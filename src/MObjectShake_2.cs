/*
 * Bobs an object vertically along a sine curve for a set time while keeping its x on the player
 * position from MNpcManager. Play stores the amplitude, duration and speed and sets the state.
 * When the state is 1, Update starts DoState_1 once and moves to state 2 so it is not started
 * again. Stop clears the values and puts y back at the original height.
 */
using System.Collections;
using UnityEngine;

public class MObjectShake_2 : MonoBehaviour
{
    private float mdegree;
    private float mShakeMargin;
    private Vector3 mOriPos;
    private int mState;
    private float mPosY;
    private float mShakeTime;
    private float mShakeSpeed;

    private void Awake()
    {
        mdegree = 0.0f;
        mShakeMargin = 1f;
        mOriPos = transform.localPosition;
        mState = 0;
        mShakeTime = 0.0f;
        mPosY = 0.0f;
    }

    private void Update()
    {
        switch (mState)
        {
            case 0:
                break;
            case 1:
                mState = 2;
                StartCoroutine(DoState_1());
                break;
            case 2:
                break;
        }
    }

    private void Reset()
    {
        if (mdegree == 0.0f)
            return;
        mdegree = 0.0f;
        mShakeMargin = 1f;
        transform.localPosition = mOriPos;
        mState = 0;
        mShakeTime = 0.0f;
    }

    private IEnumerator DoState_1()
    {
        // Without MNpcManager the state goes back to 1, so Update tries again on the next frame.
        if (MNpcManager.Self == null)
        {
            mState = 1;
            yield break;
        }

        float aTime = 0;
        while (aTime < mShakeTime && MNpcManager.Self != null)
        {
            aTime += Time.deltaTime;
            mdegree += mShakeSpeed;
            // mdegree grows by mShakeSpeed each frame, and the sine completes a cycle every 720
            // units with an amplitude of 0.1 times mShakeMargin; for example, mdegree 180 gives
            // the original y plus 0.1 times the margin.
            mPosY = mOriPos.y + Mathf.Sin(Mathf.PI * (mdegree / 360)) / 10 * mShakeMargin;
            transform.localPosition = new Vector3(
                MNpcManager.Self.GetSelfPlayerPos().x,
                mPosY,
                mOriPos.z
            );
            yield return null;
        }

        // After the loop the object holds its last position for another mShakeTime before Stop
        // resets it.
        yield return new WaitForSeconds(mShakeTime);
        Stop();
    }

    public void Play(int iState, float iMultiple, float iTime, float iShakeSpeed)
    {
        mShakeMargin = iMultiple;
        mShakeTime = iTime;
        mShakeSpeed = iShakeSpeed;
        mState = iState;
    }

    public void Stop()
    {
        mdegree = 0.0f;
        mShakeMargin = 1f;
        mShakeTime = 0.0f;
        mState = 0;

        if (MNpcManager.Self == null)
            return;
        
        transform.localPosition = new Vector3(
                   MNpcManager.Self.GetSelfPlayerPos().x,
                   mOriPos.y,
                   mOriPos.z
               );
    }
}
