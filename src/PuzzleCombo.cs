/*
 * Drives an on-screen combo counter: a UILabel on this object plus two sprite prefabs, Hit art and
 * Combo art, created in Awake under the "AtkLight" child of Puzzle.Self.mUI. Setting mComboCnt
 * picks one of three display kinds from the game mode, auto-play state and the count, and sets the
 * label text. In Normal mode without auto-play it also shows the count as two digit sprites.
 * GoAppear shrinks the display from twice its base scale down to base. GoDisappear grows and fades
 * it, then deactivates it. ChangeColor cycles the label through PuzzleConst.EleColor, and
 * GoDisappear advances the same mColorCount index.
 */
using UnityEngine;
using System.Collections;

public class PuzzleCombo : MonoBehaviour
{
    /// <summary>
    /// The setter and SetKind also use 3, for a Combo that shows the count as digit sprites. That
    /// kind only occurs in Normal mode when not auto-playing.
    /// </summary>
    byte mKind = 0; //1:Hit类型的连击 2:Combo类型的连击
    public byte JPComboEleNum = 0;
    private byte _mComboCnt = 0;
    /// <summary>
    /// The setter stores the value first, so the mComboCnt reads below see the new count. A value
    /// of 128 is the only one that selects the Hit display.
    /// </summary>
    public byte mComboCnt
    {
        set
        {
            _mComboCnt = value;
            if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
            {
                if (Puzzle.Self.mPvEAutoPlaying)
                {
                    if (mComboCnt == 128)
                    {
                        mComboLabel.text = "Hit";
                        mKind = 1;
                    }
                    else
                    {
                        mComboLabel.text = "Combo";
                        mKind = 2;
                    }
                }
                else
                {
                    // The label text appends the count, e.g. 7 gives "Combo7". SetComboNum then
                    // puts the same count on the digit sprites.
                    mComboLabel.text = "Combo" + _mComboCnt;
                    mKind = 3;
                    SetComboNum(_mComboCnt);
                }
            }
            else
            {
                if (mComboCnt == 128)
                {
                    mComboLabel.text = "Hit";
                    mKind = 1;
                }
                else
                {
                    mComboLabel.text = "Combo";
                    mKind = 2;
                }
            }
        }
        get
        {
            return _mComboCnt;
        }
    }
    /// <summary>
    /// Index into PuzzleConst.EleColor, shared by ChangeColor and GoDisappear so the color cycle
    /// continues between them.
    /// </summary>
    int mColorCount;
    public ePuzzleElement mElement;
    UILabel mComboLabel;
    public GameObject mHitArt;
    public GameObject mComboArt;
    public UISprite mComboArtLeft;
    public UISprite mComboArtRight;
    /// <summary>
    /// The last count given to SetComboNum. SetVisible reads it to decide whether the right-hand
    /// digit is shown.
    /// </summary>
    byte mComboNum = 0;

    void Awake()
    {
        mComboLabel = GetComponent<UILabel>();
        mColorCount = 0;
        if (DefineCenter.sIsJapan)
        {
            transform.localScale = PuzzleConst.OrigComboScale_Art;
        }
        else
        {
            transform.localScale = PuzzleConst.OrigComboScale;
        }
        // The colour cycle starts here as well as in OnEnable.
        StartCoroutine("ChangeColor");
        GameObject aHitArt = (GameObject)Resources.Load("Puzzle/AtkLight/Hit");
        mHitArt = (GameObject)GameObject.Instantiate(aHitArt);
        mHitArt.transform.parent = Puzzle.Self.mUI.FindChild("AtkLight").transform;
        mHitArt.gameObject.name = "mHitArt";
        mHitArt.transform.localPosition = new Vector3(-1f, 0f, 0f);
        mHitArt.transform.localScale = new Vector3(1f, 1f, 0f);

        GameObject aComboArt = (GameObject)Resources.Load("Puzzle/AtkLight/Combo");
        mComboArt = (GameObject)GameObject.Instantiate(aComboArt);
        mComboArt.transform.parent = Puzzle.Self.mUI.FindChild("AtkLight").transform;
        mComboArt.gameObject.name = "mComboArt";
        mComboArt.transform.localPosition = new Vector3(-1f, 0f, 0f);
        mComboArt.transform.localScale = new Vector3(1f, 1f, 0f);
        // The left digit sprite comes from the Combo prefab's "ComboNum" sprite. It is reparented
        // under the Combo art and placed to the right of the word.
        mComboArtLeft = mComboArt.GetComponent<UISprite>("ComboNum");
        mComboArtLeft.transform.parent = mComboArt.transform;
        mComboArtLeft.gameObject.name = "mComboArtLeft";
        mComboArtLeft.transform.localScale = new Vector3(100f, 140f, 0f);
        mComboArtLeft.transform.localPosition = new Vector3(80f, -2f, -10f);
        // The right digit sprite is built from the left digit's object and placed 60 units further
        // right, giving tens and units positions.
        mComboArtRight = GBuild.BuildGameObject(mComboArtLeft.gameObject).GetComponent<UISprite>();
        mComboArtRight.transform.parent = mComboArt.transform;
        mComboArtRight.gameObject.name = "mComboArtRight";
        mComboArtRight.transform.localScale = new Vector3(100f, 140f, 0f);
        mComboArtRight.transform.localPosition = new Vector3(140f, -2f, -10f);
        mHitArt.FindChild("HitPic").transform.localPosition = new Vector3(10f, 15f, 0f);
        mComboArt.FindChild("ComboPic").transform.localPosition = new Vector3(25f, 15f, 0f);
        // Both art roots start hidden until SetVisible shows the one matching the current kind.
        mHitArt.SetActive(false);
        mComboArt.SetActive(false);
    }

