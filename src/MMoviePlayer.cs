/*
 * Keeps movie-playback flags and a static Self field. The init, play and free coroutines end at
 * once, and InitMovie and OnStartPlaying do nothing, so OnFinish or Skip setting mIsFinished is
 * the only state change.
 */
using System.Collections;
using UnityEngine;

public class MMoviePlayer : MonoBehaviour
{
    public static MMoviePlayer Self;
    public static bool mPlayed;
    public bool mIsFinished = false;
    public bool mNeedPlay = false;
    public bool mNeedSound = false;
    public string mMovieName;

    public IEnumerator InitBefore()
    {

        yield break;
    }

    public IEnumerator InitAfter()
    {

        yield break;
    }

    public void InitMovie()
    {

    }

    public IEnumerator Play()
    {

        yield break;
    }

    public void OnStartPlaying()
    {

    }

    // Called when the movie is over.
    public void OnFinish()
    {

        mIsFinished = true;
    }
    public IEnumerator Free()
    {

        yield break;
    }

    public void Skip()
    {
        mIsFinished = true;
    }

    void OnGUI()
    {
        if (CSystem.sDebugFlag)
        {
            // The Skip button is drawn only while CSystem.sDebugFlag is set.
            if (GUI.Button(new Rect(220, 10, 50, 30), "Skip"))
            {
                Skip();
            }
        }
    }
}
