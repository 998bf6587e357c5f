using UnityEngine;
using System.Collections;

/// <summary>
/// The running total of a PvE combo chain, drawn above the board with the same Combo art and digit
/// sprites a PuzzleCombo uses: one digit up to 9, two from 10 to 99. The count 128 is the Hit mark
/// of auto play and shows the art without digits. SetComboNum(0) hides it at the end of the chain;
/// SetComboHint makes it pulse while the combo bonus is being added up.
/// </summary>
public class TotalCombo : MonoBehaviour
{
    static readonly Vector3 TotalComboPos = new Vector3(-150f, 20f, -140f);
    static readonly Vector3 TotalComboScale = new Vector3(1f, 1f, 0f);
    // How long one bright-dim-bright pulse of the hint takes.
    const float HintPulseTime = 0.4f;

    GameObject mComboArt;
    UISprite mComboPic;
    UISprite mNumLeft;
    UISprite mNumRight;
    byte mComboNum = 0;
    bool mIsHint = false;

    void Awake()
    {
        GameObject aComboArt = (GameObject)Resources.Load("Puzzle/AtkLight/Combo");
        mComboArt = (GameObject)GameObject.Instantiate(aComboArt);
        mComboArt.name = "TotalCombo";
        mComboArt.transform.parent = Puzzle.Self.mUI.transform;
        mComboArt.transform.localPosition = TotalComboPos;
        mComboArt.transform.localScale = TotalComboScale;

        mComboPic = mComboArt.GetComponent<UISprite>("ComboPic");
        mComboPic.transform.localPosition = new Vector3(25f, 15f, 0f);

        // The digits sit right of the Combo word, the right digit 60 units after the left one.
        mNumLeft = mComboArt.GetComponent<UISprite>("ComboNum");
        mNumLeft.transform.parent = mComboArt.transform;
        mNumLeft.gameObject.name = "TotalNumLeft";
        mNumLeft.transform.localScale = new Vector3(100f, 140f, 0f);
        mNumLeft.transform.localPosition = new Vector3(80f, -2f, -10f);
        mNumRight = GBuild.BuildGameObject(mNumLeft.gameObject).GetComponent<UISprite>();
        mNumRight.transform.parent = mComboArt.transform;
        mNumRight.gameObject.name = "TotalNumRight";
        mNumRight.transform.localScale = new Vector3(100f, 140f, 0f);
        mNumRight.transform.localPosition = new Vector3(140f, -2f, -10f);

        mComboArt.SetActive(false);
    }

    void OnDestroy()
    {
        if (mComboArt != null)
        {
            Destroy(mComboArt);
        }
    }

    /// <summary>
    /// Shows iNum as the chain's combo total; a new, higher total pops in from twice the size.
    /// 0 hides the counter and ends a running hint.
    /// </summary>
    public void SetComboNum(byte iNum)
    {
        byte aOldNum = mComboNum;
        mComboNum = iNum;
        if (mComboNum == 0)
        {
            mIsHint = false;
            StopCoroutine("GoAppear");
            mComboArt.SetActive(false);
            return;
        }

        if (mComboNum == 128)
        {
            mNumLeft.gameObject.SetActive(false);
            mNumRight.gameObject.SetActive(false);
        }
        else if (mComboNum <= 9)
        {
            mNumLeft.spriteName = PuzzleConst.ComboNumFName[mComboNum];
            mNumLeft.gameObject.SetActive(true);
            mNumRight.gameObject.SetActive(false);
        }
        else
        {
            // Two digits cover every total up to 99; a longer chain keeps showing 99.
            int aNum = Mathf.Min(mComboNum, 99);
            mNumLeft.spriteName = PuzzleConst.ComboNumFName[aNum / 10];
            mNumRight.spriteName = PuzzleConst.ComboNumFName[aNum % 10];
            mNumLeft.gameObject.SetActive(true);
            mNumRight.gameObject.SetActive(true);
        }
        SetAlpha(1f);

        bool aWasShown = mComboArt.activeSelf;
        mComboArt.SetActive(true);
        if (!aWasShown || mComboNum > aOldNum)
        {
            StopCoroutine("GoAppear");
            StartCoroutine("GoAppear");
        }
    }

    /// <summary>
    /// After iDelay seconds the shown total pulses (its alpha dips and comes back, over and over)
    /// until SetComboNum hides it. Nothing pulses when no total is shown.
    /// </summary>
    public IEnumerator SetComboHint(float iDelay)
    {
        if (iDelay > 0f)
        {
            yield return new WaitForSeconds(iDelay);
        }
        if (mIsHint || mComboNum == 0 || !mComboArt.activeSelf)
        {
            yield break;
        }
        mIsHint = true;
        while (mIsHint && mComboArt != null && mComboArt.activeSelf)
        {
            // The sine over 90-450 degrees goes 1, -1, 1, so the alpha goes 1, 0.4, 1 once per pulse.
            foreach (float aWave in FunMono.Sin(90f, 450f, HintPulseTime))
            {
                if (!mIsHint || mComboArt == null)
                {
                    break;
                }
                SetAlpha(0.7f + 0.3f * aWave);
                yield return null;
            }
        }
        mIsHint = false;
        if (mComboArt != null)
        {
            SetAlpha(1f);
        }
    }

    IEnumerator GoAppear()
    {
        Vector3 aOrig = TotalComboScale * 2;
        foreach (Vector3 aScale in FunMono.Line(aOrig, TotalComboScale, Puzzle.Self.mAtkLightTime))
        {
            mComboArt.transform.localScale = aScale;
            yield return null;
        }
    }

    void SetAlpha(float iAlpha)
    {
        mComboPic.alpha = iAlpha;
        mNumLeft.alpha = iAlpha;
        mNumRight.alpha = iAlpha;
    }
}
