/*
 * Shows a row of up to ten stars and a name label, and reveals the stars one at a time. Init
 * clones the single "Star" child into ten evenly spaced hidden slots and prepares the name text,
 * so it must run before any other method. SetStarCount stores a clamped count. Show's coroutine
 * reads that count while it reveals stars, so set it before calling Show.
 */
using UnityEngine;
using System.Collections;

public class MKachaOpenUI : MBaseUI
{
    private GameObject[]    mStarAy;
    private TextMesh        mName;

    private int mStarCount;

    public void Init()
    {
        mStarAy = new GameObject[10];
        mStarAy[0] = this.FindChild("Star").gameObject;
        for (int i = 1; i < 10; i++)
        {
            mStarAy[i] = GBuild.BuildGameObject(mStarAy[0]);
            mStarAy[i].transform.parent = transform;
            mStarAy[i].LocalScale(Vector3.one);
        }
        for (int i = 0; i < 10; i++)
        {
            // Slots sit 34 units apart starting at x = -170, so slot 0 is at -170 and slot 9 is at
            // 136.
            mStarAy[i].LocalPostion(new Vector3(-170 + i * 34, 30.72f, -50f));
            mStarAy[i].SetActive(false);
        }
        mName = this.GetComponent<TextMesh>("Word");
        mName.gameObject.LocalPostion(new Vector3(-13f, -10f, -54f));
        mName.anchor = TextAnchor.MiddleCenter;
        TDynamicTextManager.Self.AddFont(mName);
        mName.text = string.Empty;
        this.FindChild("Frame").gameObject.transform.localScale = new Vector3(634, 100, 1.0f);
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    /*===========================================================
	 * 功能 : 設定現在其次第生成謀克
	 * 參數 : iCount : 謀克顆數
	 *=========================================================*/
    public void SetStarCount(int iCount)
    {
        // Clamps the count to the ten slots built in Init, so 12 becomes 10 and -1 becomes 0.
        if (iCount < 0)
        {
            iCount = 0;
        }
        if (iCount > 10)
        {
            iCount = 10;
        }
        mStarCount = iCount;
    }

    public void SetName(string iName)
    {
        mName.text = iName.ToHtmlColor("#000000");
    }

    public override void Show()
    {
        gameObject.SetActive(true);

        MGameSys.DoStartCoroutine(OnShow());

    }
    public override void UnShow()
    {
        for (int i = 0; i < 10; i++)
        {
            mStarAy[i].SetActive(false);
        }
        mName.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private IEnumerator OnShow()
    {
        mName.gameObject.SetActive(true);

        // The name appears first, then the stars follow after half a second, one every 0.05 s.
        yield return new WaitForSeconds(.5f);

        for (int i = 0; i < mStarCount; i++)
        {
            mStarAy[i].SetActive(true);

            yield return new WaitForSeconds(.05f);
        }
        // Hides every slot past the count, so only the first mStarCount stars stay visible.
        for (int i = mStarCount; i < 10; i++)
        {
            mStarAy[i].SetActive(false);
        }
    }
}
