// Stand-in for Unity's AudioSource and AudioListener (UnityEngine), for running the game off-engine: no sound, but a
// played clip counts as playing for its length in game time (a placeholder clip lasts 0 s).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool mPlaying, mPaused;
		// the playback position at the game time mMark
		float mTimeAtMark, mMark;
		readonly List<float> mOneShotEnds = new List<float>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		float ClipLength { get { return clip == null ? 0f : clip.length; } }
		float Rate { get { return pitch == 0f ? 0f : System.Math.Abs(pitch); } }

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		// Seconds into the clip.
		public float time
		{
			get
			{
				Refresh();
				if (!mPlaying) return mTimeAtMark;
				float t = mPaused ? mTimeAtMark : mTimeAtMark + (Time.time - mMark) * Rate;
				return loop && ClipLength > 0f ? t % ClipLength : t;
			}
			set
			{
				mTimeAtMark = value;
				mMark = Time.time;
			}
		}

		public bool isPlaying
		{
			get
			{
				Refresh();
				if (mPlaying && !mPaused) return true;
				mOneShotEnds.RemoveAll(e => e <= Time.time);
				return mOneShotEnds.Count > 0;
			}
		}

		// A clip that is not looping stops when it has run its length.
		void Refresh()
		{
			if (!mPlaying || mPaused) return;
			if (loop && ClipLength > 0f) return;
			if (mTimeAtMark + (Time.time - mMark) * Rate >= ClipLength)
			{
				mPlaying = false;
				mTimeAtMark = 0f;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			if (!mPaused) mTimeAtMark = 0f;
			mMark = Time.time;
			mPlaying = true;
			mPaused = false;
		}

		public void Play(ulong delay) { Play(); }

		public void Pause()
		{
			if (!mPlaying || mPaused) return;
			Refresh();
			if (!mPlaying) return;
			mTimeAtMark += (Time.time - mMark) * Rate;
			mPaused = true;
		}

		public void Stop()
		{
			mPlaying = false;
			mPaused = false;
			mTimeAtMark = 0f;
			mOneShotEnds.Clear();
		}

		// Plays the clip once beside whatever is playing.
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			float aRate = Rate;
			if (aRate > 0f && clip.length > 0f) mOneShotEnds.Add(Time.time + clip.length / aRate);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		// The master volume, 0 to 1.
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
