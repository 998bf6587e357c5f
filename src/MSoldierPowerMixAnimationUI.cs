/*
 * Plays a full-screen result sequence after a soldier is combined or enhanced, then returns
 * control to the screen that started it. Init builds the child objects, labels, two avatars, a
 * full-screen collider and a button message once. A caller fills the avatar, icons, level text and
 * bonus, then calls one of four entry methods. Each entry method hides the previous screen and
 * passes a start method's name to Show. That start method turns the scene on and runs a timed
 * coroutine, which picks the animation from the avatar body type and mSuccessLv. The coroutine
 * either finishes at once or points the button's functionName at the next step, so each tap moves
 * the sequence on until an *_OnFinish method clears the scene.
 */
using UnityEngine;
using System.Collections;

public class MSoldierPowerMixAnimationUI : MBaseUI
{
    /// <summary>
    /// Tap handler on this object; its functionName is rewritten at each stage so one collider
    /// drives the whole sequence (coroutine end, MixEndOff, then an *_OnFinish method).
    /// </summary>
    UIButtonMessage mBtnEvent;
    AnimationClip mSoldierIconMainAnimation;
    public SangoAvatar mSoldierAvatar = null;
    public SangoAvatar mSoldierAvatar2 = null;
    /// <summary>
    /// Holds exactly five side icon frames once Init runs; the finish methods and ClearSub hide all
    /// five regardless of mSubCount.
    /// </summary>
    public GameObject[] mSoldierIconSub;
    /// <summary>
    /// How many side icons the OnReadyToPlay* methods show, counting from index 0; it must not
    /// exceed 5 or those loops index past the array.
    /// </summary>
    public int mSubCount;
    public GameObject mEffectPrefab;
    /// <summary>
    /// Prefab effect shown 1.5 seconds into PlayEffect and PlayEffectPro and hidden again by the
    /// power-mix finish methods.
    /// </summary>
    public GameObject mEffectObj;
    /// <summary>
    /// Init does not set this or mFailEffect; the soldier-soul success and fail paths switch them
    /// on and MixAnimationToSoldierSoul_OnFinish switches both off.
    /// </summary>
    public GameObject mSuccessEffect;
    public GameObject mFailEffect;
    public UILabel mPowerMixWord;
    public UILabel mSuccessWord;
    /// <summary>
    /// Written only by SetSuccessLevelWord; the play coroutines read it to choose Cheer for 1,
    /// Smile for 2 and Kiss for 3, with any other value such as 4 or 202 falling to Cheer.
    /// </summary>
    public int mSuccessLv;

    /// <summary>
    /// When true the avatar's particles start hidden and are turned on together with the result
    /// effect 1.5 seconds later; when false they are visible from the start.
    /// </summary>
    public bool mShowParticleAfter;

    public UILabel mHpWord;        //生命獎勵文字
    public UILabel mHpBonusWord;   //生命獎勵數值文字
    public UILabel mAtkWord;        //攻撃獎勵文字
    public UILabel mAtkBonusWord;   //攻撃獎勵數值文字
    public UILabel mRhpWord;        //回復獎勵文字
    public UILabel mRhpBonusWord;   //回復獎勵數值文字
    /// <summary>
    /// Set by SetBonus; the coroutines add the three as ints, so the bonus text shows when at least
    /// one is nonzero, for example 0 + 0 + 3 = 3.
    /// </summary>
    public ushort mHpBonus;         //生命獎勵
    public ushort mAtkBonus;        //攻撃獎勵
    public ushort mRhpBonus;        //回復獎勵

    /// <summary>
    /// SetBonusWord reads its ID, EMK and the stored HpBonus, AtkBonus and RhpBonus to decide which
    /// lines read MAX.
    /// </summary>
    TSaveItem mSoldierItem;         //顯示獎勵用物件

    /// <summary>
    /// Scene decoration found by name in Init, kept hidden until an OnReadyToPlay* method and
    /// hidden again by every finish method.
    /// </summary>
    GameObject mLight;
    GameObject mMagic1;
    GameObject mMagic2;
    GameObject mParticle;

