// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, WrapMode and PlayMode (UnityEngine), for running
// the game off-engine: nothing moves, but a played state runs for its clip's length in game time (a placeholder clip
// lasts 0 s) and then stops, so code that waits for an animation goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public sealed class AnimationClip : Object
	{
		internal float mLength;

		public AnimationClip() { }

		internal AnimationClip(string iName, float iLength)
		{
			name = iName;
			mLength = iLength;
		}

		// Seconds.
		public float length { get { return mLength; } }
		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public sealed class AnimationState
	{
		internal Animation mAnimation;
		AnimationClip mClip;
		string mName;
		bool mEnabled;
		float mSpeed = 1f;
		// the state's time at the game time mMark; while enabled it runs on from there at mSpeed
		float mTimeAtMark;
		float mMark;

		internal AnimationState(Animation iAnimation, AnimationClip iClip, string iName)
		{
			mAnimation = iAnimation;
			mClip = iClip;
			mName = iName;
		}

		public string name { get { return mName; } set { mName = value; } }
		public AnimationClip clip { get { return mClip; } internal set { mClip = value; } }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return mClip == null ? 0f : mClip.length; } }

		public float speed
		{
			get { return mSpeed; }
			set
			{
				mTimeAtMark = RawTime;
				mMark = Time.time;
				mSpeed = value;
			}
		}

		float RawTime { get { return mEnabled ? mTimeAtMark + (Time.time - mMark) * mSpeed : mTimeAtMark; } }

		public float time
		{
			get { Update(); return RawTime; }
			set
			{
				mTimeAtMark = value;
				mMark = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		// Playing (set on by Play, off when stopped or when a one-shot clip has run out).
		public bool enabled
		{
			get { Update(); return mEnabled; }
			set
			{
				if (value == mEnabled) return;
				mTimeAtMark = RawTime;
				mMark = Time.time;
				mEnabled = value;
			}
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (mClip != null && mClip.wrapMode != WrapMode.Default) return mClip.wrapMode;
				if (mAnimation != null && mAnimation.wrapMode != WrapMode.Default) return mAnimation.wrapMode;
				return WrapMode.Once;
			}
		}

		// A one-shot clip stops (and rewinds) once its length has passed; a looping one runs until stopped, unless it
		// has no length at all.
		void Update()
		{
			if (!mEnabled) return;
			float t = RawTime;
			bool aOver = mSpeed >= 0f ? t >= length : t <= 0f;
			if (!aOver) return;
			WrapMode w = EffectiveWrap;
			if (length > 0f && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever)) return;
			mEnabled = false;
			mTimeAtMark = 0f;
			mMark = Time.time;
		}

		internal void Stop()
		{
			mEnabled = false;
			mTimeAtMark = 0f;
			mMark = Time.time;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> mStates = new List<AnimationState>();

		// The default clip, played by Play() and (with playAutomatically) when the object becomes active.
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		void OnEnable()
		{
			if (playAutomatically && clip != null) Play();
		}

		AnimationState Find(string iName)
		{
			foreach (AnimationState s in mStates)
				if (s.name == iName) return s;
			return null;
		}

		// The state of that name; null when there is no such clip, except on placeholder art, whose missing clips are
		// made (with no length) when looked up.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null && name != null && gameObject != null && gameObject.InPlaceholderTree)
				{
					s = new AnimationState(this, new AnimationClip(name, 0f), name);
					mStates.Add(s);
				}
				return s;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) { Debug.LogError("AddClip: the clip is null"); return; }
			AnimationState s = Find(newName);
			if (s != null) { s.clip = clip; return; }
			mStates.Add(new AnimationState(this, clip, newName));
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }

		public bool Play(PlayMode mode)
		{
			if (clip == null) return false;
			AnimationState s = null;
			foreach (AnimationState x in mStates)
				if (x.clip == clip) { s = x; break; }
			if (s == null)
			{
				s = new AnimationState(this, clip, clip.name);
				mStates.Add(s);
			}
			return Start(s, mode);
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return Start(s, mode);
		}

		// Nothing is blended here, so a cross-fade plays the state as Play does.
		public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		// Stops the others of its layer (or all), and starts the state unless it is already playing.
		bool Start(AnimationState iState, PlayMode iMode)
		{
			foreach (AnimationState s in mStates)
				if (s != iState && (iMode == PlayMode.StopAll || s.layer == iState.layer)) s.Stop();
			iState.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in mStates) s.Stop();
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) s.Stop();
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in mStates)
					if (s.enabled) return true;
				return false;
			}
		}

		// Puts the object in the pose of the current time; there is no pose here.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }
	}
}
