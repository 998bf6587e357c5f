using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Music and sound player, on the main camera. Background music comes from a music bundle
/// (BgSound/bgm_N.unity3d) and loops; sound effects are the clips handed over by AddAudio and
/// each plays on its own source until it ends. The music and sound switches of the settings
/// mute them.
/// </summary>
public class MMusic : MonoBehaviour
{
	/// <summary>
	/// Prefix the sound clips may carry in front of the effect name ("Audio_").
	/// </summary>
	public string mAudioBaseName = string.Empty;

	public bool mIsMusicOn = true;
	public bool mIsSeOn = true;

	private Dictionary<string, AudioClip> mAudioAy = new Dictionary<string, AudioClip>();
	private AudioSource mBackSource;
	private string mBackName;
	private List<AudioSource> mEffectList = new List<AudioSource>();

	void Awake()
	{
		mBackSource = gameObject.AddComponent<AudioSource>();
		mBackSource.loop = true;
	}

	/// <summary>
	/// Adds the sound clips effects are played from; a clip with a known name replaces the old one.
	/// </summary>
	public void AddAudio(TAudioDataType[] iDataAy)
	{
		for (int i = 0; i < iDataAy.Length; i++)
		{
			if (iDataAy[i].Audio == null || iDataAy[i].Name == null)
			{
				continue;
			}
			mAudioAy[iDataAy[i].Name] = iDataAy[i].Audio;
		}
	}

	/// <summary>
	/// Switches the background music to iName ("BgSound/bgm_2"), read from the downloaded music
	/// pack first and from the shipped bundles after. The same music already playing goes on; a
	/// missing one leaves the current music playing.
	/// </summary>
	public IEnumerator PlayBackFormBundle(string iName)
	{
		if (iName == mBackName && mBackSource.isPlaying)
		{
			yield break;
		}

		string aClipName = Path.GetFileName(iName);
		string[] aPathAy = new string[]
		{
			"file://" + CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/" + iName + ".unity3d",
			PuzzleConst.BundleBaseURL + iName + ".unity3d",
			"file://" + Application.dataPath + "/StreamingAssets/Android/" + iName + ".unity3d"
		};

		AudioClip aClip = null;
		for (int i = 0; i < aPathAy.Length && aClip == null; i++)
		{
			WWW aWWW = new WWW(aPathAy[i]);
			yield return aWWW;
			if ((aWWW.error == null || aWWW.error == string.Empty) && aWWW.assetBundle != null)
			{
				aClip = aWWW.assetBundle.Load(aClipName, typeof(AudioClip)) as AudioClip;
				aWWW.assetBundle.Unload(false);
			}
			aWWW.Dispose();
		}

		if (aClip == null)
		{
			Debug.Log("Lost Music : " + iName);
			yield break;
		}

		mBackSource.Stop();
		mBackName = iName;
		mBackSource.clip = aClip;
		mBackSource.volume = mIsMusicOn ? 1f : 0f;
		mBackSource.Play();
	}

	public void StopBack()
	{
		mBackSource.Stop();
		mBackName = null;
	}

	/// <summary>
	/// Plays the sound effect iName ("Lvup.mp3") at iVolume and ends when the sound has played
	/// out. Nothing plays while sound is off or when no clip has the name.
	/// </summary>
	public IEnumerator PlayEffFormStream(string iName, float iVolume = 1f)
	{
		if (!mIsSeOn)
		{
			yield break;
		}

		AudioClip aClip = FindAudio(iName);
		if (aClip == null)
		{
			Debug.Log("Lost Sound : " + iName);
			yield break;
		}

		AudioSource aSource = gameObject.AddComponent<AudioSource>();
		aSource.clip = aClip;
		aSource.volume = iVolume;
		aSource.loop = false;
		aSource.Play();
		mEffectList.Add(aSource);

		yield return new WaitForSeconds(aClip.length);

		if (mEffectList.Remove(aSource))
		{
			aSource.Stop();
			Destroy(aSource);
		}
	}

	/// <summary>
	/// Stops every sound effect still playing.
	/// </summary>
	public void ClearAllEffect()
	{
		for (int i = 0; i < mEffectList.Count; i++)
		{
			if (mEffectList[i] != null)
			{
				mEffectList[i].Stop();
				Destroy(mEffectList[i]);
			}
		}
		mEffectList.Clear();
	}

	public void StopAllSound()
	{
		StopBack();
		ClearAllEffect();
	}

	/// <summary>
	/// Turns the music on or off at once; the music keeps its place while muted.
	/// </summary>
	public void SetMusicOn(bool iOn)
	{
		mIsMusicOn = iOn;
		mBackSource.volume = iOn ? 1f : 0f;
	}

	public void SetSeOn(bool iOn)
	{
		mIsSeOn = iOn;
		if (!iOn)
		{
			ClearAllEffect();
		}
	}

	/// <summary>
	/// A clip is known by its name without the file extension, with or without mAudioBaseName in
	/// front.
	/// </summary>
	AudioClip FindAudio(string iName)
	{
		string aKey = Path.GetFileNameWithoutExtension(iName);
		AudioClip aClip;
		if (mAudioAy.TryGetValue(aKey, out aClip) && aClip != null)
		{
			return aClip;
		}
		if (mAudioAy.TryGetValue(mAudioBaseName + aKey, out aClip) && aClip != null)
		{
			return aClip;
		}
		return null;
	}
}