    /// <summary>
    /// Must run once before any other method, since every other method dereferences the objects it
    /// finds or creates; FindChild on a missing name would leave a field unset.
    /// </summary>
    public void Init()
    {
        mSoldierIconSub = new GameObject[5];
        mSoldierIconSub[0] = gameObject.FindChild("SoldierFrame_1").gameObject;
        mSoldierIconSub[1] = gameObject.FindChild("SoldierFrame_2").gameObject;
        mSoldierIconSub[2] = gameObject.FindChild("SoldierFrame_3").gameObject;
        mSoldierIconSub[3] = gameObject.FindChild("SoldierFrame_4").gameObject;
        mSoldierIconSub[4] = gameObject.FindChild("SoldierFrame_5").gameObject;
        mPowerMixWord = gameObject.FindChild("Word_Mix").GetComponent<UILabel>();
        mSuccessWord = gameObject.FindChild("Word_Succeed").GetComponent<UILabel>();        

        mLight = gameObject.FindChild("Light").gameObject;
        mMagic1 = gameObject.FindChild("Magic_1").gameObject;
        mMagic2 = gameObject.FindChild("Magic_2").gameObject;
        mParticle = gameObject.FindChild("Particle").gameObject;

        // Decoration starts hidden so the panel looks empty until playback begins.
        mLight.SetActive(false);
        mMagic1.SetActive(false);
        mMagic2.SetActive(false);
        mParticle.SetActive(false);

        // Clones of the two existing labels supply the bonus text so it gets the same font and
        // scale; the three Word clones copy mPowerMixWord and the three BonusWord clones copy
        // mSuccessWord, all placed at the parent's origin and hidden.
        mHpWord = GBuild.BuildGameObject(mPowerMixWord.gameObject).GetComponent<UILabel>();
        mHpWord.transform.parent = mPowerMixWord.transform.parent;
        mHpWord.transform.localPosition = new Vector3(0, 0, 0);
        mHpWord.transform.localScale = mPowerMixWord.transform.localScale;
        mHpWord.gameObject.SetActive(false);

        mHpBonusWord = GBuild.BuildGameObject(mSuccessWord.gameObject).GetComponent<UILabel>();
        mHpBonusWord.transform.parent = mSuccessWord.transform.parent;
        mHpBonusWord.transform.localPosition = new Vector3(0, 0, 0);
        mHpBonusWord.transform.localScale = mSuccessWord.transform.localScale;
        mHpBonusWord.gameObject.SetActive(false);

        mAtkWord = GBuild.BuildGameObject(mPowerMixWord.gameObject).GetComponent<UILabel>();
        mAtkWord.transform.parent = mPowerMixWord.transform.parent;
        mAtkWord.transform.localPosition = new Vector3(0, 0, 0);
        mAtkWord.transform.localScale = mPowerMixWord.transform.localScale;
        mAtkWord.gameObject.SetActive(false);

        mAtkBonusWord = GBuild.BuildGameObject(mSuccessWord.gameObject).GetComponent<UILabel>();
        mAtkBonusWord.transform.parent = mSuccessWord.transform.parent;
        mAtkBonusWord.transform.localPosition = new Vector3(0, 0, 0);
        mAtkBonusWord.transform.localScale = mSuccessWord.transform.localScale;
        mAtkBonusWord.gameObject.SetActive(false);

        mRhpWord = GBuild.BuildGameObject(mPowerMixWord.gameObject).GetComponent<UILabel>();
        mRhpWord.transform.parent = mPowerMixWord.transform.parent;
        mRhpWord.transform.localPosition = new Vector3(0, 0, 0);
        mRhpWord.transform.localScale = mPowerMixWord.transform.localScale;
        mRhpWord.gameObject.SetActive(false);

        mRhpBonusWord = GBuild.BuildGameObject(mSuccessWord.gameObject).GetComponent<UILabel>();
        mRhpBonusWord.transform.parent = mSuccessWord.transform.parent;
        mRhpBonusWord.transform.localPosition = new Vector3(0, 0, 0);
        mRhpBonusWord.transform.localScale = mSuccessWord.transform.localScale;
        mRhpBonusWord.gameObject.SetActive(false);

        // First avatar holder, scaled 1.5 and turned 180 degrees on Y so the model faces the
        // camera; used by every sequence.
        GameObject aSoldierAvatar = new GameObject("SoldierAvatar");
        aSoldierAvatar.transform.parent = this.transform;
        aSoldierAvatar.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        aSoldierAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        aSoldierAvatar.transform.localPosition = new Vector3(-25, -200, 0);

        aSoldierAvatar.AddComponent<Avatar>();
        mSoldierAvatar = aSoldierAvatar.AddComponent<SangoAvatar>();
        // Spins the model from 180 to -180 degrees over a duration of 7, looping; the play
        // coroutines call Begin on it only after the result animation.
        MRotator aRotator = aSoldierAvatar.AddComponent<MRotator>();
        aRotator.mFrom = new Vector3(0, 180, 0);
        aRotator.mTo = new Vector3(0, -180, 0);
        aRotator.mDuration = 7;
        aRotator.mLoop = true;

        // Second avatar with the same setup, used only by the Pro sequence, which swaps it in for
        // the first one when the effect appears.
        aSoldierAvatar = new GameObject("SoldierAvatar2");
        aSoldierAvatar.transform.parent = this.transform;
        aSoldierAvatar.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        aSoldierAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        aSoldierAvatar.transform.localPosition = new Vector3(-25, -200, 0);

        aSoldierAvatar.AddComponent<Avatar>();
        mSoldierAvatar2 = aSoldierAvatar.AddComponent<SangoAvatar>();
        aRotator = aSoldierAvatar.AddComponent<MRotator>();
        aRotator.mFrom = new Vector3(0, 180, 0);
        aRotator.mTo = new Vector3(0, -180, 0);
        aRotator.mDuration = 7;
        aRotator.mLoop = true;

        // A 1000 by 1000 collider pushed back to z -250 covers the whole panel, so a tap anywhere
        // reaches the button message below.
        gameObject.AddComponent<BoxCollider>().size = new Vector3(1000, 1000, 20);
        gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, -250);
        // Targets this object, so the names later put in functionName must be methods of this
        // class.
        mBtnEvent = gameObject.AddComponent<UIButtonMessage>();
        mBtnEvent.target = gameObject;

