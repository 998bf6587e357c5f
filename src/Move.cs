/*
 * Drives a lobby character each frame. For the controlled character, touches are raycast into the
 * scene, and the floor or NPC that is hit becomes a destination through SetTouchFloor and MoveTo.
 * Any character then walks toward mEndPoints in MoveAndTurn, which routes through fixed waypoints
 * one floor at a time when the target floor differs. After arrival it returns to Idle, may play a
 * random emote, and sends TalkEvent to a touched NPC. In the Guild map a floor change also sets a
 * camera pose that CameraMove eases toward. SetPlayer enables touch input, camera following and
 * move messages.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
	/// <summary>
	/// Tag of the last touched object. "NPC" makes Update send TalkEvent after arrival, and the tag
	/// is then cleared so it fires once.
	/// </summary>
	string mTag = string.Empty;
	/// <summary>
	/// Last raycast hit. Update fills it, and SetTouchFloor and the NPC talk step read it
	/// afterwards.
	/// </summary>
	RaycastHit hit;
	SangoAvatar mRole;
	bool mIsMove;
	MTextHemming mName;
	Vector3 mEndPoints;
	bool mIsPlayer;
	/// <summary>
	/// True once Idle has been requested. MoveTo clears it to force Run, so Update restores Idle
	/// only once per walk.
	/// </summary>
	bool mIsIdle;
	float mIdleTime;
	/// <summary>
	/// Emote pool for body types other than "SC". Random.Range with int bounds excludes the upper
	/// bound, so any entry can be chosen.
	/// </summary>
	eSangoAnim[] mSelfAnimForIdleAy = new eSangoAnim[]
	{
		eSangoAnim.Angry, eSangoAnim.Kiss, eSangoAnim.Wave, eSangoAnim.Cheer, eSangoAnim.Surprise, 
		eSangoAnim.Provoke, eSangoAnim.Lol, eSangoAnim.Cry, eSangoAnim.Jump, eSangoAnim.Sitting,
		eSangoAnim.Orz, eSangoAnim.Salute, eSangoAnim.Dizzy, eSangoAnim.Shy, eSangoAnim.Smile,
		eSangoAnim.Dull, eSangoAnim.Fear
	};

	eSangoAnim[] mSelfAnimForIdleSCAy = new eSangoAnim[]
	{
		eSangoAnim.Playertouch, eSangoAnim.Weak
	};

	/// <summary>
	/// Current floor, 1 to 3. MoveAndTurn changes it by one floor each time a waypoint pair is
	/// completed.
	/// </summary>
	byte mNowFloor;
	byte mEndFloor;
	/// <summary>
	/// Marks the second leg of a floor transition. It is false while heading to the first waypoint
	/// and true while heading to the second, and SetTouchFloor ignores touches while it is true.
	/// </summary>
	bool mIsReach;

	#region Camera Variable
	/// <summary>
	/// 相機移動起始座標
	/// </summary>
	Vector3 mCameraStartPos;
	/// <summary>
	/// 相機移動結束座標
	/// </summary>
	Vector3 mCameraEndPos;
	/// <summary>
	/// 相機轉向起始座標
	/// </summary>
	Vector3 mCameraStartRot;
	/// <summary>
	/// 相機轉向結束座標
	/// </summary>
	Vector3 mCameraEndRot;
	#endregion

	#region Points Variable
	/// <summary>
	/// 樓層中轉點
	/// </summary>
	Vector3[] mPointAy = new Vector3[] 
	{
		new Vector3(4.180872f, -22.55192f, 15.20943f),
		new Vector3(3.362983f, -21.71966f, 18.614305f),
		new Vector3(3.055178f, -21.71966f, 22.32641f),
		new Vector3(1.523686f, -20.28977f, 26.3604f)
	};
	#endregion

	void Awake()
	{
		mIdleTime = 0.0f;
		mIsIdle = true;
		mRole = this.GetComponent<SangoAvatar>();
		mEndPoints = Vector3.zero;
		mIsPlayer = false;
		mName = this.AddComponent<MTextHemming>("Name");
		mName.Init();
		mName.Color = "#ffff00";
		mName.Text = mName.GetComponent<TextMesh>().text;
		mNowFloor = 1;
		mEndFloor = 1;
		mIsReach = false;
	}

	void Update()
	{
		// Without a main camera nothing moves, animates or follows.
		if (Camera.main == null) { return; }

		if (mIsPlayer)
		{
			int tCnt = Input.touchCount;
			for (int i = 0; i < tCnt; i++)
			{
				Touch tTouch = Input.GetTouch(i);
				
				// mIsMove persists across frames. Began and Moved set it, Ended clears it, and
				// Stationary or Canceled keep the previous value, so a held finger keeps steering.
				if (tTouch.phase.Equals(TouchPhase.Began) || tTouch.phase.Equals(TouchPhase.Moved))
				{
					mIsMove = true;
				}
				else if (tTouch.phase.Equals(TouchPhase.Ended))
				{
					mIsMove = false;
				}

				if (mIsMove)
				{
					Ray tRay = Camera.main.ScreenPointToRay(tTouch.position);
					if (Physics.Raycast(tRay, out hit, 10000))
					{
						SetTouchFloor();
						// Only the first touch with a hit sets the destination in a frame.
						break;
					}
				}
			}
		}

		// A zero mEndPoints means no destination yet. Walking stops within 0.1 units of the
		// target.
		if (mEndPoints != Vector3.zero && Vector3.Distance(mEndPoints, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z)) > 0.1f)
		{
			MoveAndTurn();
		}
		else
		{
			if (!mRole.IsPlaying(eSangoAnim.Idle) && !mIsIdle)
			{
				if (mRole.oRole != null)
				{
					mIsIdle = true;
					MGameSys.DoStartCoroutine(mRole.PlayAnim(eSangoAnim.Idle));
				}
			}
			else if(MGameSys.Self.mMemoryLevel == 1)
			{
				mIdleTime += Time.deltaTime;

				if (mIdleTime > 30.0f)
				{
					mIdleTime = 0.0f;
					if (mRole.oRole != null)
					{
						int tRandom = 0;
						if (mRole.mBodyType == "SC")
						{
							tRandom = Random.Range(0, mSelfAnimForIdleSCAy.Length);
							MGameSys.DoStartCoroutine(mRole.PlayAnim(mSelfAnimForIdleSCAy[tRandom]));
						}
						else
						{
							tRandom = Random.Range(0, mSelfAnimForIdleAy.Length);
							MGameSys.DoStartCoroutine(mRole.PlayAnim(mSelfAnimForIdleAy[tRandom]));
						}
					}
				}
			}

			// Runs only after arrival, because it sits in the not-walking branch. hit still refers
			// to the raycast that chose this destination.
			if (mTag == "NPC" && mIsPlayer)
			{
				hit.transform.gameObject.SendMessage("TalkEvent");
				mTag = string.Empty;
			}
		}

		// The camera eases until both position and rotation are within 0.01 of their targets.
		// CameraMove refreshes the start values each frame so the gap shrinks.
		if (Vector3.Distance(mCameraEndPos, mCameraStartPos) > 0.01f || Vector3.Distance(mCameraEndRot, mCameraStartRot) > 0.01f)
		{
			CameraMove();
		}
	}

	void turn(Vector3 look)
	{
		Quaternion lookR = Quaternion.LookRotation(look - this.transform.position, new Vector3(0, 1, 0));
		// Turns gradually: the factor is deltaTime × 5, so about 0.083 at 60 fps. The name label
		// is reset to world-aligned afterwards.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookR, Time.deltaTime * 5f);
		mName.transform.eulerAngles = new Vector3(0, 0, 0);
	}

	void move()
	{
		this.transform.position = Vector3.MoveTowards(this.transform.position, mEndPoints, Time.deltaTime * 3f);
		if (mIsPlayer)
		{
			// Camera x follows only while the character is between -4.54 and 5.3. Outside that
			// range the camera stays where it is.
			if ((this.transform.position.x < -4.542795f) || (this.transform.position.x > 5.3f))
			{
				return;
			}
			Camera.main.transform.position = new Vector3(this.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
	}

	/// <summary>
	/// 點擊地板，角色綁定層數
	/// </summary>
	void SetTouchFloor()
	{
		// Blocks new destinations during the second leg of a floor transition, so a route is not
		// changed mid-way.
		if (mIsReach) { return; }
		else 
		{
			mTag = hit.transform.tag;
			// An NPC hit has no floor name, so the nearest floor plane below the hit point decides
			// the floor.
			string tFloorName = (mTag == "NPC") ? FloorNameBelow(hit.point) : hit.transform.name;
			// The Guild map has three floors, each with its own camera pose. Touching Plane2 sets
			// mEndFloor 2 and eases the camera to y -15.67, z 2.27 and pitch 16.3. Other maps keep
			// mEndFloor unchanged.
			if (MLobbyMap.sNowMapState == eMap.Guild)
			{
				//Plane1
				if (tFloorName == "Plane")
				{
					mEndFloor = 1;

					mCameraStartPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
					mCameraEndPos = new Vector3(Camera.main.transform.position.x, -19.06816f, -0.4938656f);

					mCameraStartRot = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
					mCameraEndRot = new Vector3(0.0f, 0.0f, 0.0f);

					MoveTo(hit.point, mEndFloor);
				}
				//Plane2
				else if (tFloorName == "Plane2")
				{
					mEndFloor = 2;

					mCameraStartPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
					mCameraEndPos = new Vector3(Camera.main.transform.position.x, -15.66651f, 2.26527f);

					mCameraStartRot = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
					mCameraEndRot = new Vector3(16.34838f, 0.0f, 0.0f);

					MoveTo(hit.point, mEndFloor);
				}
				//Plane3
				else if (tFloorName == "Plane3")
				{
					mEndFloor = 3;

					mCameraStartPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
					mCameraEndPos = new Vector3(Camera.main.transform.position.x, -12.73184f, 5.298469f);

					mCameraStartRot = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
					mCameraEndRot = new Vector3(21.53094f, 17.33501f, 3.604234f);

					MoveTo(hit.point, mEndFloor);
				}
			}
			else
			{
				// Lock floor
				if (hit.transform.name == "Plane" || hit.transform.tag == "NPC")
				{
					MoveTo(hit.point, mEndFloor);
				}
			}
		}
	}

	/// <summary>
	/// Name of the nearest floor plane below the point; "Plane" when none is found.
	/// </summary>
	string FloorNameBelow(Vector3 iPoint)
	{
		// RaycastAll returns hits in no set order, so the loop keeps the closest floor plane.
		RaycastHit[] tHits = Physics.RaycastAll(new Ray(iPoint, Vector3.down), 10000);
		string tName = "Plane";
		float tDist = float.MaxValue;
		for (int i = 0; i < tHits.Length; i++)
		{
			string tHitName = tHits[i].transform.name;
			if ((tHitName == "Plane" || tHitName == "Plane2" || tHitName == "Plane3") && tHits[i].distance < tDist)
			{
				tDist = tHits[i].distance;
				tName = tHitName;
			}
		}
		return tName;
	}

	void MoveAndTurn()
	{
		// These defaults are used only when mNowFloor or mEndFloor lies outside 1 to 3. Every
		// in-range case below overwrites them.
		Vector3 tEndPoints = new Vector3(mEndPoints.x, mEndPoints.y, mEndPoints.z);
		Vector3 tLookPoints = new Vector3(mEndPoints.x, this.transform.position.y, mEndPoints.z);

		// Example for floor 1 to floor 3: the character walks to mPointAy[0], then to [1] (now
		// floor 2), then to [2] and [3] (now floor 3), and finally to mEndPoints. Going down
		// reverses the order.
		if (mNowFloor == 1)
		{
			if (mEndFloor == 1)
			{
				tEndPoints = mEndPoints;
				tLookPoints = mEndPoints;
			}
			else if (mEndFloor == 2 || mEndFloor == 3)
			{
				if (!mIsReach)
				{
					tEndPoints = mPointAy[0];
					tLookPoints = mPointAy[0];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = true;
					}
				}
				else
				{
					tEndPoints = mPointAy[1];
					tLookPoints = mPointAy[1];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = false;
						mNowFloor = 2;
					}
				}
			}
		}
		else if (mNowFloor == 2)
		{
			if (mEndFloor == 1)
			{
				if (!mIsReach)
				{
					tEndPoints = mPointAy[1];
					tLookPoints = mPointAy[1];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = true;
					}
				}
				else
				{
					tEndPoints = mPointAy[0];
					tLookPoints = mPointAy[0];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = false;
						mNowFloor = 1;
					}
				}
			}
			else if (mEndFloor == 2)
			{
				tEndPoints = mEndPoints;
				tLookPoints = mEndPoints;
			}
			else if (mEndFloor == 3)
			{
				if (!mIsReach)
				{
					tEndPoints = mPointAy[2];
					tLookPoints = mPointAy[2];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = true;
					}
				}
				else
				{
					tEndPoints = mPointAy[3];
					tLookPoints = mPointAy[3];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = false;
						mNowFloor = 3;
					}
				}
			}
		}
		else if (mNowFloor == 3)
		{
			// From floor 3, a target on floor 1 or floor 2 first descends through mPointAy[3] and
			// [2]. The floor-2 branch then continues down if needed.
			if (mEndFloor == 1 || mEndFloor == 2)
			{
				if (!mIsReach)
				{
					tEndPoints = mPointAy[3];
					tLookPoints = mPointAy[3];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = true;
					}
				}
				else
				{
					tEndPoints = mPointAy[2];
					tLookPoints = mPointAy[2];

					if (Vector3.Distance(this.transform.position, tEndPoints) < 0.1f)
					{
						mIsReach = false;
						mNowFloor = 2;
					}
				}
			}
			else if (mEndFloor == 3)
			{
				tEndPoints = mEndPoints;
				tLookPoints = mEndPoints;
			}
		}
		// Moves at 3 units per second and turns with the same slerp factor as turn.
		this.transform.position = Vector3.MoveTowards(this.transform.position, tEndPoints, Time.deltaTime * 3f);
		Quaternion lookR = Quaternion.LookRotation(tLookPoints - this.transform.position, new Vector3(0, 1, 0));
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookR, Time.deltaTime * 5f);
		mName.transform.eulerAngles = new Vector3(0, 0, 0);

		if (mIsPlayer)
		{
			if ((this.transform.position.x < -4.542795f) || (this.transform.position.x > 5.3f))
			{
				return;
			}
			Camera.main.transform.position = new Vector3(this.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
	}

	void CameraMove()
	{
		if (mIsPlayer)
		{
			// The target x is the camera's current x, so only y and z ease, at 2 units per second.
			// The x axis is left to character following.
			mCameraStartPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			mCameraEndPos = new Vector3(Camera.main.transform.position.x, mCameraEndPos.y, mCameraEndPos.z);
			Camera.main.transform.position = Vector3.MoveTowards(mCameraStartPos, mCameraEndPos, Time.deltaTime * 2f);

			mCameraStartRot = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
			mCameraEndRot = new Vector3(mCameraEndRot.x, mCameraEndRot.y, mCameraEndRot.z);
			// Euler angles are treated as vectors. The direction changes by at most deltaTime
			// radians and the length by at most deltaTime × 5 per frame.
			Camera.main.transform.eulerAngles = Vector3.RotateTowards(mCameraStartRot, mCameraEndRot, Time.deltaTime * 1f, Time.deltaTime * 5f);
		}
	}

	/// <summary>
	/// 行為觸發 移動
	/// </summary>
	public void MoveTo(Vector3 iHitPoint, byte iFloor)
	{
		// A destination within 0.1 of the current one is ignored. A finger dragged in place
		// therefore does not restart Run or resend the move message every frame.
		if (Vector3.Distance(mEndPoints, iHitPoint) < 0.1f) { return; }

		mEndPoints = iHitPoint;
		mEndFloor = iFloor;
		
		if (mRole.oRole != null)
		{
			// Run restarts when the character was idle or when Run is not currently playing.
			if (mIsIdle || !mRole.IsPlaying(eSangoAnim.Run))
			{
				mIsIdle = false;
				mRole.StopAnim();
				MGameSys.Self.StartCoroutine(mRole.PlayAnim(eSangoAnim.Run));
			}
		}

		// Only the controlled character sends a move message. The second argument is 1 in the
		// Guild map and 0 elsewhere.
		if (mIsPlayer)
		{
			if (MLobbyMap.sNowMapState == eMap.Guild)
			{
				GMsgCommon.Send_Move_Msg(mEndPoints, 1, mEndFloor);
			}
			else
			{
				GMsgCommon.Send_Move_Msg(mEndPoints, 0, mEndFloor);
			}
		}
	}

	/// <summary>
	/// 綁定是控制角色或是其他角色
	/// </summary>
	public void SetPlayer(bool iValue)
	{
		// Enables touch input, camera following, camera easing and move messages.
		mIsPlayer = iValue;
	}

	/// <summary>
	/// 為了解掉再上線問題，先做 Idle 的動作
	/// </summary>
	public void Show()
	{
		// 解決重新上線再回到遊戲中1F role狀態遺失問題
		if (mRole.oRole != null)
		{
			// This plays only when oRole is set. mIsIdle is set so Update does not request Idle
			// again.
			MGameSys.Self.StartCoroutine(mRole.PlayAnim(eSangoAnim.Idle));
			mIsIdle = true;
		}
	}
}
