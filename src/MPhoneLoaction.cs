using UnityEngine;

/// <summary>
/// Watches the accelerometer and calls OnShake when the phone is shaken: the change of the
/// acceleration from one frame to the next (in units of gravity) reaches mSharkNeedPower. After a
/// shake it waits a second before it can fire again.
/// </summary>
public class MPhoneLoaction : MonoBehaviour
{
	/// <summary>
	/// Change of acceleration a shake needs.
	/// </summary>
	public float mSharkNeedPower = 3f;

	public TOnEvent OnShake;

	/// <summary>
	/// The last frame's change of acceleration, and the acceleration itself.
	/// </summary>
	public float mPower;
	public float mX;
	public float mY;
	public float mZ;

	const float cShakeWait = 1f;

	Vector3 mLastAcc;
	bool mHaveLast = false;
	float mWait = 0f;

	void Update()
	{
		Vector3 aAcc = Input.acceleration;
		mX = aAcc.x;
		mY = aAcc.y;
		mZ = aAcc.z;
		if (!mHaveLast)
		{
			mLastAcc = aAcc;
			mHaveLast = true;
			return;
		}
		mPower = (aAcc - mLastAcc).magnitude;
		mLastAcc = aAcc;
		if (mWait > 0f)
		{
			mWait -= Time.deltaTime;
			return;
		}
		if (mPower >= mSharkNeedPower && OnShake != null)
		{
			mWait = cShakeWait;
			OnShake();
		}
	}
}