        // Loaded once and hidden; the power-mix sequences show it and their finish methods hide it
        // again.
        mEffectObj = GBuild.BuildPrefab("Puzzle/E00619_e");
        mEffectObj.transform.parent = this.transform;
        mEffectObj.LocalPostion(Vector3.zero);
        mEffectObj.LocalScale(Vector3.one);
        mEffectObj.SetActive(false);
    }

    /// <summary>
    /// Destroys the whole panel, including the avatars and labels Init created as its children.
    /// </summary>
    public void Free()
    {        
        GameObject.Destroy(this.gameObject);
    }
    //轉換Ani
    public void PowerMixToPowerMixAnimation()
    {
        // Becomes the current UI, hides the power-mix screen and shows the black frame pushed to z
        // 200; the finish method later resets that z to 0.
        TMainUIManger.Self.mUI.mNowUI = this;
        TSoldierPowerMixManager.Self.mObj.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 200f);        
        // Show receives the name of the start method, OnReadyToPlay, instead of calling it
        // directly.
        Show(gameObject, "OnReadyToPlay");
    }
    //轉換Pro戰隊長
    public void PowerMixProToPowerMixProAnimation()
    {
        // Same preparation as the normal entry, but starts the two-avatar Pro sequence through
        // OnReadyToPlayPro.
        TMainUIManger.Self.mUI.mNowUI = this;
        TSoldierPowerMixManager.Self.mObj.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 200f);
        Show(gameObject, "OnReadyToPlayPro");
    }
    //轉換Ani (武將魂)
    public void SoldierSoulMixToSuccessAnimation()
    {
        // Soldier-soul success entry; its finish returns to the soldier-soul screen instead of the
        // power-mix screen.
        TMainUIManger.Self.mUI.mNowUI = this;
        TSoldierPowerMixManager.Self.mObj.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 200f);
        Show(gameObject, "OnReadyToPlaySuccess");        
    }
    //轉換Ani (武將魂 未成功)
    public void SoldierSoulMixToFailAnimation()
    {
        // Soldier-soul failure entry; it differs from the success entry only in the start method
        // it names.
        TMainUIManger.Self.mUI.mNowUI = this;
        TSoldierPowerMixManager.Self.mObj.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 200f);
        Show(gameObject, "OnReadyToPlayFail");        
    }
    /// <summary>
    /// Starts the normal power-mix sequence; the avatar, side icons, level words and bonus must
    /// already be set, because PlayEffect reads them.
    /// </summary>
    public void OnReadyToPlay()
    {
        mLight.SetActive(true);
        mMagic1.SetActive(true);
        mMagic2.SetActive(true);
        mParticle.SetActive(true);    

        mSoldierAvatar.gameObject.SetActive(true);
        // Hide the particles now only if they are meant to appear later with the effect.
        if( mShowParticleAfter )
        {
            mSoldierAvatar.SetPlayerParticleVisible(false);
        }
        else
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }
        // Only the first mSubCount side icons are shown; the rest keep their current state.
        for (int i = 0; i < mSubCount; i++)
        {
            mSoldierIconSub[i].gameObject.SetActive(true);
        }

        // Taps are ignored while the animation runs, so the sequence cannot be skipped into a
        // finish method early.
        SetBtnEventEnable(false);
        
        mPowerMixWord.gameObject.SetActive(true);
        mSuccessWord.gameObject.SetActive(true);

        MGameSys.DoStartCoroutine(PlayEffect());
    }
    /// <summary>
    /// Pro start: only the first avatar is visible at first, and the second is forced hidden until
    /// PlayEffectPro swaps them.
    /// </summary>
    public void OnReadyToPlayPro()
    {
        mLight.SetActive(true);
        mMagic1.SetActive(true);
        mMagic2.SetActive(true);
        mParticle.SetActive(true);

        mSoldierAvatar.gameObject.SetActive(true);
        // This method does not touch particle visibility; mShowParticleAfter has no effect on the
        // Pro path.
        mSoldierAvatar2.gameObject.SetActive(false);

        for (int i = 0; i < mSubCount; i++)
        {
            mSoldierIconSub[i].gameObject.SetActive(true);
        }

        SetBtnEventEnable(false);

        mPowerMixWord.gameObject.SetActive(true);
        mSuccessWord.gameObject.SetActive(true);

        MGameSys.DoStartCoroutine(PlayEffectPro());
    }
    /// <summary>
    /// Same scene setup as OnReadyToPlay, followed by the success coroutine, which shows
    /// mSuccessEffect instead of mEffectObj.
    /// </summary>
    public void OnReadyToPlaySuccess()
    {
        mLight.SetActive(true);
        mMagic1.SetActive(true);
        mMagic2.SetActive(true);
        mParticle.SetActive(true);

        mSoldierAvatar.gameObject.SetActive(true);
        if (mShowParticleAfter)
        {
            mSoldierAvatar.SetPlayerParticleVisible(false);
        }
        else
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }

        for (int i = 0; i < mSubCount; i++)
        {
            mSoldierIconSub[i].gameObject.SetActive(true);
        }

        SetBtnEventEnable(false);

        mPowerMixWord.gameObject.SetActive(true);
        mSuccessWord.gameObject.SetActive(true);
        MGameSys.DoStartCoroutine(PlaySuccessEffect());
    }
    public void OnReadyToPlayFail()
    {
        // Same scene setup again; PlaFailEffect plays Dizzy whatever the level.
        mLight.SetActive(true);
        mMagic1.SetActive(true);
        mMagic2.SetActive(true);
        mParticle.SetActive(true);

        mSoldierAvatar.gameObject.SetActive(true);
        if (mShowParticleAfter)
        {
            mSoldierAvatar.SetPlayerParticleVisible(false);
        }
        else
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }
        for (int i = 0; i < mSubCount; i++)
        {
            mSoldierIconSub[i].gameObject.SetActive(true);
        }

        SetBtnEventEnable(false);

        mPowerMixWord.gameObject.SetActive(true);
        mSuccessWord.gameObject.SetActive(true);
        MGameSys.DoStartCoroutine(PlaFailEffect());
    }
    /// <summary>
    /// Timeline: 1.5 s, effect on, 1.0 s, bonus text starts, animation plus 1.5 s, then 3.5 s more
    /// when there is a bonus. With a bonus the text appears at 2.5 s and ShowBonusWord hides it at
    /// 6.5 s, one second before the rotator starts at 7.5 s.
    /// </summary>
    public IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(1.5f);
        mEffectObj.SetActive(true);
        if( mShowParticleAfter )
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }
        yield return new WaitForSeconds(1.0f);

        // Each ushort is promoted to int before adding, so the sum cannot wrap; SetBonusWord runs
        // first so the text is filled before ShowBonusWord shows it.
        if( mHpBonus + mAtkBonus + mRhpBonus > 0 )
        {
            SetBonusWord();
            MGameSys.DoStartCoroutine(ShowBonusWord());
        }

        // Body types LB, LG, MB and MG get a level-based pose, SC gets its own pair, and any other
        // type only waits; every branch waits the same 1.5 s.
        switch (mSoldierAvatar.mBodyType)
        {
            case "LB":
            case "LG":
            case "MB":
            case "MG":
                switch (mSuccessLv)
                {
                    case 1:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Cheer));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    case 2:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Smile));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    case 3:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Kiss));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    default:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Cheer));
                        yield return new WaitForSeconds(1.5f);
                        break;
                }

                break;

            case "SC":
                // Both animations are started without waiting, one after the other, and the fixed
                // 1.5 s wait sets the timing.
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Idle));
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.SpAtk1));
                yield return new WaitForSeconds(1.5f);
                break;

            default:
                yield return new WaitForSeconds(1.5f);
                break;
        }

        // The level words are hidden so they do not overlap the bonus text, which is still showing
        // during this extra 3.5 s.
        if( mHpBonus + mAtkBonus + mRhpBonus > 0 )
        {
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);
            yield return new WaitForSeconds(3.5f);
        }
        
        // The model only starts spinning after its pose, so the pose is seen front-on.
        mSoldierAvatar.GetComponent<MRotator>().Begin();

        // When mark bit 1 is not set on the player, this skips the end panel and the tap. It
        // returns straight to the power-mix screen through MixAnimationToPowerMix_OnFinish.
        if (GMark.Is(GManData.mPlayer.GameMark, 1) == false)
        {
            MixAnimationToPowerMix_OnFinish(null);
            yield break;
        }
        else
        {
            // With the mark set, the end panel is shown and, after 0.5 s, the next tap goes to
            // MixEndOff, which hides the panel and arms the power-mix finish.
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);
            TSoldierPowerMixManager.Self.mMixEndUI.Show();
            
            yield return new WaitForSeconds(0.5f);
            // The half-second delay before re-enabling taps keeps a tap made as the panel appears
            // from closing it at once.
            mBtnEvent.functionName = "MixEndOff";
            SetBtnEventEnable(true);
        }
    }
    /// <summary>
    /// Unlike PlayEffect, this yields on the animation coroutines themselves, so its timing follows
    /// each animation's length. It shows no bonus text and has no mark check, so it always ends at
    /// the end panel.
    /// </summary>
    public IEnumerator PlayEffectPro()
    {
        yield return new WaitForSeconds(1.5f);
        mEffectObj.SetActive(true);
        // The first avatar is replaced by the second at the moment the effect appears.
        mSoldierAvatar.gameObject.SetActive(false);
        mSoldierAvatar2.gameObject.SetActive(true); 
        yield return new WaitForSeconds(1.0f);

        switch (mSoldierAvatar2.mBodyType)
        {
            case "LB":
            case "LG":
            case "MB":
            case "MG":
                switch (mSuccessLv)
                {
                    case 1:
                        // Yielding the coroutine returned by DoStartCoroutine makes this step wait
                        // until the animation coroutine ends.
                        yield return MGameSys.DoStartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Cheer));                        
                        break;

                    case 2:
                        yield return MGameSys.DoStartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Smile));                       
                        break;

                    case 3:
                        yield return MGameSys.DoStartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Kiss));                        
                        break;

                    default:
                        yield return MGameSys.DoStartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Cheer));                        
                        break;
                }

                break;

            case "SC":
                // SC waits for Idle to finish and then waits another fixed 1.5 s.
                yield return MGameSys.DoStartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Idle));
                yield return new WaitForSeconds(1.5f);
                break;

            default:
                yield return new WaitForSeconds(1.5f);
                break;
        }

        mSoldierAvatar2.GetComponent<MRotator>().Begin();

        mPowerMixWord.gameObject.SetActive(false);
        mSuccessWord.gameObject.SetActive(false);      
        // The end panel is shown whatever the mark, and the next tap goes to MixEndOffPro.
        TSoldierPowerMixManager.Self.mMixEndUI.Show();

        yield return new WaitForSeconds(0.5f);
        mBtnEvent.functionName = "MixEndOffPro";
        SetBtnEventEnable(true);
    }
    /// <summary>
    /// Same timeline as PlayEffect, but with mSuccessEffect and a finish that returns to the
    /// soldier-soul screen.
    /// </summary>
    public IEnumerator PlaySuccessEffect()
    {
        yield return new WaitForSeconds(1.5f);
        mSuccessEffect.SetActive(true);

        if (mShowParticleAfter)
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }

        yield return new WaitForSeconds(1.0f);

        if (mHpBonus + mAtkBonus + mRhpBonus > 0)
        {
            SetBonusWord();
            MGameSys.DoStartCoroutine(ShowBonusWord());
        }

        switch (mSoldierAvatar.mBodyType)
        {
            case "LB":
            case "LG":
            case "MB":
            case "MG":
                switch (mSuccessLv)
                {
                    case 1:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Cheer));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    case 2:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Smile));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    case 3:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Kiss));
                        yield return new WaitForSeconds(1.5f);
                        break;

                    default:
                        MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Cheer));
                        yield return new WaitForSeconds(1.5f);
                        break;
                }

                break;

            case "SC":
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Idle));
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.SpAtk1));
                yield return new WaitForSeconds(1.5f);
                break;

            default:
                yield return new WaitForSeconds(1.5f);
                break;
        }

        if (mHpBonus + mAtkBonus + mRhpBonus > 0)
        {
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);
            yield return new WaitForSeconds(3.5f);
        }

        mSoldierAvatar.GetComponent<MRotator>().Begin();

        // Without mark bit 1 the sequence finishes at once; with it, no end panel is shown and the
        // next tap goes straight to the soldier-soul finish.
        if (GMark.Is(GManData.mPlayer.GameMark, 1) == false)
        {
            MixAnimationToSoldierSoul_OnFinish(null);
            yield break;
        }
        else
        {
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);
            mBtnEvent.functionName = "MixAnimationToSoldierSoul_OnFinish";
            SetBtnEventEnable(true);
        }
    }
    /// <summary>
    /// Same timeline as PlaySuccessEffect, with mFailEffect and Dizzy in place of the level-based
    /// pose.
    /// </summary>
    public IEnumerator PlaFailEffect()
    {
        yield return new WaitForSeconds(1.5f);
        mFailEffect.SetActive(true);

        if (mShowParticleAfter)
        {
            mSoldierAvatar.SetPlayerParticleVisible(true);
        }

        yield return new WaitForSeconds(1.0f);

        if (mHpBonus + mAtkBonus + mRhpBonus > 0)
        {
            SetBonusWord();
            MGameSys.DoStartCoroutine(ShowBonusWord());
        }

        // The level is ignored here: LB, LG, MB and MG all play Dizzy, and SC starts Idle and
        // Dizzy together.
        switch (mSoldierAvatar.mBodyType)
        {
            case "LB":
            case "LG":
            case "MB":
            case "MG":
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Dizzy));
                yield return new WaitForSeconds(1.5f);
                break;

            case "SC":
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Idle));
                MGameSys.DoStartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Dizzy));
                yield return new WaitForSeconds(1.5f);
                break;

            default:
                yield return new WaitForSeconds(1.5f);
                break;
        }

        if (mHpBonus + mAtkBonus + mRhpBonus > 0)
        {
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);
            yield return new WaitForSeconds(3.5f);
        }

        mSoldierAvatar.GetComponent<MRotator>().Begin();

        if (GMark.Is(GManData.mPlayer.GameMark, 1) == false)
        {
            MixAnimationToSoldierSoul_OnFinish(null);
            yield break;
        }
        else
        {
            mPowerMixWord.gameObject.SetActive(false);
            mSuccessWord.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);
            mBtnEvent.functionName = "MixAnimationToSoldierSoul_OnFinish";
            SetBtnEventEnable(true);
        }
    }
    //強化動畫 終了event
    public void MixAnimationToPowerMix_OnFinish(GameObject iGO)
    {
        // Resets the scene for reuse and hands control back to the power-mix screen; reached by a
        // tap or directly from PlayEffect. The parameter lets the button message call it.
        mLight.SetActive(false);
        mMagic1.SetActive(false);
        mMagic2.SetActive(false);
        mParticle.SetActive(false);

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        // The black frame is hidden and put back at z 0, undoing the z 200 set by the entry
        // method.
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 0);
        mEffectObj.SetActive(false);
        
        mSoldierAvatar.gameObject.SetActive(false);
        // The rotator is stopped and the model returned to 180 degrees, so the next sequence
        // starts from the same front-facing pose.
        mSoldierAvatar.GetComponent<MRotator>().enabled = false;
        mSoldierAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

        // Clearing the name stops another tap from calling this method a second time.
        mBtnEvent.functionName = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            mSoldierIconSub[i].SetActive(false);
        }
        TSoldierPowerMixManager.Self.mObj.SetActive(true);
        // The power-mix screen is reactivated before the message is sent; DontRequireReceiver
        // means nothing fails if it has no such method.
        TSoldierPowerMixManager.Self.mObj.SendMessage("MixAnimationToPowerMix_OnFinish", SendMessageOptions.DontRequireReceiver);
        UnShow();
    }
    //戰隊長強化動畫終了event
    public void MixAnimationToPowerMixPro_OnFinish(GameObject iGO)
    {
        // Pro finish: besides resetting the scene like the normal finish, it clears both avatars
        // so their models are released before the next use.
        mLight.SetActive(false);
        mMagic1.SetActive(false);
        mMagic2.SetActive(false);
        mParticle.SetActive(false);

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 0);
        mEffectObj.SetActive(false);

        mSoldierAvatar.Clear();       
        mSoldierAvatar.gameObject.SetActive(false);
        mSoldierAvatar.GetComponent<MRotator>().enabled = false;
        mSoldierAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        mSoldierAvatar2.Clear();
        mSoldierAvatar2.gameObject.SetActive(false);
        mSoldierAvatar2.GetComponent<MRotator>().enabled = false;
        mSoldierAvatar2.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

        mBtnEvent.functionName = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            mSoldierIconSub[i].SetActive(false);
        }

        // When CheckPowerLeader returns true this method stops here, so neither the soldier-list
        // return nor UnShow runs.
        if (TMainUIManger.Self.mUI.CheckPowerLeader())
        {
            return;
        }

        TSoldierListManager.Self.mObj.SetActive(true);
        // Returns to the soldier list, passing it the name of the step to run there.
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "PowerMixProToSoldierList");
        UnShow();
    }
    //換將魂動畫 終了event
    public void MixAnimationToSoldierSoul_OnFinish(GameObject iGO)
    {
        // Soldier-soul finish, reached directly from the success or fail coroutine or by a tap; it
        // hides both result effects because either one may be on.
        mLight.SetActive(false);
        mMagic1.SetActive(false);
        mMagic2.SetActive(false);
        mParticle.SetActive(false);

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.transform.localPosition = new Vector3(-454.7236f, 670.0883f, 0);
        mSuccessEffect.SetActive(false);
        mFailEffect.SetActive(false);

        mSoldierAvatar.gameObject.SetActive(false);
        mSoldierAvatar.GetComponent<MRotator>().enabled = false;
        mSoldierAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

        mBtnEvent.functionName = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            mSoldierIconSub[i].SetActive(false);
        }
        SoldierSoulMixManager.Self.mUI.gameObject.SetActive(true);
        SoldierSoulMixManager.Self.mUI.SendMessage("MixAnimationToSoldierSoul_OnFinish", SendMessageOptions.DontRequireReceiver);
        // This path deactivates the panel's object directly rather than calling UnShow as the
        // power-mix finishes do.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// First tap after the end panel appears: hides it and arms the normal power-mix finish for the
    /// next tap.
    /// </summary>
    public void MixEndOff()
    {
        TSoldierPowerMixManager.Self.mMixEndUI.UnShow();
        mBtnEvent.functionName = "MixAnimationToPowerMix_OnFinish";
        SetBtnEventEnable(true);
    }
    //戰隊長強化結束
    public void MixEndOffPro()
    {
        // Pro version: the next tap runs the Pro finish, which also clears both avatars.
        TSoldierPowerMixManager.Self.mMixEndUI.UnShow();
        mBtnEvent.functionName = "MixAnimationToPowerMixPro_OnFinish";
        SetBtnEventEnable(true);
    }
    /// <summary>
    /// Hides the end panel and arms the soldier-soul finish for the next tap; FailMixEndOff below
    /// does exactly the same.
    /// </summary>
    public void SuccessMixEndOff()
    {
        TSoldierPowerMixManager.Self.mMixEndUI.UnShow();
        mBtnEvent.functionName = "MixAnimationToSoldierSoul_OnFinish";
        SetBtnEventEnable(true);
    }
    public void FailMixEndOff()
    {
        TSoldierPowerMixManager.Self.mMixEndUI.UnShow();
        mBtnEvent.functionName = "MixAnimationToSoldierSoul_OnFinish";
        SetBtnEventEnable(true);
    }
    //設武將訊息
    public IEnumerator SetSoldierInfo(int iID, byte iMark)
    {       
        // Loads the model first because mBodyType is only valid once SetNPCID ends; bit 1 of iMark
        // is passed on. The scale then comes from the star entry, for example STAR 3 reads
        // NPCLevelInfo[2].
        yield return MGameSys.Self.StartCoroutine(mSoldierAvatar.SetNPCID(iID, GMark.Is(iMark, 1)));
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iID);
        // 160 is kept for body types outside both lists; otherwise STAR must be at least 1 and
        // within the table, as it is used as STAR - 1.
        float aSacle = 160f;
        switch (mSoldierAvatar.mBodyType)
        {
            case "LB":
            case "LG":
                aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].LSacle;
                break;

            case "MB":
            case "MG":
            case "SC":
                aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].MScale;
                break;

            default:
                break;
        }       
        Vector3 aOrigScale = mSoldierAvatar.mAvatar.mOrigScale;
        // The chosen factor multiplies the model's original scale on each axis, so a factor of 2
        // on an original (1, 1, 1) gives (2, 2, 2).
        mSoldierAvatar.oRole.transform.localScale = new Vector3(aSacle * aOrigScale.x, aSacle * aOrigScale.y, aSacle * aOrigScale.z);
        yield return MGameSys.Self.StartCoroutine(mSoldierAvatar.PlayAnim(eSangoAnim.Idle));
    }
    //設置武將2 訊息 戰隊長強化用
    public IEnumerator SetSoldier2Info(int iID, byte iMark)
    {
        // An ID of 0 loads nothing and leaves the second avatar as it was; the Pro finish clears
        // it either way.
        if (iID == 0)
        {
            yield break;
        }
        yield return MGameSys.Self.StartCoroutine(mSoldierAvatar2.SetNPCID(iID, GMark.Is(iMark, 1)));
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iID);
        float aSacle = 160f;
        switch (mSoldierAvatar2.mBodyType)
        {
            case "LB":
            case "LG":
                aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].LSacle;
                break;

            case "MB":
            case "MG":
            case "SC":
                aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].MScale;
                break;

            default:
                break;
        }
        Vector3 aOrigScale = mSoldierAvatar2.mAvatar.mOrigScale;
        mSoldierAvatar2.oRole.transform.localScale = new Vector3(aSacle * aOrigScale.x, aSacle * aOrigScale.y, aSacle * aOrigScale.z);
        yield return MGameSys.Self.StartCoroutine(mSoldierAvatar2.PlayAnim(eSangoAnim.Idle));
    }
    //設武將左右Icon
    public IEnumerator SetSoldierIconSub(int iID, int iIndex)
    {
        // Fills the icon frame at iIndex, which must be 0 to 4, with the monster picture for iID.
        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierIconSub[iIndex], iID, true, true, 0));
    }
    /// <summary>
    /// Hides all five side icons, whatever mSubCount is.
    /// </summary>
    public void ClearSub()
    {
        for (int i = 0; i < 5; i++)
        {
            mSoldierIconSub[i].SetActive(false);
        }
    }
    //設定辛強化等級文字
    public void SetSuccessLevelWord(int iLv)
    {
        // Picks the two result texts from the level and stores the level for the play coroutines,
        // so it must run before playback starts. Leading spaces pad the second line, and English
        // text drops the "!!!" for levels 1, 101 and unlisted values.
        switch (iLv)
        {
            case 1:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10049);
                if (CSystem.cLanguage == "EN")
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050);
                }
                else
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050) + "!!!";
                }
                break;

            case 2:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10049);
                mSuccessWord.text = "    " + TUITextManager.Self.GetUIText(10051) + "!!!";
                break;

            case 3:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10049);
                mSuccessWord.text = "    " + TUITextManager.Self.GetUIText(10052) + "!!!";
                break;

            case 4:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10049);
                mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(200575) + "!!!";
                break;

            case 101:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10028);
                if (CSystem.cLanguage == "EN")
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050);
                }
                else
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050) + "!!!";
                }
                break;

            // Level 201 leaves both labels empty.
            case 201://突破後直接消失
                mPowerMixWord.text = string.Empty;
                mSuccessWord.text = string.Empty;
                break;

            case 202://神兵強化
                mPowerMixWord.text = TUITextManager.Self.GetUIText(84);
                mSuccessWord.text = "    " + TUITextManager.Self.GetUIText(83) + "!!!";
                break;

            default:
                mPowerMixWord.text = TUITextManager.Self.GetUIText(10049);
                if (CSystem.cLanguage == "EN")
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050);
                }
                else
                {
                    mSuccessWord.text = "        " + TUITextManager.Self.GetUIText(10050) + "!!!";
                }
                break;
        }

        // Every case falls through to here, so an unlisted level is still stored and plays as
        // Cheer.
        mSuccessLv = iLv;
    }
    /// <summary>
    /// Enables or disables the tap handler as a whole; functionName is left unchanged.
    /// </summary>
    public void SetBtnEventEnable(bool iBool)
    {
        mBtnEvent.enabled = iBool;
    }

    //設定獎勵用資料
    public void SetBonus(ushort iHp, ushort iAtk, ushort iRhp, TSaveItem iItem)
    {
        // Only stores the values; they are read when a coroutine reaches its bonus step, so this
        // must be called before playback.
        mHpBonus = iHp;
        mAtkBonus = iAtk;
        mRhpBonus = iRhp;
        mSoldierItem = iItem;
    }
    //設定獎勵說明文
    private void SetBonusWord()
    {
        // Builds the bonus numbers for the three lines of mHpWord; all three numbers go into
        // mHpBonusWord, one per line, so the lines match up.
        TFileMonsterDataC aMonInfo = TFileMonster.Self.mMonster.FindData(mSoldierItem.ID);
        int StarLimit = aMonInfo.NLLV + GManData.GetStrengthLv(mSoldierItem.EMK) * aMonInfo.LLVR;  //武將升級上限
        // The level cap is capped again by MLLV: NLLV 10, strength level 2 and LLVR 5 give 20, and
        // with MLLV 15 the limit becomes 15.
        StarLimit = Mathf.Min(StarLimit, (int)aMonInfo.MLLV);

        mHpWord.text = TUITextManager.Self.GetUIText(10033) + "\n" + TUITextManager.Self.GetUIText(10034) + "\n" + TUITextManager.Self.GetUIText(10035);
        // A stat already at or above the limit shows MAX instead of the gain, for example a stored
        // HpBonus of 15 against a limit of 15.
        if ( mSoldierItem.HpBonus >= StarLimit)
        {
            mHpBonusWord.text = "MAX";
        }
        else
        {
            mHpBonusWord.text = "+" + mHpBonus.ToString();
        }

        // Each later stat is appended after a line break, so mHpBonusWord ends with exactly three
        // lines.
        if (mSoldierItem.AtkBonus >= StarLimit)
        {
            mHpBonusWord.text += "\nMAX";
        }
        else
        {
            mHpBonusWord.text += "\n+" + mAtkBonus.ToString();
        }

        if (mSoldierItem.RhpBonus >= StarLimit)
        {
            mHpBonusWord.text += "\nMAX";
        }
        else
        {
            mHpBonusWord.text += "\n+" + mRhpBonus.ToString();
        }
    }
    //顯示獎勵文後消失
    IEnumerator ShowBonusWord()
    {
        // Only mHpWord and mHpBonusWord are shown, for a fixed 4 s that runs alongside the play
        // coroutine's own waits.
        mHpWord.gameObject.SetActive(true);
        mHpBonusWord.gameObject.SetActive(true);
        yield return new WaitForSeconds( 4.0f );
        mHpWord.gameObject.SetActive(false);
        mHpBonusWord.gameObject.SetActive(false);
    }
}
