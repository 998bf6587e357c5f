/*
 * Manages a single pop-up box for level events. Init creates its object once and loads the LVEvent
 * bundle, and the load callback builds the UI, hides it and attaches it under the 2D anchor.
 * ShowLvEventUI picks the picture from the static mLvMode and shows the box, and the OK button
 * hides it again. Free releases the atlases and the bundle and destroys the object, so Init can
 * build it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MLvEventBox : MonoBehaviour {

    public static MLvEventBox Self ;
    private GameObject mMainObj ;
    public static eLimitLvMode mLvMode ;
    private UISprite mPicture ;
	// Use this for initialization
    public static IEnumerator Init()
    {
        // A second Init while the box exists returns at once.
        if ( Self != null )
        {
            yield break ;
        }
        Self = new GameObject( "LVEventBox" ).AddComponent<MLvEventBox>() ;
        yield return true ;
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.LVEvent, Self.FinishData)); 
    }

    public static IEnumerator Free()
    {
        if ( Self == null )
        {
            yield break ;
        }

        GAltasManger.FreeAltasBundle( Self.mMainObj ) ;

        GAssetDLoad.FreeBundle( CBundle.LVEvent ) ;

        GameObject.Destroy( Self.gameObject ) ;
        // Clearing Self lets a later Init build a new box.
        Self = null ;
        yield return true ;
    }
    
    private IEnumerator  FinishData( Object[] iBundle )
    {
        yield return true;
        mMainObj = iBundle.Build("LVEvent", "LVEvent");
        // The object is moved 1000 units along x while its atlases are plugged back, then moved
        // back, so it ends up where it was built.
        mMainObj.transform.Translate( 1000 , 0 , 0 ) ;
        yield return MGameSys.Self.StartCoroutine( GAltasManger.PlugBackAlta( mMainObj ) ) ;
        mMainObj.transform.Translate(-1000, 0, 0);
        
        Self.AddChild(mMainObj);

        // The box is built hidden, and only ShowLvEventUI makes it visible.
        Self.gameObject.SetActive( false ) ;
        MGameSys.Self.Anchor2D.AddChild( Self.gameObject ) ;
        Self.gameObject.LocalScale( Vector3.one ) ;
        mMainObj.LocalScale( Vector3.one ) ;
        Self.gameObject.LocalPostion( new Vector3( 0.0f , 0.0f , -528.3605f ) ) ;
        BuildUI( );
	}

    private void BuildUI( )
    {
        mMainObj.LocalPostion( new Vector3( 20 , 0 , 0 ) ) ;
        // The oversized collider covers the screen, so clicks meant for things behind the box hit
        // it while it is shown.
        Self.AddComponent<BoxCollider>().size = new Vector3( 30000 , 30000 , 1 ) ;
        UIButtonMessage iBtnMsg = mMainObj.AddComponent<UIButtonMessage>( "OkBtn" ) ;
        iBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
        iBtnMsg.target = gameObject;
        // The button calls OKBtnEvent by name, so renaming that method would break the OK button.
        iBtnMsg.functionName = "OKBtnEvent" ;

        TextMesh iTextM = mMainObj.GetComponent<TextMesh>( "OkBtn/Word" ) ;
        iTextM.text = TUITextManager.Self.GetUIText( ( int ) TUITextID.OK ) ;
        TDynamicTextManager.Self.AddFont( iTextM ) ;

        mPicture = mMainObj.GetComponent<UISprite>( "Pic" ) ;
    }
    
    public void ShowLvEventUI()
    {
        // Any mode other than PVP uses the "PVPPic" sprite.
        if ( mLvMode == eLimitLvMode.PVP )
        {
            mPicture.spriteName = "PVPPic_2" ;
        } else
        {
            mPicture.spriteName = "PVPPic";
        }
        Self.gameObject.SetActive(true);
    }

    private void OKBtnEvent()
    {
        Self.gameObject.SetActive( false ) ;
    }
}
