/*
 * Shows a description box for one resource kind, with a title, body text and picture. Init caches
 * the child parts, wires Button_1 to close the box, and leaves the box hidden. SetKind fills the
 * content and returns the component, so a call to ShowBox can be chained onto it. Opening and
 * closing each run a 0.2-second scale tween whose finish callback is named by string: after
 * growing, the backdrop frame is switched on; after shrinking, the object is deactivated.
 */
using UnityEngine;

public class MGuildResourceDescriptionUI : MonoBehaviour
{
    private GameObject mBlackFrame;
    private TextMesh mTitleText;
    private TextMesh mContentText;
    private UISprite mResPic;    

    public void Init()
    {
        mBlackFrame = this.FindChild("BlackFrame").gameObject;
        UIEventListener lEventListener = this.AddComponent<UIEventListener>("Button_1");
        lEventListener.onClick = CloseInfoBox;
        mTitleText = this.GetComponent<TextMesh>("Title_Word");
        mContentText = this.GetComponent<TextMesh>("Main_Word");
        mResPic = this.GetComponent<UISprite>("Pic");
        // Does nothing if the object is already inactive; otherwise it shrinks the box and hides
        // it when the tween ends.
        CloseInfoBox(null);        
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    public MGuildResourceDescriptionUI SetKind( eResourceKind iKind, UIAtlas iAtlas, string iName )
    {        
        // Title and body ids sit side by side. For a kind value k the title is base+k and the body
        // is base+k+1, so k=2 reads base+2 and base+3.
        mTitleText.text = TUITextManager.Self.GetUIText( (int)eUIText.GuildLabMaterialDescription_Name + (int)iKind ).ToHtmlColor( "#000000" );
        mContentText.text = TUITextManager.Self.GetUIText((int)eUIText.GuildLabMaterialDescription_Name + (int)iKind + 1);
        mResPic.atlas = iAtlas;
        mResPic.spriteName = iName;

        return this;
    }

    /// <summary>
    /// 박스를 띄워줌
    /// </summary>
    public void ShowBox()
    {        
        gameObject.SetActive(true);
        TweenScale.Begin( gameObject, 0.2f, Vector3.one );

        //텐션이 끝날때 호출할 함수
        var lKeyReTween = GetComponent<TweenScale>();
        // The callback is a method name held as a string, so renaming ShowBlackFrame would stop it
        // firing without any compile error.
        lKeyReTween.callWhenFinished = "ShowBlackFrame";
        lKeyReTween.eventReceiver = gameObject;
    }

    /// <summary>
    /// ShowBox에서 호출 할 함수
    /// </summary>
    private void ShowBlackFrame()
    {
        mBlackFrame.SetActive(true);
    }

    /// <summary>
    /// 버튼 이벤트로 박스 닫아 줌
    /// </summary>
    /// <param name="iObj"></param>
    public void CloseInfoBox(GameObject iObj)
    {        
        // An inactive box is left alone, so no shrink tween starts on a box that is already
        // hidden.
        if (!gameObject.activeSelf)
            return;

        // The backdrop is hidden first so that it does not stay visible while the box scales down
        // to 0.01.
        mBlackFrame.SetActive(false);
        TweenScale.Begin(gameObject, 0.2f, new Vector3( 0.01f, 0.01f, 1f ) );

        //텐션이 끝날때 호출할 함수
        var lKeyReTween = GetComponent<TweenScale>();
        lKeyReTween.callWhenFinished = "CloseEvent";
        lKeyReTween.eventReceiver = gameObject;        
    }

    /// <summary>
    /// 다이얼로그가 보이지 않도록 함
    /// </summary>
    public void CloseEvent() 
    {                
        gameObject.SetActive(false);      
    }   
}
