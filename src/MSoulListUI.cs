/*
 * Builds a scrolling grid of soul icons and keeps their level labels in step with
 * GManData.mKingGhostAy. Init hides the button and info objects, puts a new UIGrid under the
 * draggable panel, and waits while InitIcon creates one icon per array slot. Show refreshes
 * changed levels only when mIsKingGhostAyChanged is set, and grows the icon array if the data has
 * more entries. Update and ResetDragPanelPosition turn each icon on only while its world position
 * lies inside mIconArea. OnGUI draws a debug button that writes random levels and raises the
 * change flag.
 */
using UnityEngine;
using System.Collections;

//-------------
///管理亡靈列表
//-------------
public class MSoulListUI : MBaseUI 
{
	#region const

	const int GridCellHeight = 120;
	const int GridCellWidth = 120;
	const int GridMaxPerLine = 5;
	const int MaxItemCount = 200;

	#endregion

	#region 變數

	bool mDebugLog = true;		//是否要Debug訊息
	/// <summary>
	/// mItemAy holds the level last written to each icon, so UpdateSoulIcon can rewrite only the
	/// labels whose value changed.
	/// </summary>
	byte[] mFakeData,mItemAy;

	MSoulIcon[] mIconAy; // 亡靈相片

	// 資訊物件
	GameObject mAddBtn_Orig;
	GameObject mRemoveBtn_Orig;
	GameObject mInfoFrame;
	UILabel mInfoWord_1;
	UILabel mInfoWord_2;

	// 拖曳面板
	UIDraggablePanel mDragPanel; 
	UIGrid mGridPanel;
	/// <summary>
	/// Set in Init to x -4..4, y -1..1 in world units; only icons positioned inside it stay active.
	/// </summary>
	Rect mIconArea;	// 能見度,

	/// <summary>
	/// Update re-checks visibility only while the panel's local y lies between mUpLimit and
	/// mDownLimit.
	/// </summary>
	float mUpLimit;		// y範圍
	float mDownLimit;	// y範圍

	#endregion

	#region Unity 內建函式

	/// <summary>
	/// 讀取 相關的 物件
	/// </summary>
	/// <returns> Enumerator </returns>
	public IEnumerator Init()
	{
		InitAddBtn();
		InitRemoveBtn();
		InitInfoFrame ();

		InitDragPanel();
		// mIconArea is assigned only after every icon exists, so it is still an empty rect while
		// InitIcon runs.
		yield return MGameSys.DoStartCoroutine(InitIcon());

		//初始化訊息區
		SetInfoFrame( 0 , MaxItemCount );
		mIconArea = new Rect( -4 , -1 , 8 , 2 );
		
	}

	/// <summary>
	/// 釋放物件
	/// </summary>
	public void Free()
	{
		GameObject.Destroy( this.gameObject );
	}
	#endregion


	#region 初始化

	void InitAddBtn()
	{
		Log("InitAddBtn");

		Transform AddBtn = gameObject.FindChild("AddBtn");

		if ( AddBtn != null )
		{
			mAddBtn_Orig = AddBtn.gameObject;
			GameObject.Destroy( mAddBtn_Orig.GetComponent<UIButtonOffset>());
			mAddBtn_Orig.SetActive(false);
		}
		else
		{
			Log ( "AddBtn Init Error");
		}
	}

	void InitRemoveBtn()
	{
		Log("InitRemoveBtn");
		
		Transform RemoveBtn = gameObject.FindChild("RemoveBtn");
		
		if ( RemoveBtn != null )
		{
			mRemoveBtn_Orig = RemoveBtn.gameObject;
			GameObject.Destroy( mRemoveBtn_Orig.GetComponent<UIButtonOffset>());
			mRemoveBtn_Orig.SetActive(false);
		}
		else
		{
			Log ( "RemoveBtn Init Error");
		}
	}
	
