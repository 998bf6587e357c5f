/*
 * A single puzzle tile that places itself on the board grid, chooses its sprite by element and
 * game mode, and animates its moves and disappearance. The tile's cell lives in mRange. Its
 * element is read from the shared Puzzle.Self.mElement grid at that cell, and its local position
 * is computed from the cell by GetRowColPos. MoveRange or JPMoveRange changes the shared grids and
 * mRange first, and then UpdatePos or one of the move coroutines brings the transform to the new
 * cell. In Stage mode with IsEleChange, Awake builds a 6x4 table of particle objects that
 * JPSetParticleAnim switches on and off.
 */
using UnityEngine;
using System.Collections;

public class PuzzleElement : MonoBehaviour {
	public enum eState {
		Normal,
		Combo,
		Hited,	//적에게 맞음
	};

	/// <summary>
	/// Base scale chosen in Awake. Both disappear coroutines restore it after they change the
	/// scale.
	/// </summary>
	private Vector3		cOrigScale;
	
	public	PuzzleElement.eState _mState;
	/// <summary>
	/// Write-only setter that stores into _mState.
	/// </summary>
	public	eState		mState {
		set {
			_mState = value;
		}
	}
	public int			mIndex;
	public	sRange		mRange;
	/// <summary>
	/// Reads the shared board at the tile's current cell, so the value follows mRange after every
	/// MoveRange.
	/// </summary>
	public	ePuzzleElement mElement {
		get {
			return Puzzle.Self.mElement[mRange.mCol, mRange.mRow];
		}
	}
	public	UISprite	mPic	= null;
	
	public GameObject[,] mJPEleParticle;

	void	Awake () {
		if (PuzzleConst.IsEleChange) {
			if (MMapChanSys.Self.mMode == ePuzzleMode.Stage) {
				if (PuzzleConst.IsCutePic)
					cOrigScale = PuzzleConst.JPPvEOrigSize;
				else
					cOrigScale = PuzzleConst.JPPvEOrigSize;
			}
			else {
				cOrigScale = PuzzleConst.EleOrigSize;
			}
		}
		else {
			cOrigScale	= PuzzleConst.EleOrigSize;
		}

		mPic	= GetComponentInChildren<UISprite>();
		
		//LayerChange 되지 않게
		transform.parent		= Puzzle.Self.mEle_Frame.gameObject.transform;
		// GetRowColPos reads mRange as it stands when Awake runs. UpdatePos recomputes the
		// position later.
		transform.localPosition	= GetRowColPos();
		transform.localScale	= cOrigScale;		
		//ParticleTrigger의 스케일이 0,0,0이므로
		transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
		
		//사이즈 변환 (PVP, PVE 등)
		switch (MMapChanSys.Self.mMode) {
			// These modes swap in the atlas from the loaded prefab. UpdateElement uses NewEleName
			// for the same three modes, so the atlas and the sprite names go together.
			case ePuzzleMode.SiegePvE:
			case ePuzzleMode.PvP:
			case ePuzzleMode.Boss: {
				GameObject go;
				
				if (PuzzleConst.IsCutePic)
					go = Resources.Load("Puzzle/EleType/Stone1") as GameObject;
				else
					go = Resources.Load("Puzzle/EleType/Stone1") as GameObject;
					
				mPic.atlas	= go.GetComponent<UIAtlas>();
				break;
			}
		}
		
		mState	= eState.Normal;
		
		if (PuzzleConst.IsEleChange && MMapChanSys.Self.mMode == ePuzzleMode.Stage) {
			// Rows are elements (0 Green to 5 Heart) and columns are animations (0 Atk to 3 Win).
			// JPSetParticleAnim indexes rows by element value minus one.
			mJPEleParticle = new GameObject[6,4];
		
			string elementName = string.Empty;
			string animName = string.Empty;
			
			GameObject go;
			if (PuzzleConst.IsCutePic)
				go = GBuild.BuildPrefab("Puzzle/EleType/SoldierParticle_2");
			else
				go = GBuild.BuildPrefab("Puzzle/EleType/SoldierParticle");
				
			go.transform.parent		= transform;
			go.transform.localScale	= Vector3.one;
			go.transform.localPosition	= Vector3.zero;
			for (int y = 0; y < 6; ++y) {
				for (int x = 0; x < 4; ++x) {
					switch (y) {
						case 0:
							elementName = "Green";
							break;
						case 1:
							elementName = "Fire";
							break;
						case 2:
							elementName = "Water";
							break;
						case 3:
							elementName = "Dark";
							break;
						case 4:
							elementName = "Light";
							break;
						case 5:
							elementName = "Heart";
							break;
					}
					
					switch (x) {
						case 0:
							animName = "Atk";
							break;
						case 1:
							animName = "Hit";
							break;
						case 2:
							animName = "Run";
							break;
						case 3:
							animName = "Win";
							break;
					}
					
					mJPEleParticle[y, x] = go.FindChild(elementName+ "/" +animName).GetComponent<ParticleSystemRenderer>().gameObject;
					// Each animation object is reparented under its element group and reset to
					// unit scale at the origin, so it plays centred on the tile.
					mJPEleParticle[y, x].transform.parent = go.FindChild(elementName).transform;
					mJPEleParticle[y, x].transform.localScale = Vector3.one;
					mJPEleParticle[y, x].transform.localPosition = Vector3.zero;
					mJPEleParticle[y, x].SetActive(false);
				}
			}
		}
	}

