// Stand-in for Unity's ParticleSystem and the legacy ParticleEmitter (UnityEngine), for running the game off-engine:
// they keep their settings and play state; no particle is drawn. A system on placeholder art has no particles to show
// and is over as soon as it starts.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool mSetUp, mPlaying, mPaused;
		// the system's time at the game time mMark
		float mTimeAtMark, mMark;
		// when each particle emitted by Emit dies
		List<float> mParticleEnds = new List<float>();

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;

		void Awake()
		{
			if (!mSetUp && gameObject.InPlaceholderTree)
			{
				duration = 0f;
				loop = false;
				startLifetime = 0f;
			}
			mSetUp = true;
		}

		void OnEnable()
		{
			if (playOnAwake) Play(false);
		}

		float RawTime { get { return mPlaying && !mPaused ? mTimeAtMark + (Time.time - mMark) * playbackSpeed : mTimeAtMark; } }

		// A system that does not loop is over when it has emitted for its duration and the last particles have died.
		void Refresh()
		{
			if (mPlaying && !mPaused && !loop && RawTime >= duration + startLifetime)
			{
				mPlaying = false;
				mTimeAtMark = 0f;
			}
			mParticleEnds.RemoveAll(e => e <= Time.time);
		}

		public float time
		{
			get { Refresh(); return RawTime; }
			set { mTimeAtMark = value; mMark = Time.time; }
		}

		public bool isPlaying { get { Refresh(); return mPlaying && !mPaused; } }
		public bool isPaused { get { Refresh(); return mPlaying && mPaused; } }
		public bool isStopped { get { Refresh(); return !mPlaying; } }

		public int particleCount { get { Refresh(); return mParticleEnds.Count; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			Refresh();
			if (!mPlaying) mTimeAtMark = 0f;
			mMark = Time.time;
			mPlaying = true;
			mPaused = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			Refresh();
			if (mPlaying && !mPaused)
			{
				mTimeAtMark = RawTime;
				mPaused = true;
			}
			if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			mPlaying = false;
			mPaused = false;
			mTimeAtMark = 0f;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			mParticleEnds.Clear();
			if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false);
		}

		// Emits that many particles at once; each lives startLifetime seconds.
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++) mParticleEnds.Add(Time.time + startLifetime);
		}

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				if (p != this) yield return p;
		}
	}

	public sealed class ParticleEmitter : Component
	{
		bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		// Whether it keeps emitting.
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
	}
}
