/*
 * Shows a versus banner with both players' names for a fixed time. Init creates the single shared
 * instance and builds its UI hidden. Play then fills in the names, shows the root object for
 * mAnimTime seconds and hides it again, so Init must complete before Play is called. Free destroys
 * the instance and clears Self.
 */
using UnityEngine;
using System.Collections;

public class MPVPVSAnim : MonoBehaviour
{
    //動畫時間
    const float mAnimTime = 2.5f;

    static public MPVPVSAnim Self = null;

    GameObject  mPVPVSObj   = null; //VS動畫
    TextMesh    mMeName     = null; //自己的名稱
    TextMesh    mEnemyName  = null; //敵人名稱

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
            yield break;

        //申請
        Self = new GameObject("MPVPVSAnim").AddComponent<MPVPVSAnim>();

        yield return Self.StartCoroutine(Self.BuildUI());
    }

    IEnumerator BuildUI()
    {
        yield return true;

        //建立實體
        mPVPVSObj = GBuild.BuildPrefab("Puzzle/PVP_VS");

        // The name labels are found by child path inside the prefab and registered with
        // TDynamicTextManager before any text is set.
        mMeName = mPVPVSObj.GetComponent<TextMesh>("WordName_1/Name");
        TDynamicTextManager.Self.AddFont(mMeName);

        mEnemyName = mPVPVSObj.GetComponent<TextMesh>("WordName_2/Name");
        TDynamicTextManager.Self.AddFont(mEnemyName);

        //關閉
        Self.gameObject.SetActive(false);

        //添加父子
        MGameSys.Self.Anchor2D.AddChild(Self.gameObject);
        this.LocalPostion(Vector3.zero);
        base.gameObject.LocalScale(Vector3.one);

        this.AddChild(mPVPVSObj);
        mPVPVSObj.LocalScale(Vector3.one);
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        // A destroyed Unity object compares equal to null, so this also skips a root that was
        // already destroyed elsewhere.
        if (Self.gameObject == null)
            yield break;

        Destroy(Self.gameObject);
        Self = null;
    }
    public IEnumerator Play(string iMe, string iEnemy)
    {
        //設定
        mMeName.text = iMe;
        mEnemyName.text = iEnemy;

        Self.gameObject.SetActive(true);

        yield return new WaitForSeconds(mAnimTime);

        Self.gameObject.SetActive(false);
    }
}