	public	void	UpdateCursor () {
    }

	/// <summary>
	/// Walks the line from the current position to the cell's position, one sample per frame. It
	/// sets mIsEleDown on every step, and nothing is yielded when the tile is already in place.
	/// </summary>
	public	IEnumerator	MoveCorrectPos(float aTime) {
		Vector3	aDestPos	= GetRowColPos();
		if (aDestPos == transform.localPosition)
			yield break;

		foreach (Vector3 aPos in FunMono.Line(transform.localPosition, aDestPos, aTime)) {
			transform.localPosition	= aPos;
			Puzzle.Self.mIsEleDown	= true;
			yield return true;
		}
	}	

	/// <summary>
	/// Same as MoveCorrectPos, but along a semicircle and without setting mIsEleDown.
	/// </summary>
	public	IEnumerator	MoveSemiCircle(float aTime) {
		Vector3	aDestPos	= GetRowColPos();
		if (aDestPos == transform.localPosition)
			yield break;

		foreach (Vector3 aPos in FunMono.SemiCircle(transform.localPosition, aDestPos, aTime)) {
			transform.localPosition	= aPos;
			yield return true;
		}
	}
	
	public	IEnumerator GoScaleDisapper() {
		// Dividing by sin 45° (about 0.707) means a factor of 0.707 gives back exactly cOrigScale
		// (0.707 × 1.414 = 1.0).
		Vector3	aOrigScale	= cOrigScale * (1.0f / Mathf.Sin((float)45.0f * Mathf.Deg2Rad));
	
		foreach (float aScale in FunMono.Sin(45, 180, Puzzle.Self.mElementDisappearTime)) {
			transform.localScale	= aOrigScale * aScale;
			
			yield return true;
		}
		
		// Snaps back to the grid, restores the base scale and hides the sprite, so the tile is
		// ready to be reused by UpdateElement.
		UpdatePos();
		transform.localScale	= cOrigScale;
		mState	= eState.Normal;
		mPic.enabled	= false;
		
		yield return false;
	}

	public	IEnumerator	GoDisappear() {
		mState	= eState.Combo;
		// Maps alpha from 0–255 to 0–1. Afterwards the colour is reset to opaque white so the
		// hidden sprite is not transparent when it is shown again.
		foreach (int aAlpha in	FunMono.Line(255, 0, Puzzle.Self.mElementDisappearTime)) {
			mPic.alpha	= (float)aAlpha / (float)255.0f;
			yield return true;
		}

		UpdatePos();
		mPic.color	= new Color(1, 1, 1, 1);
		mState	= eState.Normal;
		mPic.enabled	= false;
				
		yield return false;
	}
		
