/*
 * Keeps a single TPassStageManager in Self that loads the GameClear bundle, attaches MPassStageUI
 * to its root object and initializes it. A repeated Init does nothing, and Free destroys the panel
 * object before clearing Self.
 */
using UnityEngine;
using System.Collections;
using System;

public class TPassStageManager {
  public static TPassStageManager Self;
  public MPassStageUI mUI;
  
  public TPassStageManager() { }
  
  public static IEnumerator Init() {
    if(Self!=null) {
      yield break;
    }
    Self=new TPassStageManager();
    
    yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GameClear,Self.FinishData));
  }
  
  public static IEnumerator Free() {
    if(Self==null)
      yield break;
    Self.mUI.RemoveParent();
    GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
    GAssetDLoad.FreeBundle(CBundle.GameClear);   
    Self.mUI.Free();
    Self=null;
  }
  
  IEnumerator FinishData(UnityEngine.Object[] iBundle) {
    yield return true;
    GameObject aMainObj=iBundle.Build("GameClear","GameClear");
    mUI=aMainObj.AddComponent<MPassStageUI>();
    mUI.transform.Translate(1000f,0f,0f);
    yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
    mUI.gameObject.SetActive(false);
    mUI.transform.Translate(-1000f,0f,0f);
    MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
    mUI.LocalScale(Vector3.one);
    
    mUI.mOrinPos=mUI.transform.localPosition;
    // The hidden position changes only x, to 724.29, and keeps the panel's own y and z.
    mUI.HidePos=new Vector3(724.29f,mUI.mOrinPos.y,mUI.mOrinPos.z);

    
    mUI.Init();
  }
}