    void OnEnable()
    {
        // In SiegePvE, PvP and Boss modes the colour cycle is not restarted. In those modes the
        // label keeps the fixed element colour that GoAppear(ePuzzleElement) sets.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            return;
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            return;
        }
        else
        {
            StartCoroutine("ChangeColor");
            // StartCoroutine runs ChangeColor up to its first yield, so it has already set a cycle
            // colour. This white overrides it until the next step 0.05 s later.
            mComboLabel.color = Color.white;
        }
    }

    void OnDisable()
    {
        StopCoroutine("ChangeColor");
    }

    public IEnumerator ChangeColor()
    {
        while (true)
        {
            // The index wraps back to the start. For example, with 5 colours, index 4 becomes 5
            // and then 0.
            ++mColorCount;
            if (mColorCount >= PuzzleConst.EleColor.Length)
            {
                mColorCount = 0;
            }
            mComboLabel.color = PuzzleConst.EleColor[mColorCount]; ;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public IEnumerator GoAppear()
    {
        gameObject.SetActive(true);
        if (DefineCenter.sIsJapan)
        {
            SetVisible(true);
            mComboLabel.gameObject.SetActive(false);
        }

        // In the PvP-style modes the PvP base scale is used. Each value yielded by Line, from
        // twice the base down to the base over mAtkLightTime, is applied to this label and both
        // art roots, one value per frame.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE || MMapChanSys.Self.mMode == ePuzzleMode.PvP ||
            MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            Vector3 aTmpScale = Vector3.zero;
            if (DefineCenter.sIsJapan)
            {
                aTmpScale = PuzzleConst.OrigPvPComboScale_Art;
            }
            else
            {
                aTmpScale = PuzzleConst.OrigPvPComboScale;
            }
            Vector3 aOrig = aTmpScale * 2;
            Vector3 aDest = aTmpScale;
            foreach (Vector3 aScale in aOrig.Line(aDest, Puzzle.Self.mAtkLightTime))
            {
                transform.localScale = aScale;
                SetScale(aScale);
                yield return true;
            }
            yield break;
        }

        // In modes not listed above or Normal, the object is only activated and no scale animation
        // runs.
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
        {
            Vector3 aTmpScale;
            if (DefineCenter.sIsJapan)
            {
                aTmpScale = PuzzleConst.OrigComboScale_Art;
            }
            else
            {
                aTmpScale = PuzzleConst.OrigComboScale;
            }
            Vector3 aOrig = aTmpScale * 2;
            Vector3 aDest = aTmpScale;
            foreach (Vector3 aScale in aOrig.Line(aDest, Puzzle.Self.mAtkLightTime))
            {
                transform.localScale = aScale;
                SetScale(aScale);
                yield return true;
            }
        }
    }

    public IEnumerator GoAppear(ePuzzleElement aEle)
    {
        gameObject.SetActive(true);
        if (DefineCenter.sIsJapan)
        {
            SetVisible(true);
            mComboLabel.gameObject.SetActive(false);
        }

        // Stopping the cycle keeps the element colour set next from being overwritten.
        // ToOrigElement maps the element to its index in EleColor.
        StopCoroutine("ChangeColor");
        mComboLabel.color = PuzzleConst.EleColor[(byte)PuzzleConst.ToOrigElement(aEle)];
        mElement = aEle;
        Vector3 aTmpScale = Vector3.zero;
        if (DefineCenter.sIsJapan)
        {
            aTmpScale = PuzzleConst.OrigPvPComboScale_Art;
        }
        else
        {
            aTmpScale = PuzzleConst.OrigPvPComboScale;
        }
        Vector3 aOrig = aTmpScale * 2;
        Vector3 aDest = aTmpScale;
        foreach (Vector3 aScale in aOrig.Line(aDest, Puzzle.Self.mAtkLightTime))
        {
            transform.localScale = aScale;
            SetScale(aScale);
            yield return true;
        }
    }

    /// <summary>
    /// The growth rate is (2·base − base) / mComboDisappearTime, which is base per second. Over the
    /// full duration the scale therefore grows by about one base scale from wherever GoAppear left
    /// it. This always uses the Normal combo scale, whatever the mode.
    /// </summary>
    public IEnumerator GoDisappear()
    {
        StopCoroutine("ChangeColor");
        float aTime = 0f;
        Vector3 aScaleV;
        if (DefineCenter.sIsJapan)
        {
            aScaleV = (PuzzleConst.OrigComboScale_Art * 2 - PuzzleConst.OrigComboScale_Art)
            / Puzzle.Self.mComboDisappearTime;
        }
        else
        {
            aScaleV = (PuzzleConst.OrigComboScale * 2 - PuzzleConst.OrigComboScale)
            / Puzzle.Self.mComboDisappearTime;
        }
        // Alpha falls linearly from 1. For example, a 0.5 s disappear time gives a rate of 2 per
        // second, reaching about 0 at the end.
        float aAlphaV = 1f / Puzzle.Self.mComboDisappearTime;
        float aNewAlpha = 1f;
        // The loop starts one frame later, so the first deltaTime step is applied on the next
        // frame.
        yield return null;
        while (aTime < Puzzle.Self.mComboDisappearTime)
        {
            aTime += Time.deltaTime;
            transform.localScale += aScaleV * Time.deltaTime;
            SetScale(transform.localScale);
            if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
            {
                // In Normal mode the colour advances once per frame here, faster than
                // ChangeColor's 0.05 s step.
                ++mColorCount;
                if (mColorCount >= PuzzleConst.EleColor.Length)
                {
                    mColorCount = 0;
                }
                Color aColor = PuzzleConst.EleColor[mColorCount];
                mComboLabel.color = aColor;
            }
            aNewAlpha -= aAlphaV * Time.deltaTime;
            mComboLabel.alpha = aNewAlpha;
            SetAlpha(aNewAlpha);
            yield return null;
        }
        // Hiding the art and clearing mElement leaves the object ready for the next GoAppear.
        SetVisible(false);
        gameObject.SetActive(false);
        mElement = ePuzzleElement.None;
    }

    void Update()
    {

    }

    /// <summary>
    /// Selects which art to show using the same rules as SetKind. In Hit or auto-play Combo it
    /// hides the digit sprites. In Normal manual play it shows the right digit only for counts
    /// above 9.
    /// </summary>
    public void SetVisible(bool iVisible)
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
        {
            if (Puzzle.Self.mPvEAutoPlaying)
            {
                if (mComboCnt == 128)
                {
                    //hit
                    mHitArt.SetActive(iVisible);
                    mHitArt.FindChild("HitPic").gameObject.SetActive(iVisible);
                    mComboArtLeft.gameObject.SetActive(false);
                    mComboArtRight.gameObject.SetActive(false);
                }
                else
                {
                    //combo
                    mComboArt.SetActive(iVisible);
                    mHitArt.SetActive(false);
                    mHitArt.FindChild("HitPic").gameObject.SetActive(false);
                    mComboArtLeft.gameObject.SetActive(false);
                    mComboArtRight.gameObject.SetActive(false);
                }
            }
            else
            {
                mComboArt.SetActive(iVisible);
                if (mComboNum <= 9)
                {
                    mComboArtLeft.gameObject.SetActive(iVisible);
                    mComboArtRight.gameObject.SetActive(false);
                }
                else
                {
                    mComboArtLeft.gameObject.SetActive(iVisible);
                    mComboArtRight.gameObject.SetActive(iVisible);
                }
            }
        }
        else
        {
            if (mComboCnt == 128)
            {
                //hit
                mHitArt.SetActive(iVisible);
                mHitArt.FindChild("HitPic").gameObject.SetActive(iVisible);
                mComboArtLeft.gameObject.SetActive(false);
                mComboArtRight.gameObject.SetActive(false);
            }
            else
            {
                //combo
                mComboArt.SetActive(iVisible);
                mHitArt.SetActive(false);
                mHitArt.FindChild("HitPic").gameObject.SetActive(false);
                mComboArtLeft.gameObject.SetActive(false);
                mComboArtRight.gameObject.SetActive(false);
            }
        }

        // Showing resets all sprite alphas to 1, because GoDisappear leaves them faded.
        if (iVisible)
        {
            mHitArt.GetComponent<UISprite>("HitPic").alpha = 1f;
            mComboArt.GetComponent<UISprite>("ComboPic").alpha = 1f;
            mComboArtLeft.alpha = 1f;
            mComboArtRight.alpha = 1f;
        }
    }

    /// <summary>
    /// Scale and position only go to the two art roots. The digit sprites follow because they are
    /// children of the Combo art.
    /// </summary>
    public void SetScale(Vector3 iScale)
    {
        mHitArt.transform.localScale = iScale;
        mComboArt.transform.localScale = iScale;
    }

    public void SetColor()
    {
        ;
    }

    /// <summary>
    /// Applies the same alpha to all four sprites, whether or not they are active.
    /// </summary>
    public void SetAlpha(float iAlpha)
    {
        mHitArt.GetComponent<UISprite>("HitPic").alpha = iAlpha;
        mComboArt.GetComponent<UISprite>("ComboPic").alpha = iAlpha;
        mComboArtLeft.alpha = iAlpha;
        mComboArtRight.alpha = iAlpha;
    }

    public void SetPos(Vector3 iPos)
    {
        mHitArt.transform.localPosition = iPos;
        mComboArt.transform.localPosition = iPos;
    }

    /// <summary>
    /// The kind is recomputed first because the mode or auto-play state may have changed since the
    /// count was set. For a count of 23, ComboNumFName[2] goes on the left and ComboNumFName[3] on
    /// the right, and both are shown. For a count of 7, only the left digit shows ComboNumFName[7].
    /// </summary>
    public void SetComboNum(byte iNum)
    {
        SetKind();
        mComboNum = iNum;
        if (mKind == 3)
        {
            if (mComboNum <= 9)
            {
                mComboArtLeft.spriteName = PuzzleConst.ComboNumFName[mComboNum];
                mComboArtRight.spriteName = PuzzleConst.ComboNumFName[0];
                mComboArtLeft.gameObject.SetActive(true);
                mComboArtRight.gameObject.SetActive(false);
            }
            else
            {
                mComboArtLeft.spriteName = PuzzleConst.ComboNumFName[mComboNum / 10];
                mComboArtRight.spriteName = PuzzleConst.ComboNumFName[mComboNum % 10];
                mComboArtLeft.gameObject.SetActive(true);
                mComboArtRight.gameObject.SetActive(true);
            }
        }
        else
        {
            mComboArtLeft.gameObject.SetActive(false);
            mComboArtRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reports whether the art root that matches the current kind is active. Kinds 2 and 3 both use
    /// the Combo art.
    /// </summary>
    public bool GetVisible()
    {
        SetKind();
        if (mKind == 1)
        {
            return mHitArt.gameObject.activeSelf;
        }
        else if (mKind == 2 || mKind == 3)
        {
            return mComboArt.gameObject.activeSelf;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Reclassifies the display without touching the label text. Normal manual play gives 3.
    /// Otherwise a count of 128 gives Hit (1) and any other count gives Combo (2).
    /// </summary>
    void SetKind()
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
        {
            if (Puzzle.Self.mPvEAutoPlaying)
            {
                if (mComboCnt == 128)
                {
                    //hit
                    mKind = 1;
                }
                else
                {
                    //combo
                    mKind = 2;
                }
            }
            else
            {
                mKind = 3;
            }
        }
        else
        {
            if (mComboCnt == 128)
            {
                //hit
                mKind = 1;
            }
            else
            {
                //combo
                mKind = 2;
            }
        }
    }
}
