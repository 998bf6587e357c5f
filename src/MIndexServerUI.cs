/*
 * Small status panel. Init finds the "Word" label, builds a yellow TextMesh from a prefab, parents
 * it under this object and registers it for dynamic fonts. TLoginManager later fills both texts,
 * and Free destroys the whole object.
 */
using UnityEngine;


public class MIndexServerUI : MBaseUI 
{
	public UILabel mContent;
	public TextMesh mSeverName;

	/// <summary>
	/// 建構
	/// </summary>
	public MIndexServerUI()
	{

	}

	public void Init()
	{
		mContent = Extension.GetComponent<UILabel>(this, "Word");
		mContent.text = "Game update";

		mSeverName = GBuild.BuildPrefab("TextMesh/Text","Percent").GetComponent<TextMesh>();

		TDynamicTextManager.Self.AddFont(mSeverName);

		Extension.AddChild(this,mSeverName.gameObject);
		Extension.LocalPostion(mSeverName.gameObject,new Vector3(-8.067507f,-43.67511f,0.0f));
		Extension.LocalScale(mSeverName.gameObject,Vector3.one);
		mSeverName.characterSize = 12.0f;
		mSeverName.anchor = TextAnchor.MiddleCenter;
		mSeverName.fontSize = 20;
		// Starts empty and is filled by TLoginManager.OnLoadFinish with text 2 plus the recent
		// server name.
		mSeverName.text = string.Empty;
		mSeverName.color = new Color(1.0f,1.0f,0.0f,1.0f);
	}

	/// <summary>
	/// 釋放
	/// </summary>
	public void Free()
	{
		Destroy(gameObject);
	}
}
