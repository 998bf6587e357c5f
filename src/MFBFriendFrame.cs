/*
 * Drives one friend row in a list. Initialize looks up the row's child objects by name, caches
 * their components, adds a UIButtonMessage to either button that lacks one, and creates a "DP"
 * UITexture child for the photo. SetContent fills the row from one friend record and hides both
 * buttons and the second info pair; LoadDisplayPicture then downloads that friend's Graph API
 * picture into the texture. Initialize must run before any other call, and SetContent must run
 * before LoadDisplayPicture, since the picture URL is built from the stored id.
 */
using System.Collections;
using UnityEngine;

public class MFBFriendFrame : MonoBehaviour
{
    UIButtonMessage mBtn1Event;
    TextMesh mBtn1Text;

    UIButtonMessage mBtn2Event;
    TextMesh mBtn2Text;

    GameObject mNameBackFrame;
    UIFilledSprite mNameIcon;
    TextMesh mNameText;

    TextMesh mTitleText;

    TextMesh mInfo1Text;
    TextMesh mInfo1NumText;

    TextMesh mInfo2Text;
    TextMesh mInfo2NumText;

    GameObject mBackFrame;

    UITexture mDisplayPicture;

    string mDataName;
    string mDataFBID;
    uint mDataAppPlayerID;

    public void Initialize()
    {
        Transform aTrans = this.FindChild("DelBtn");
        mBtn1Event = aTrans.GetComponent<UIButtonMessage>();
        if (mBtn1Event == null)
        {
            mBtn1Event = aTrans.AddComponent<UIButtonMessage>();
        }

        // The label is searched under the button object itself, so each button needs its own child
        // named Word.
        aTrans = mBtn1Event.FindChild("Word");
        mBtn1Text = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("ChatBtn");
        mBtn2Event = aTrans.GetComponent<UIButtonMessage>();
        if (mBtn2Event == null)
        {
            mBtn2Event = aTrans.AddComponent<UIButtonMessage>();
        }

        aTrans = mBtn2Event.FindChild("Word");
        mBtn2Text = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("InfoFrame");
        mNameBackFrame = aTrans.gameObject;

        aTrans = this.FindChild("Mark");
        mNameIcon = aTrans.GetComponent<UIFilledSprite>();

        aTrans = this.FindChild("Word_PlayerName");
        mNameText = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("Word_PlayerTitle");
        mTitleText = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("Word_Point");
        mInfo1Text = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("Word_Point_Num");
        mInfo1NumText = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("Word_Rank");
        mInfo2Text = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("Word_Rank_Num");
        mInfo2NumText = aTrans.GetComponent<TextMesh>();

        aTrans = this.FindChild("WoodFrame");
        mBackFrame = aTrans.gameObject;

        // The photo holder is built in code rather than found: sized 100 by 100 with z scale 0 and
        // placed to the left of the row at z -10.
        GameObject aObj = new GameObject("DP");
        aObj.transform.parent = transform;
        aObj.transform.localScale = new Vector3(100.0f, 100.0f, 0.0f);
        aObj.transform.localPosition = new Vector3(-230, -15, -10.0f);
        mDisplayPicture = aObj.AddComponent<UITexture>();
    }

    public void SetContent(sFBFriendData iData)
    {
        // The Uid is kept because LoadDisplayPicture reads it later; only the name and the Uid are
        // shown on the row.
        mDataName = iData.Name;
        mDataFBID = iData.Uid;
        mDataAppPlayerID = iData.PlayerID;

        SetNameText(mDataName);
        SetTitleText("Facebook");
        SetInfo1Text("FBID", mDataFBID);
        SetBtn1Visible(false);
        SetBtn2Visible(false);
        SetInfo2Visible(false);
    }

    public IEnumerator LoadDisplayPicture()
    {
        WWW aWWW = new WWW("https://graph.facebook.com/" + mDataFBID + "/picture?type=large");

        // Waits for the download to finish before reading its texture; the UITexture is not
        // touched until then.
        yield return aWWW;

        mDisplayPicture.mainTexture = aWWW.texture;
    }

    public void SetBtn1Visible(bool iVisible)
    {
        mBtn1Event.gameObject.SetActive(iVisible);
    }

    public void SetBtn1Text(string iText)
    {
        mBtn1Text.text = iText;
    }

    public void SetBtn1Event(GameObject iTarget, string iFunctionName)
    {
        mBtn1Event.target = iTarget;
        mBtn1Event.functionName = iFunctionName;
        // With the OnClick trigger, a click makes UIButtonMessage call the method named
        // iFunctionName on iTarget, so the target must own a method with that name.
        mBtn1Event.trigger = UIButtonMessage.Trigger.OnClick;
    }

    public void SetBtn1Enable(bool iEnable)
    {
        // Disabling the component only stops the click message; the button stays visible, unlike
        // SetBtn1Visible, which deactivates the whole object.
        mBtn1Event.enabled = iEnable;
    }

    public void SetBtn2Visible(bool iVisible)
    {
        mBtn2Event.gameObject.SetActive(iVisible);
    }

    public void SetBtn2Text(string iText)
    {
        mBtn2Text.text = iText;
    }

    public void SetBtn2Event(GameObject iTarget, string iFunctionName)
    {
        mBtn2Event.target = iTarget;
        mBtn2Event.functionName = iFunctionName;
        mBtn2Event.trigger = UIButtonMessage.Trigger.OnClick;
    }

    public void SetBtn2Enable(bool iEnable)
    {
        mBtn2Event.enabled = iEnable;
    }

    public void SetInfo1Text(string iName, string iValue)
    {
        mInfo1Text.text = iName;
        mInfo1NumText.text = iValue;
    }

    public void SetInfo1Visible(bool iVisible)
    {
        // The label and its value are always toggled together.
        mInfo1Text.gameObject.SetActive(iVisible);
        mInfo1NumText.gameObject.SetActive(iVisible);
    }

    public void SetInfo2Text(string iName, string iValue)
    {
        mInfo2Text.text = iName;
        mInfo2NumText.text = iValue;
    }

    public void SetInfo2Visible(bool iVisible)
    {
        mInfo2Text.gameObject.SetActive(iVisible);
        mInfo2NumText.gameObject.SetActive(iVisible);
    }

    public void SetTitleText(string iTitle)
    {
        mTitleText.text = iTitle;
    }

    public void SetTitleVisible(bool iVisible)
    {
        mTitleText.gameObject.SetActive(iVisible);
    }

    public void SetNameText(string iName)
    {
        mNameText.text = iName;
    }

    public void SetNameIcon(string iSpriteName)
    {
        mNameIcon.spriteName = iSpriteName;
    }

    public void SetNameVisible(bool iVisible)
    {
        // Hides the back frame, name text and icon as one group.
        mNameBackFrame.SetActive(iVisible);
        mNameText.gameObject.SetActive(iVisible);
        mNameIcon.gameObject.SetActive(iVisible);
    }
}
