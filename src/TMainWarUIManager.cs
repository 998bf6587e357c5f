/*
 * Keeps a single TMainWarUIManager in Self, which owns the MMainWarUI panel built from the MainWar
 * bundle. The first Init loads the bundle through MainWarFinishData, and later calls only re-run
 * the panel's Init. Free releases the panel, its atlases and the bundle, then clears Self so the
 * next Init loads again.
 */
using UnityEngine;
using System;
using System.Collections;
using P31RestKit;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class TMainWarUIManager {
  public static TMainWarUIManager Self;
  public MMainWarUI mUI;
  
  public TMainWarUIManager() {
    Self=this;
  }
  
  public static IEnumerator Init() {
    if(Self!=null) {
      Self.mUI.Init();
      yield break;
    }
    Self=new TMainWarUIManager();
    yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MainWar,Self.MainWarFinishData));
  }
  
  public static IEnumerator Free() {
    if(Self==null)
      yield break;
    Self.mUI.RemoveParent();
    GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
    GAssetDLoad.FreeBundle(CBundle.MainWar);
    Self.mUI.FreeUI();
    Self=null;
  }
  
  IEnumerator MainWarFinishData(UnityEngine.Object[] iBundle) {
    yield return true;
    GameObject aMainObj=iBundle.Build("MainWar","MainWar");
    mUI=aMainObj.AddComponent<MMainWarUI>();
    // The panel moves 1000 units on x while atlases are plugged back, then moves back and is
    // deactivated; its saved position becomes mOrinPos, and its hidden position is x 724.29.
    mUI.gameObject.transform.Translate(1000f,0f,0f);
    yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
    mUI.gameObject.SetActive(false);
    mUI.gameObject.transform.Translate(-1000f,0f,0f);
    MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
    mUI.LocalScale(Vector3.one);
    mUI.mOrinPos=mUI.transform.localPosition;
    mUI.HidePos=new Vector3(724.29f,0,0);
    mUI.Init();
  }
  
  public void Visible(bool iBool) {
    if(iBool)
      mUI.Show();
    else
      mUI.UnShow();
  }
}
