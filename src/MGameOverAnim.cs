/*
 * Plays the game-over sequence once. Init creates the single shared GameObject held in Self, and
 * does nothing if Self already exists. Build loads the prefab hidden under the 2D anchor, and Play
 * then swaps the background music for an effect sound and shows the prefab. Free destroys the
 * object and clears Self so a later Init can rebuild it.
 */
using UnityEngine;
using System.Collections;

public class MGameOverAnim : MonoBehaviour
{
    static public MGameOverAnim Self = null;

    GameObject mGameOver = null;    //GameOver物體

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
            yield break;

        Self = new GameObject("GameOver").AddComponent<MGameOverAnim>();
        // Build must finish first, because Play activates the mGameOver object that Build creates.
        yield return Self.StartCoroutine(Self.Build());
        yield return Self.StartCoroutine(Self.Play());
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;

        Destroy(Self.gameObject);
        Self = null;
    }

    IEnumerator Play()
    {
        // 音樂
        MGameSys.Self.mMusic.StopBack();
        yield return StartCoroutine(MGameSys.Self.mMusic.PlayEffFormStream("jin_004.mp3"));

        // 動畫
        mGameOver.gameObject.SetActive(true);
        // A caller waiting on Init resumes only after these four seconds have passed.
        yield return new WaitForSeconds(4f);
    }

    IEnumerator Build()
    {
        mGameOver = GBuild.BuildPrefab("Puzzle/GameOver");
        mGameOver.FindChild("Word/Word_1").GetComponent<ParticleSystemRenderer>().material = Puzzle.Self.mGameOver_1;

        mGameOver.FindChild("Word/Word_2").GetComponent<ParticleSystemRenderer>().material = Puzzle.Self.mGameOver_2;

        mGameOver.SetActive(false);
        MGameSys.Self.Anchor2D.AddChild(Self.gameObject);
        Self.LocalScale(Vector3.one);
        Self.LocalPostion(Vector3.zero);
        Self.AddChild(mGameOver);
        mGameOver.LocalScale(Vector3.one);
        yield return new WaitForSeconds(0.5f);
    }
}