	void InitInfoFrame()
	{
		Log ( "InitInfoFrame");
		Transform InfoFrame = gameObject.FindChild("InfoFrame");
		
		//訊息外框
		if ( InfoFrame != null )
		{
			mInfoFrame = InfoFrame.gameObject;
		}
		else
		{
			 Log( "InfoFrame Init Error");
		}
		
		//訊息文字
		Transform Word_Info_1 = gameObject.FindChild ( "Word_Info_1");
		if ( Word_Info_1 != null )
		{
			mInfoWord_1 = Word_Info_1.GetComponent<UILabel>();
			if ( mInfoWord_1 == null)
			{
				Log ( "Word_Info_1 Init Error" );
			}
		}
		else
		{
			Log ( "Word_Info_1 Init Error" );
		}
		
		Transform Word_Info_2 = gameObject.FindChild ( "Word_Info_2");
		if ( Word_Info_2 != null )
		{
			mInfoWord_2 = Word_Info_2.GetComponent<UILabel>();
			if ( mInfoWord_2 == null)
			{
				Log ( "Word_Info_2 Init Error");
			}
		}
		else
		{
			Log ( "Word_Info_2 Init Error" );
		}
		
		//隱藏
		mInfoFrame.SetActive(false);
		mInfoWord_1.gameObject.SetActive(false);
		mInfoWord_2.gameObject.SetActive(false);

	}

	void InitDragPanel()
	{
		Log("InitDragPanel");

		Transform Frame = gameObject.FindChild("Frame");

		if ( Frame != null ) 
		{
			mDragPanel = Frame.GetComponent<UIDraggablePanel>();

			if ( mDragPanel == null )
			{
				Log ( "Frame Init Error");
			}
		}
		else
		{
			Log ( "Frame Init Error");
		}

		// The Frame's own UIGrid is removed and replaced by a new child named Grid, offset 20 on
		// x, which holds all icons.
		GameObject.Destroy ( mDragPanel.GetComponent<UIGrid>() );

		UIPanel Panel = mDragPanel.GetComponent<UIPanel>();

		// NGUI clip range: centered at (250,-234), 650 wide and 588 high; ResetDragPanelPosition
		// restores the same value.
		Panel.clipRange = new Vector4 (250,-234,650,588 );

		Log ( "InitGridPanel");

		GameObject gridObj = new GameObject("Grid") ;
		mGridPanel = gridObj.AddComponent<UIGrid>();

		mGridPanel.transform.parent = mDragPanel.transform;
		mGridPanel.transform.localScale = Vector3.one;
		mGridPanel.transform.localPosition = new Vector3 (20,0,0);

		//位置
		mGridPanel.cellHeight = GridCellHeight;
		mGridPanel.cellWidth = GridCellWidth;
		mGridPanel.maxPerLine = GridMaxPerLine;


		// InitIcon later sizes this collider to cover every row, so the grid area is also part of
		// the draggable contents.
		mGridPanel.AddComponent<BoxCollider>();
		mGridPanel.AddComponent<UIDragPanelContents>();

	}

	IEnumerator InitIcon()
	{
		
		Log ( "InitIcon"  );
		//抓出所有亡靈列表
		if ( mIconAy == null ) 
		{
			mIconAy = new MSoulIcon[ MaxItemCount ];
		}

		for ( int index = 0 ; index < mIconAy.Length ; index++ )
		{
			

			if ( mIconAy[index]!= null ) 
			{
				continue;
			}

			//建立新的物件 
			GameObject aObj = new GameObject( string.Format ( "Icon_{0:0000}" , index ));
			mIconAy[ index ] = aObj.AddComponent<MSoulIcon>(); 

			mIconAy[index].transform.parent = mGridPanel.transform;
			mIconAy[index].transform.localScale = Vector3.one;


			// Waits for the picture coroutine for id index + 1 before Initiallize searches this
			// icon's children for SoldierFrame_1.
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mIconAy[index].gameObject, index + 1, false, false, 0));
			
			mIconAy[ index ].Initiallize();

			//抓出lV為 0
			mIconAy[ index ].SetLvWord ( "0" );