	/// <summary>
	/// Succeeds only if the target cell holds 255 in mIndexMap. It copies the index and element to
	/// the target, marks the origin 255/None and updates mRange. On false nothing changes. The
	/// transform is not moved.
	/// </summary>
	public	bool	MoveRange(int aCol, int aRow) {
		//이동하려는 위치가 이미 값이 지정되어 있다면
		if (Puzzle.Self.mIndexMap[aCol, aRow] != 255) {
			return false;
		}
	
		Puzzle.Self.mIndexMap[aCol, aRow]	= Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow];
		Puzzle.Self.mElement[aCol, aRow]	= Puzzle.Self.mElement[mRange.mCol, mRange.mRow];			
		byte aElementValue	= (byte)Puzzle.Self.mElement[mRange.mCol, mRange.mRow];
	
		Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]		= 255;		
		Puzzle.Self.mElement[mRange.mCol, mRange.mRow]		= ePuzzleElement.None;
		
		mRange.mCol	= aCol;
		mRange.mRow	= aRow;
		
		return true;
	}	

    public bool JPMoveRange(int aCol, int aRow)
    {
        //이동하려는 위치가 이미 값이 지정되어 있다면
        if (Puzzle.Self.mIndexMap[aCol, aRow] != 255)
        {
            return false;
        }

        Puzzle.Self.mIndexMap[aCol, aRow] = Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow];
        Puzzle.Self.mElement[aCol, aRow] = Puzzle.Self.mElement[mRange.mCol, mRange.mRow];
        byte aElementValue = (byte)Puzzle.Self.mElement[mRange.mCol, mRange.mRow];

        Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow] = 255;
        Puzzle.Self.mElement[mRange.mCol, mRange.mRow] = ePuzzleElement.None;

        mRange.mCol = aCol;
        mRange.mRow = aRow;

        return true;
    }
	
	public	void	UpdatePos() {
		transform.localPosition	= GetRowColPos();
	}
	
	public	void	UpdateElement() {
		// A None cell keeps the tile but hides its sprite.
		mPic.enabled	= (mElement == ePuzzleElement.None) ? false : true;

		// Every name table is indexed by the element's byte value, so each one needs an entry for
		// every value, including None.
		if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE ||
			MMapChanSys.Self.mMode == ePuzzleMode.PvP ||
			MMapChanSys.Self.mMode == ePuzzleMode.Boss
			)
			mPic.spriteName	= PuzzleConst.NewEleName[(byte)mElement];
		else {
        	if(PuzzleConst.IsEleChange) {
				if (PuzzleConst.IsCutePic) {
					mPic.spriteName	= PuzzleConst.CuteEleName[(byte)mElement];
				}
				else {
					mPic.spriteName	= PuzzleConst.JPEleName[(byte)mElement];
				}
        	}
        	else		
        		mPic.spriteName	= PuzzleConst.EleName[(byte)mElement];
        }
	}
	
	// change puzzle position in PuzzleUIScene.
	private	Vector3	GetRowColPos() {
		// The column scales RowLen along x and the row scales ColLen along y, offset so row 5 sits
		// at the origin's y. For example, row 3 gives -ColLen*(-2) = +2 ColLen. The
		// Stage/IsEleChange branch subtracts the vector, which flips both axes.
		Vector3	aPos;
		if (MMapChanSys.Self.mMode == ePuzzleMode.Stage) {
			if (PuzzleConst.IsEleChange) {
				aPos = (PuzzleConst.OrigPos_2) - new Vector3((PuzzleConst.RowLen * mRange.mCol), (-PuzzleConst.ColLen * (mRange.mRow - 5)), 0.5f);
			}
			else {
				aPos = (PuzzleConst.OrigPos + new Vector3 ((PuzzleConst.RowLen * mRange.mCol), (-PuzzleConst.ColLen * (mRange.mRow - 5)), -0.5f));
			}
		}
		else
			aPos = (PuzzleConst.OrigPos + new Vector3 ((PuzzleConst.RowLen * mRange.mCol), (-PuzzleConst.ColLen * (mRange.mRow - 5)), -0.5f));
		
		return aPos;
	}
	
	/// <summary>
	/// Does nothing outside Stage mode with IsEleChange, where mJPEleParticle exists. It records
	/// the animation on Puzzle.Self first.
	/// </summary>
	public void	JPSetParticleAnim(eJPParticleAnim iAnim) {
		if (MMapChanSys.Self.mMode != ePuzzleMode.Stage)
			return;
        if(!PuzzleConst.IsEleChange)
            return;
            
        Puzzle.Self.mJPNowParticleAnim = iAnim;
		if (iAnim != eJPParticleAnim.None) {
			byte eleValue = (byte)mElement;
			
			//육각형 전체 파티클을끄기
			for(int i = 0; i < 6; ++i) {
				for(int j = 0; j < 4; ++j) {
					if(mJPEleParticle[i, j].activeSelf)
						mJPEleParticle[i, j].gameObject.SetActive(false);
				}
			}
			// While a particle animation plays, the sprite is replaced by "Black".
			mPic.spriteName = "Black";
			//파티클 애니매이션 켜기
			if ((int)mElement != 0) {
				// For example, element value 2 with animation value 1 turns on [1,1], which is
				// Fire/Hit.
				mJPEleParticle[(int)mElement - 1, (int)(byte)iAnim].gameObject.SetActive(true);
			}
		}
		else {
			byte eleValue = (byte)mElement;
			mPic.spriteName	= PuzzleConst.JPEleName[eleValue];
			
			// Value 0 has no particle row, so every particle is switched off instead of one row.
			if (eleValue == 0) {
				for (int i = 0; i < 6; ++i) {
					for (int j = 0; j < 4; ++j) {
						if (mJPEleParticle[i, j].activeSelf)
							mJPEleParticle[i, j].gameObject.SetActive(false);
					}
				}
				return;
			}
			
			for (int i = 0; i < 4; ++i) {
				if (mJPEleParticle[eleValue - 1, i].activeSelf)
					mJPEleParticle[eleValue - 1, i].gameObject.SetActive(false);
			}
		}
	}
}
