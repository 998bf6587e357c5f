/*
 * Shows the player's app friends as rows under a UIGrid. Init hides the template row and finds the
 * grid. Each refresh destroys the current rows, waits for FacebookFun to fetch friends, clones the
 * template once per friend, fills the clone and starts its picture download, then asks the grid to
 * reposition. ToFriendList makes this the current UI and wires the back and refresh buttons.
 */
using System.Collections;
using UnityEngine;

public class MFBFriendListUI : MBaseUI
{
    GameObject mFriendFrameObjOri;
    MFBFriendFrame[] mFrameList;
    int mRefreshId;
    UIGrid mGrid;

    public void Init()
    {
        mFriendFrameObjOri = this.FindChild("Frame/Frame").gameObject;
        mFriendFrameObjOri.SetActive(false);

        mGrid = this.FindChild("Frame").GetComponent<UIGrid>();
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    public void RefreshList()
    {
        MGameSys.DoStartCoroutine(RefreshListRoutine());
    }

    public IEnumerator RefreshListRoutine()
    {
        int aRefreshId = ++mRefreshId;

        if (mFrameList != null)
        {
            for (int i = 0; i < mFrameList.Length; i++)
            {
                Destroy(mFrameList[i].gameObject);
            }
            mFrameList = null;
        }

        yield return MGameSys.DoStartCoroutine(FacebookFun.Self.GetAppFriends());

        // mRefreshId ensures only the latest refresh builds rows: if refresh is pressed twice, the
        // first routine holds id 1, finds mRefreshId at 2 after the fetch and exits, leaving the
        // second routine to build.
        if (aRefreshId != mRefreshId)
            yield break;

        mFrameList = new MFBFriendFrame[FacebookFun.Self.mFriendData.Length];

        for (int i = 0; i < FacebookFun.Self.mFriendData.Length; i++)
        {
            GameObject aObj = GBuild.BuildGameObject(mFriendFrameObjOri);

            mFrameList[i] = aObj.AddComponent<MFBFriendFrame>();
            mFrameList[i].Initialize();

            mFrameList[i].SetContent(FacebookFun.Self.mFriendData[i]);

            aObj.transform.parent = mGrid.transform;
            aObj.transform.localScale = Vector3.one;
            aObj.transform.localPosition = Vector3.zero;
            aObj.SetActive(true);

            MGameSys.DoStartCoroutine(mFrameList[i].LoadDisplayPicture());
        }

        mGrid.repositionNow = true;
    }

    public void ToFriendList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        TMainUIManger.Self.BackBtn("FriendListToFriendMenu", gameObject, TUITextManager.Self.GetUIText(10056), "RefreshBtnEvent", gameObject, TUITextManager.Self.GetUIText(200430), 0);

        Show();
    }

    public void RefreshBtnEvent()
    {
        RefreshList();
    }
}