			//設定BoxCollider
			BoxCollider aCollider = mIconAy[index].AddComponent<BoxCollider>();

			//fake Data
			aCollider.center = new Vector3(-11,7,0);
			aCollider.size = new Vector3 (100,100,1);

			mIconAy[index].AddComponent<UIDragPanelContents>();
			
		}
		
		//reposition
		mGridPanel.Reposition();

		mUpLimit = mDragPanel.transform.localPosition.y;


			// Rows = Length / maxPerLine + 1 in integer math; with 200 icons that is 41 rows, less
			// 5 gives 36 × 120 = 4320 above mUpLimit.
			if (mIconAy != null)
			mDownLimit = mUpLimit + mGridPanel.cellHeight * ((mIconAy.Length / mGridPanel.maxPerLine + 1) - 5);
              

        (mGridPanel.collider as BoxCollider).center = new Vector3(225,60 - mGridPanel.cellHeight * (mIconAy.Length / mGridPanel.maxPerLine + 1)/2f,0);
        (mGridPanel.collider as BoxCollider).size = new Vector3(800,mGridPanel.cellHeight * ((mIconAy.Length / mGridPanel.maxPerLine + 1)),1);
	}

	public void SetInfoFrame( int aCurrent , int aTotal )
	{
		if ( mInfoWord_1 != null )
		{
			// After Init the second label reads 0/200.
			mInfoWord_1.text = TUITextManager.Self.GetUIText(0) + "Ct.";
		}
		if ( mInfoWord_2 != null )
		{
			mInfoWord_2.text = aCurrent.ToString()  + "/" + aTotal.ToString() ;
		}
	}


	void ResetDragPanelPosition()
	{
		// Restores the starting position and clip range, then applies visibility once, since
		// Update skips its check while the panel is outside the limits.
		mDragPanel.transform.localPosition = new Vector3(-275,175f,76f);
		mDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(250,-234,650,588 );

		mUpLimit = mDragPanel.transform.localPosition.y;

		if (mIconAy != null)
		mDownLimit = mUpLimit + mGridPanel.cellHeight * ((mIconAy.Length / mGridPanel.maxPerLine + 1) - 5);


		for ( int index = 0 ; index < mIconAy.Length ; index++ )
		{
			if ( mIconAy[index] == null )
			{
				continue;
			}

			if ( mIconArea.Contains ( mIconAy[index].transform.position ) == true )
			{
				
				mIconAy[index].gameObject.SetActive(true);
			}
			else
			{
				 
				mIconAy[index].gameObject.SetActive(false);
			}
		}


	}

	#endregion

	#region 繼承類

	public override void Show()
	{
		// When data changed, showing is deferred to UpdateOnShow, which does the same reset, back
		// button and base.Show after the refresh.
		if ( GManData.mIsKingGhostAyChanged == true )
		{
			MGameSys.DoStartCoroutine ( UpdateOnShow() );
			return;
		}

		ResetDragPanelPosition();

		TMainUIManger.Self.BackBtn( "SoulListToSoldierMenu" , gameObject , TUITextManager.Self.GetUIText ( 0 ));
		base.Show ();
	}

	IEnumerator UpdateOnShow()
	{
        // The Open(true) and Open(false) calls bracket the refresh coroutine.
        TConnectManager.Self.Open(true, (int)EPubID.Knight);
		yield return MGameSys.DoStartCoroutine ( UpdateSoulIcon() );
        TConnectManager.Self.Open(false, (int)EPubID.Knight);

		ResetDragPanelPosition();

		TMainUIManger.Self.BackBtn( "SoulListToSoldierMenu" , gameObject , TUITextManager.Self.GetUIText ( 0 ));
		base.Show();
	}

	IEnumerator UpdateSoulIcon()
	{
		if ( mItemAy == null )
		{
			// A new array starts all zero, matching the "0" that InitIcon writes, so entries still
			// at 0 are skipped below.
			mItemAy = new byte[GManData.mKingGhostAy.Length];
		}
		
		// The arrays only grow, never shrink; InitIcon also recomputes mDownLimit and the grid
		// collider for the new length.
		if ( mIconAy.Length < GManData.mKingGhostAy.Length)
		{
			System.Array.Resize(ref mIconAy , GManData.mKingGhostAy.Length );
			yield return MGameSys.DoStartCoroutine(InitIcon());
		}

		if ( mItemAy.Length < GManData.mKingGhostAy.Length )
		{
			System.Array.Resize(ref mItemAy , GManData.mKingGhostAy.Length );
		}

		for ( int index = 0 ; index < GManData.mKingGhostAy.Length ; index++ )
		{
			// For example, a data value of 12 against a stored 0 sets that icon's label to "12".
			if ( GManData.mKingGhostAy[index] == mItemAy[index]) 
			{
				continue;
			}

			mItemAy[index]  = GManData.mKingGhostAy[index];


			mIconAy[index].SetLvWord(mItemAy[index].ToString());


		}

		// Clearing the flag makes the next Show skip the refresh.
		GManData.mIsKingGhostAyChanged = false;

		yield break;
	}

	public override void UnShow() 
	{
		base.UnShow();
	}

	#endregion

	#region 更新

	/// <summary>
	///  如果看的到才顯示
	/// </summary>
	public void Update()
	{
		if ( mIconAy == null )
		{
			return;
		}
		// Outside the limits, icons keep whatever active state they last had.
		if ( mDragPanel.transform.localPosition.y < mUpLimit  )
		{
			return;
		}

		if ( mDragPanel.transform.localPosition.y > mDownLimit  )
		{
			return;
		}

		for ( int index = 0 ; index < mIconAy.Length ; index++ )
		{
			if ( mIconAy[index] == null ) 
			{
				continue;
			}
			//設定開啟
			if ( mIconArea.Contains ( mIconAy[index].transform.position ))
			{
				mIconAy[index].gameObject.SetActive(true);
			}
			else
			{
				mIconAy[index].gameObject.SetActive(false);
			}
		}
	}

	#endregion


	#region UI事件
	/// <summary>
	///UI的轉換  
	/// </summary>
	public void SoulListToSoldierMenu( GameObject iGO )
	{
		//UI的轉換
		TSoldierMenuManager.Self.mObj.SetActive(true); 
		// Shows the soldier menu, hands navigation back under the same key that Show registered,
		// then hides this list.
		TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mObj,"SoulListToSoldierMenu");

		UnShow ();
	}
	
	#endregion

	#region GM 製作術
	public void SoldierMenuToSoulList()
	{
		
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
	}
	#endregion 


	/// <summary>
	/// 一個類似Debug.Log 的 函式
	/// </summary>
	/// <param name="iObj">I Obj.</param>
	void Log( object iObj )
	{
		//是否要進行檢查
		if ( mDebugLog == false )
		{
			return;
		}

		// mDebugLog starts true, so every Log call prints with the "@ MSoulList" suffix.
		Debug.Log ( iObj + "@ MSoulList" );
	}

	void GenerateFakeData( int iChangeLevel )
	{
		if ( GManData.mKingGhostAy == null ) 
		{
			// Allocates MaxItemCount (200) entries if no data exists yet.
			GManData.mKingGhostAy = new byte[MaxItemCount];
		}

		for ( int index = 0 ; index < iChangeLevel ; index++ )
		{
			// Each pass writes a value 0..255 to a random slot; slots can repeat, so fewer than
			// iChangeLevel entries may change.
			GManData.mKingGhostAy[ Random.Range ( 0, GManData.mKingGhostAy.Length) ] =  System.Convert.ToByte(Random.Range( 0 , 256));
		}

		GManData.mIsKingGhostAyChanged = true;
	}


	public void OnGUI()
	{
		
		//debug
		if ( GUI.Button(new Rect ( 0, Screen.height * 0.8f , Screen.width * 0.4f , Screen.height * 0.05f ) , "ChangeFakeData"))
		{
			GenerateFakeData( 20 );
		}
		
		
	}

}
