/*
 * Loads and drives one NPC model through the required Avatar component. SetNPCID reads the monster
 * row, derives the body prefix and clip prefix, and loads the body through Avatar, retrying with a
 * fixed fallback row when that fails. It then scales the role, attaches a wing, face texture,
 * shadow and optional particles, and sets clip layers; SetWeapon mounts weapons on hand bones and
 * sets the weapon type used in clip names. Weapon, wing, face and clip asset bundles go through
 * coroutines into three static caches shared by every instance; weapon and wing entries are
 * reference counted and released through UnloadWeapon. SetNPCID must finish before SetWeapon,
 * PlayAnim or the particle builders, which read oRole, mBodyType, mBodyAnimStr and mWeaponType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Awake reads this component with GetComponent and uses it without a null check, so the attribute
/// makes Unity add an Avatar wherever this script is added.
/// </summary>
[RequireComponent(typeof(Avatar))]
/// <summary>
/// SangoAvatarCS
/// NPC role class
/// </summary>
public class SangoAvatar : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from the same GameObject; it owns the loaded role (oRole, mRole), its
    /// original scale and the low-level clip playback used throughout.
    /// </summary>
    public Avatar mAvatar = null;
    /// <summary>
    /// Copied from mAvatar.oRole once SetNPCID has loaded a body. Null means no model yet:
    /// SetWeapon then falls back to SetOnlyWeapon, PlayAnim exits, and OnEnable skips the idle
    /// replay.
    /// </summary>
    public GameObject oRole;
    /// <summary>
    /// ID passed to the last SetNPCID; it is set before the body loads. Zero means nothing is
    /// loaded, and Clear returns at once in that case, so calling Clear twice is harmless.
    /// </summary>
    public int mNPCID = 0;
    /// <summary>
    /// List index returned by SerchListIndex for mNPCID; -1 means the ID was not found and SetNPCID
    /// stopped.
    /// </summary>
    public int mDataIdx = 0;
    /// <summary>
    /// FCT value of the monster row, or of the fallback row after a failed load; passed with
    /// mBodyType to FindStr to choose face texture names.
    /// </summary>
    public int mFaceType = 0;
    /// <summary>
    /// First two characters of the monster's BDT value. The switches below only recognize "LB",
    /// "MB", "LG", "MG" and "SC"; any other prefix skips clip loading, face changes and scaling
    /// from the level table.
    /// </summary>
    public string mBodyType = string.Empty;
    /// <summary>
    /// Prefix placed before '@' in every clip name. It equals mBodyType except for "SC" bodies,
    /// which get lower-case "sc" plus FCT padded to three digits (FCT 7 gives "sc007", FCT 42 gives
    /// "sc042"), and "LG" bodies in some configurations, which use "LB".
    /// </summary>
    public string mBodyAnimStr = string.Empty;
    /// <summary>
    /// Text before the first underscore of the weapon mesh name, "un" when no weapon is mounted, or
    /// "mace" when both hands carry meshes. GetAnimStr inserts it after '@' for weapon-specific
    /// clips.
    /// </summary>
    public string mWeaponType = string.Empty;
    /// <summary>
    /// Clip name most recently resolved by a play method; AnimEvent uses it as the key for the
    /// sound to play.
    /// </summary>
    public string mNowAnimStr = string.Empty;
    /// <summary>
    /// True only while CoPlayAnimSpeed is waiting for its clip to finish.
    /// </summary>
    public bool mDoAct = false;
    /// <summary>
    /// Set by ChkAnim: true when the clip was already on the model or was just added to it.
    /// </summary>
    bool mLoadAnimSuccess = false;
    /// <summary>
    /// ChkAnim stores the name it was asked for here; the play methods copy it back into their own
    /// clip name after ChkAnim returns.
    /// </summary>
    string mBackupAnimStr = string.Empty;

    //sango 
    public GameObject mWeapon;
    /// <summary>
    /// Left-hand weapon instance; the right-hand one is mWeapon. Both are children of hand bones,
    /// or of this transform when placed by SetOnlyWeapon.
    /// </summary>
    public GameObject mWeaponL;
    /// <summary>
    /// Cache keys of the loaded meshes; an empty string means nothing to release. Each non-empty
    /// key holds one reference in mWeaponAy that UnloadWeapon gives back.
    /// </summary>
    public string mWeaponPrefabName = string.Empty;
    public string mWeaponLPrefabName = string.Empty;
    public GameObject mWing;
    /// <summary>
    /// For wings the cache key is the wing ID written as decimal text, for example ID 12 gives
    /// "12".
    /// </summary>
    public string mWingPrefabName = string.Empty;
    /// <summary>
    /// Created once in Awake and parented under this object; it stays hidden until SetNPCID
    /// finishes and is hidden again by Clear.
    /// </summary>
    public GameObject mShadow;
    /// <summary>
    /// Last material found whose name contains "face" on the role's skinned meshes; PlayFace swaps
    /// its mainTexture to show expressions. Null means no face changes.
    /// </summary>
    public Material mFace;
    /// <summary>
    /// Face-time ID that PlayFace is showing. Its two-frame loop runs only while this stays equal,
    /// so writing a new value, or 0 as PlayAnim does after a one-shot, ends an older loop at its
    /// next wait.
    /// </summary>
    public int mNowFaceTimeID = 0;
    /// <summary>
    /// Cleared the first time SetWeapon hides weapon children with iLight false; later calls skip
    /// that hiding step.
    /// </summary>
    public bool mFirstWeaponLight = true;
    /// <summary>
    /// Animation to return to after a layer-2 one-shot. ChkIdle sets it for emotes and sitting;
    /// PlayAnim sets it for every looping clip.
    /// </summary>
    public eSangoAnim mIdleAnim;
    GameObject mBossParticle;
    GameObject mPlayerParticle;

    /// <summary>
    /// Clip cache shared by all instances, keyed by full clip name such as "MB@idle01"; LoadAnim
    /// puts a null value in while a load is under way.
    /// </summary>
    static Dictionary<string, AnimationClip> mAnims = new Dictionary<string, AnimationClip>();
    /// <summary>
    /// Face texture cache shared by all instances. A null value marks a load in progress, and other
    /// LoadFace calls for that key wait until it is filled or removed.
    /// </summary>
    static Dictionary<string, Texture> mFaces = new Dictionary<string, Texture>();
    /// <summary>
    /// Weapon and wing prefab cache shared by all instances, keyed by mesh name or wing ID text.
    /// Each entry holds the prefab (mGo) and mReferCnt, the number of successful loads not yet
    /// given back through UnloadWeapon.
    /// </summary>
    static Dictionary<string, sBundleContent> mWeaponAy = new Dictionary<string, sBundleContent>();

    /// <summary>
    /// Runs before any SetNPCID call. It resets the prefab names so a Clear before any weapon load
    /// releases nothing, and builds the shadow once for the life of this object.
    /// </summary>
    void Awake()
    {
        mAvatar = this.gameObject.GetComponent<Avatar>();
        mWeaponPrefabName = string.Empty;
        mWeaponLPrefabName = string.Empty;
        mWingPrefabName = string.Empty;

        // Resources.Load with the Puzzle/shadow path; the prefab must exist there, since the
        // result is instantiated and used without a check.
        GameObject aShadowPerf = Resources.Load("Puzzle/shadow") as GameObject;
        mShadow = Instantiate(aShadowPerf) as GameObject;
        mShadow.transform.parent = this.transform;
        mShadow.transform.localEulerAngles = new Vector3(270, 270, 0);
        mShadow.transform.localPosition = Vector3.zero;
        // The shadow sits at the local origin with a fixed rotation and a flat scale of one on z,
        // so it follows this object's transform.
        mShadow.transform.localScale = new Vector3(200, 200, 1);

        // Hidden until SetNPCID has a body to stand under it.
        mShadow.SetActiveRecursively(false);


        mLoadAnimSuccess = false;
    }

    /// <summary>
    /// Stops the play, face, weapon and load coroutines started on this behaviour; OnEnable
    /// restarts only the idle animation, not an interrupted load.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// Releases this instance's weapon and wing references in the shared cache and destroys its
    /// wing and particle objects.
    /// </summary>
    void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// Warms Avatar's body cache for a monster without creating a model. ID 0, or a row whose ID
    /// comes back as 0 from FindData, ends the coroutine without loading.
    /// </summary>
    public static IEnumerator PreLoadNpcID(int aID)
    {
        if (aID == 0)
        {
            yield break;
        }
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aID);
        if (aMonsterData.ID == 0)
        {
            yield break;
        }
        yield return MGameSys.DoStartCoroutine(Avatar.LoadNpc(aMonsterData.BDT));
    }
    /// <summary>
    /// Convenience overload: no player particle and the full mesh.
    /// </summary>
    public IEnumerator SetNPCID(int aID)
    {
        yield return MGameSys.DoStartCoroutine(SetNPCID(aID, false));
	}
    public IEnumerator SetNPCID(int aID, bool aShowParticle)
    {
        yield return MGameSys.DoStartCoroutine(SetNPCID(aID, aShowParticle, false));
    }
    /// <summary>
    /// Full model setup, run to completion before any weapon or animation call. Steps: look up the
    /// row, derive prefixes, load the face, load the body, retry with a fallback row on failure,
    /// scale, wing, materials, particle, clip layers, then show the shadow.
    /// </summary>
    public IEnumerator SetNPCID(int aID, bool aShowParticle, bool aLoadLowMesh)
    {
        // Activated first because Unity cannot start coroutines on an inactive GameObject, and the
        // StartCoroutine calls below need this object active.
        this.gameObject.SetActive(true);
        // Stops any earlier SetNPCID or animation still running, then Clear drops the previous
        // model and its cache references before new ones are taken.
        StopAllCoroutines();
        Clear();
        // -1 means the ID is not in the monster list; the coroutine stops with the object active
        // but with no model.
        mDataIdx = TFileMonster.Self.mMonster.SerchListIndex(aID);
        if( mDataIdx == -1 )
        {
            Debug.Log("Can't Find ID(" + aID + ") in Monster Data");
            yield break;
        }
		
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.Items(mDataIdx);
        mFaceType = aMonsterData.FCT;
        mWeaponType = "un";
        mNPCID = aID;
        
        //full 整合
        mBodyType = aMonsterData.BDT.ToString().Substring(0, 2);
        mBodyAnimStr = mBodyType;
        // "SC" bodies build their clip prefix from FCT: 0 uses the whole BDT text in lower case, 1
        // to 9 pads with two zeros, 10 to 99 with one, and 100 or more is used as is.
        if (mBodyAnimStr == "SC")
        {
            if (aMonsterData.FCT == 0)
            {
                mBodyAnimStr = aMonsterData.BDT.ToString().ToLower();
            }
            else if (aMonsterData.FCT < 10)
            {
                mBodyAnimStr = "sc" + "00" + aMonsterData.FCT.ToString();
            }
            else if (aMonsterData.FCT < 100)
            {
                mBodyAnimStr = "sc" + "0" + aMonsterData.FCT.ToString();
            }
            else
            {
                mBodyAnimStr = "sc" + aMonsterData.FCT.ToString();
            }
        }
        // With both flags false, an "LG" prefix is swapped by GetBackupAnimStr(…, false) to "LB",
        // so those bodies use "LB" clips. mBodyType stays "LG" for faces, scale and weapon
        // positions.
        if ( DefineCenter.sFTP25 == false && CSystem.cIsModelFullAnim == false )
        {
            if( mBodyAnimStr == "LG" )
            {
                mBodyAnimStr = GetBackupAnimStr(mBodyAnimStr, false);
            }
        }
        // Face ID 1 for this body type and face type; an empty result means no face texture is
        // loaded, and the face material keeps its own texture.
        string aFace1 = TFacceEmotionStrData.Self.FindStr(1, mBodyType, mFaceType);
        if (aFace1 != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadFace(aFace1));
        }

        // The low or full mesh is chosen once here and again for the fallback body below, so both
        // loads use the same kind.
        if (aLoadLowMesh == true)
        {
            yield return StartCoroutine(mAvatar.SetLowRole(aMonsterData.BDT));
        }
        else
        {
            yield return StartCoroutine(mAvatar.SetRole(aMonsterData.BDT));
        }

        // When Avatar reports a failed load, a fixed fallback monster row is chosen by the clip
        // prefix: "LB" gets 1000, "MB" 1003, "LG" or "MG" 1001, and everything else, including
        // "sc" prefixes, 1002. Because of the swap above, an "LG" body may arrive here as "LB".
        if (mAvatar.mLoadSuccess == false)
        {
            int aTmpDataIdx = 0;
            if (mBodyAnimStr == "LB")
            {
                aTmpDataIdx = TFileMonster.Self.mMonster.SerchListIndex(1000);
            }
            else if (mBodyAnimStr == "MB")
            {
                aTmpDataIdx = TFileMonster.Self.mMonster.SerchListIndex(1003);
            }
            else if (mBodyAnimStr == "LG" || mBodyAnimStr == "MG")
            {
                aTmpDataIdx = TFileMonster.Self.mMonster.SerchListIndex(1001);
            }
            else if (mBodyAnimStr.Substring(0, 2) == "sc")
            {
                aTmpDataIdx = TFileMonster.Self.mMonster.SerchListIndex(1002);
            }
            else
            {
                aTmpDataIdx = TFileMonster.Self.mMonster.SerchListIndex(1002);
            }
            TFileMonsterDataC aTmpNpcData = TFileMonster.Self.mMonster.Items(aTmpDataIdx);
            
            //full 整合
            if (mBodyAnimStr.Substring(0, 2) != "sc")
            {
                mFaceType = aTmpNpcData.FCT;
                aFace1 = TFacceEmotionStrData.Self.FindStr(1, mBodyType, mFaceType);
                if (aFace1 != string.Empty)
                {
                    yield return MGameSys.DoStartCoroutine(LoadFace(aFace1));
                }
            }
            else
            {
                if( aTmpNpcData.FCT == 0 )
                {
                    mBodyAnimStr = aTmpNpcData.BDT.ToString().ToLower();
                }
                else if (aTmpNpcData.FCT < 10)
                {
                    mBodyAnimStr = "sc" + "00" + aTmpNpcData.FCT.ToString();
                }
                else if ( aTmpNpcData.FCT < 100)
                {
                    mBodyAnimStr = "sc" + "0" + aTmpNpcData.FCT.ToString();
                }
                else
                {
                    mBodyAnimStr = "sc" + aTmpNpcData.FCT.ToString();
                }
            }

            if (aLoadLowMesh == true)
            {
                yield return StartCoroutine(mAvatar.SetLowRole(aTmpNpcData.BDT));
            }
            else
            {
                yield return StartCoroutine(mAvatar.SetRole(aTmpNpcData.BDT));
            }
        }
        // Set only after every load attempt, so oRole stays null while the body is loading and
        // other callers wait for it.
        oRole = mAvatar.oRole;

        // 180 is the scale kept for body types not listed below. Listed types read the level table
        // at STAR - 1, so their rows need STAR of at least 1. Example: scale 180 with mOrigScale
        // (1, 1, 1) gives localScale (180, 180, 180).
        float aSacle = 180f;
        switch (mBodyType)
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
        }
        Vector3 aOrigScale = mAvatar.mOrigScale;
        mAvatar.oRole.transform.localScale = new Vector3(aSacle * aOrigScale.x, aSacle * aOrigScale.y, aSacle * aOrigScale.z);
        // SetWing mounts on a spine bone of oRole, so it must run after oRole is set.
        yield return StartCoroutine(SetWing(aMonsterData.WING));

        // Every material of every skinned mesh is visited; a material whose name contains "face"
        // becomes mFace and gets the face texture loaded above when it is cached.
        SkinnedMeshRenderer[] aRenders = mAvatar.mRole.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer aRender in aRenders)
        {
            foreach (Material aM in aRender.materials)
            {
                Shader aS = aM.shader;
                aM.shader = aS;

                if (aM.name.Contains("face"))
                {
                    mFace = aM;
                    if (mBodyAnimStr != "SC")
                    {
                        if (aFace1 != string.Empty && mFaces.ContainsKey(aFace1))
                        {
                            mFace.mainTexture = mFaces[aFace1];
                        }
                    }
                }
            }
        }
        // Shader choice depends on the current quality level and overrides the shaders on the same
        // materials.
        SetQuality();
        // Player particles use the row's EME and STAR values; BuildPlayerParticle does nothing
        // when EME is outside 1 to 6.
        if( aShowParticle )
        {
            BuildPlayerParticle(aMonsterData);
        }
            
        // Clip settings for clips already on the model: idle-like and movement clips loop on layer
        // 1, "die" clips hold their last frame on layer 1, and all others play once on layer 2.
        // PlayAnim treats layer 2 as a one-shot and returns to mIdleAnim afterward.
        foreach (AnimationState aAnim in mAvatar.oRole.animation)
        {
            if( aAnim.name.Contains("idle") || aAnim.name.Contains("ready") || aAnim.name.Contains("weak") || aAnim.name.Contains("walk") || aAnim.name.Contains("run") || aAnim.name.Contains("bust_2") )
            {
                mAvatar.oRole.animation[aAnim.name].layer = 1;
                mAvatar.oRole.animation[aAnim.name].wrapMode = WrapMode.Loop;
            }
		    else if( aAnim.name.Contains("die") )
		    {
                mAvatar.oRole.animation[aAnim.name].layer = 1;
                mAvatar.oRole.animation[aAnim.name].wrapMode = WrapMode.ClampForever;
		    }
            else
		    {
                mAvatar.oRole.animation[aAnim.name].layer = 2;
			    mAvatar.oRole.animation[aAnim.name].wrapMode = WrapMode.Once;
		    }
        }
        // Shown last, so the shadow appears only once the model is complete.
        mShadow.SetActive(true);
    }
    /// <summary>
    /// Undoes SetNPCID and SetWeapon for this instance: stops coroutines, resets IDs, hides the
    /// shadow, clears the Avatar model, gives back weapon and wing references, and destroys the
    /// wing and particle objects.
    /// </summary>
    public void Clear()
    {
        if (mNPCID == 0)
        {
            return;
        }
        StopAllCoroutines();

        oRole = null;
        mNPCID = 0;
        mDataIdx = 0;
        mFaceType = 0;
        mShadow.SetActiveRecursively(false);

        mAvatar.Clear();

        // Each call drops one reference; UnloadWeapon ignores empty names, and a count reaching
        // zero destroys the cached prefab.
        UnloadWeapon(mWeaponPrefabName);
        UnloadWeapon(mWeaponLPrefabName);
        UnloadWeapon(mWingPrefabName);

        mWeaponPrefabName = string.Empty;
        mWeaponLPrefabName = string.Empty;
        mWingPrefabName = string.Empty;
        if (mWing != null)
        {
            DestroyObject(mWing);
        }
        if (mBossParticle != null)
        {
            DestroyObject(mBossParticle);
        }
        if (mPlayerParticle != null)
        {
            DestroyObject(mPlayerParticle);
        }
    }
    /// <summary>
    /// Loads both hand meshes of an equipment ID into the shared cache ahead of time. Each
    /// successful load adds a reference that stays until a matching UnloadWeapon. ID 0 loads
    /// nothing.
    /// </summary>
    public static IEnumerator PreLoadWeapon(ushort iWeapID)
    {
        if( iWeapID == 0 )
        {
            yield break;
        }
        TFileEquipDataC aWData = TEquip.Self.mData.FindData(iWeapID);
        if (aWData.MeshName != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.MeshName));
        }
        if (aWData.LMeshName != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.LMeshName));
        }
    }
    /// <summary>
    /// Mounts the weapon of an equipment ID on the model's hand bones and replays idle for the new
    /// weapon type. Exits early for ID 0 and "SC" bodies; with no model it places the weapon under
    /// this transform through SetOnlyWeapon; without full-animation models it only sets the type to
    /// "un".
    /// </summary>
    public IEnumerator SetWeapon(ushort iWeapID, bool iLight = true)
    {
        if (iWeapID == 0)
        {
            yield break;
        }

        //full 整合
        if (mBodyType == "SC")
        {
            yield break;
        }
        if (oRole == null)
        {
            yield return MGameSys.DoStartCoroutine(SetOnlyWeapon(iWeapID));
            Debug.Log(this.gameObject.name + "'s oRole is null");
            yield break;
        }
        if (CSystem.cIsModelFullAnim == false)
        {
            mWeaponType = "un";
            yield break;
        }
        // The old instance is destroyed and its reference given back before the new load, so
        // repeated calls do not pile up references.
        if (mWeapon != null)
        {
            UnloadWeapon(mWeaponPrefabName);
            DestroyObject(mWeapon);
            mWeapon = null;
        }
        if (mWeaponL != null)
        {
            UnloadWeapon(mWeaponLPrefabName);
            DestroyObject(mWeaponL);
            mWeaponL = null;
        }
        TFileEquipDataC aWData = TEquip.Self.mData.FindData(iWeapID);
        mWeaponType = string.Empty;
        mWeaponPrefabName = string.Empty;
        mWeaponLPrefabName = string.Empty;
        // Weapon type comes from the right mesh name, or from the left one when the right name is
        // empty (Split on "" gives one empty part). Example: a mesh named "sw_003" gives type
        // "sw".
        mWeaponType = aWData.MeshName.ToString().Split('_')[0];
        if( mWeaponType == string.Empty )
        {
            mWeaponType = aWData.LMeshName.ToString().Split('_')[0];
        }

        if (aWData.MeshName != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.MeshName));
            // After the load, a missing key or null prefab means the mesh could not be loaded; the
            // type falls back to "un" so clip names stay generic.
            if (mWeaponAy.ContainsKey(aWData.MeshName) == false || mWeaponAy[aWData.MeshName].mGo == null)
            {
                Debug.Log(iWeapID + " is not have weapon mesh(" + aWData.MeshName + ")");
                mWeaponType = "un";
                if (mWeapon != null)
                {
                    UnloadWeapon(mWeaponPrefabName);
                    DestroyObject(mWeapon);
                    mWeapon = null;
                    mWeaponPrefabName = string.Empty;
                }
                yield break;
            }

            // Right-hand mount point under the Bip01 hierarchy; if the model lacks it, no right
            // weapon is created but the derived weapon type is kept.
            Transform aTrans = oRole.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/wr01");
            GameObject aWeaponHand;
            if (aTrans != null)
            {
                aWeaponHand = aTrans.gameObject;
            }
            else
            {
                aWeaponHand = null;
            }
            if (aWeaponHand != null)
            {
                mWeapon = Instantiate(mWeaponAy[aWData.MeshName].mGo) as GameObject;
                mWeaponPrefabName = aWData.MeshName;
                mWeapon.transform.parent = aWeaponHand.transform;
                if (aWData.MeshName != string.Empty)
                {
                    string[] aStrAry = aWData.MeshName.ToString().Split('_');
                    string aSide = "R";
                    // Position key: body type, side, and the first two underscore parts of the
                    // mesh name, for example "MB_R_sw_003" for body "MB" and mesh "sw_003". The
                    // mesh name needs at least one underscore, or aStrAry[1] throws.
                    string aWeapPosName = mBodyType + "_" + aSide + "_" + aStrAry[0] + "_" + aStrAry[1];
                    TWeapPosData aData;
                    if (TWeapPos.Self.mWeapPos.TryGetValue(aWeapPosName, out aData) == false)
                    {
                        Debug.Log(aWeapPosName + " null");
                    }

                    mWeapon.transform.localPosition = aData.Pos;
                    mWeapon.transform.localEulerAngles = aData.Rot;
                    mWeapon.transform.localScale = aData.Scale;
                }
            }
        }

        // The left bone is checked before loading, so a model without it ends the coroutine here,
        // before the mace type and idle replay below.
        if (aWData.LMeshName != string.Empty)
        {

            if( oRole.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/wl01" ) == null )
            {
                if(DefineCenter.sDebugMode )
                {
                    Debug.Log(mNPCID + ": L FindChild Err WeaponID: " + iWeapID);
                }
                yield break;
            }
            GameObject aWeaponHand = oRole.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/wl01").gameObject;
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.LMeshName));
            // A failed left load removes both hand instances, since one side alone would not match
            // the clips for that type.
            if (mWeaponAy.ContainsKey(aWData.LMeshName) == false || mWeaponAy[aWData.LMeshName].mGo == null)
            {
                Debug.Log(iWeapID + "is not have weapon mesh(" + aWData.LMeshName + ")");
                mWeaponType = "un";
                if (mWeapon != null)
                {
                    UnloadWeapon(mWeaponPrefabName);
                    DestroyObject(mWeapon);
                    mWeapon = null;
                    mWeaponPrefabName = string.Empty;
                }
                if (mWeaponL != null)
                {
                    UnloadWeapon(mWeaponLPrefabName);
                    DestroyObject(mWeaponL);
                    mWeaponL = null;
                    mWeaponLPrefabName = string.Empty;
                }
                yield break;
            }

            if (mWeaponAy[aWData.LMeshName].mGo != null)
            {
                mWeaponL = Instantiate(mWeaponAy[aWData.LMeshName].mGo) as GameObject;
                mWeaponLPrefabName = aWData.LMeshName;
                mWeaponL.transform.parent = aWeaponHand.transform;
                if (aWData.LMeshName != string.Empty)
                {
                    string[] aStrAry = aWData.LMeshName.ToString().Split('_');
                    string aSide = "L";
                    string aWeapPosName = mBodyType + "_" + aSide + "_" + aStrAry[0] + "_" + aStrAry[1];
                    TWeapPosData aData;
                    if (TWeapPos.Self.mWeapPos.TryGetValue(aWeapPosName, out aData) == false)
                    {
                        Debug.Log(aWeapPosName + " null");
                    }

                    mWeaponL.transform.localPosition = aData.Pos;
                    mWeaponL.transform.localEulerAngles = aData.Rot;
                    mWeaponL.transform.localScale = aData.Scale;
                }
            }
        }

        // A weapon in each hand overrides the derived type with "mace".
        if (aWData.MeshName != string.Empty && aWData.LMeshName != string.Empty)
        {
            mWeaponType = "mace";
        }

        // Runs only on the first call with iLight false: every direct child of each hand weapon is
        // hidden, then mFirstWeaponLight turns false so later calls leave children as loaded.
        if (iLight == false && mFirstWeaponLight == true)
        {
            if (mWeapon != null || mWeaponL != null)
            {
                int aNum;
                if (mWeapon != null)
                {
                    aNum = mWeapon.transform.GetChildCount();
                    for (int i = 0; i < aNum; i++)
                    {
                        mWeapon.transform.GetChild(i).gameObject.SetActive(iLight);
                    }
                }
                if (mWeaponL != null)
                {
                    aNum = mWeaponL.transform.GetChildCount();
                    for (int i = 0; i < aNum; i++)
                    {
                        mWeaponL.transform.GetChild(i).gameObject.SetActive(iLight);
                    }
                }
                mFirstWeaponLight = false;
            }
        }

        // Replays idle so the loop on screen matches the new mWeaponType.
        yield return StartCoroutine(PlayAnim(eSangoAnim.Idle));
    }
    /// <summary>
    /// Used when there is no model: mounts the weapon under this transform at fixed offsets instead
    /// of hand bones, resets this object's scale to one, and takes only the scale from the position
    /// table, times 250, using "MG" position keys.
    /// </summary>
    IEnumerator SetOnlyWeapon(ushort iWeapID)
    {
        if (CSystem.cIsModelFullAnim == false)
        {
            yield break;
        }
        //  清除舊裝備
        if (mWeapon != null)
        {
            UnloadWeapon(mWeaponPrefabName);
            DestroyObject(mWeapon);
            mWeapon = null;
        }
        if (mWeaponL != null)
        {
            UnloadWeapon(mWeaponLPrefabName);
            DestroyObject(mWeaponL);
            mWeaponL = null;
        }

        // The fixed offsets below are in this object's local space, so its scale is reset to one
        // first.
        this.transform.localScale = Vector3.one;

        //  首先讀取武器表格
        TFileEquipDataC aWData = TEquip.Self.mData.FindData(iWeapID);
        mWeaponType = string.Empty;
        string aTypeStr = string.Empty;
        mWeaponPrefabName = string.Empty;
        mWeaponLPrefabName = string.Empty;
        mWeaponType = aWData.MeshName.ToString().Split('_')[0];
                if( mWeaponType == string.Empty )
        {
            mWeaponType = aWData.LMeshName.ToString().Split('_')[0];
        }

        if (aWData.MeshName != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.MeshName));
            if (mWeaponAy[aWData.MeshName].mGo == null)
            {
                Debug.Log(iWeapID + " is not have weapon mesh(" + aWData.MeshName + ")");
                yield break;
            }
            mWeapon = Instantiate(mWeaponAy[aWData.MeshName].mGo) as GameObject;
            mWeaponPrefabName = aWData.MeshName;
            mWeapon.transform.parent = this.transform;
            if (aWData.MeshName != string.Empty)
            {
                string[] aStrAry = aWData.MeshName.ToString().Split('_');
                string aSide = "R";
                string aWeapPosName = "MG" + "_" + aSide + "_" + aStrAry[0] + "_" + aStrAry[1];
                TWeapPosData aData;
                if (TWeapPos.Self.mWeapPos.TryGetValue(aWeapPosName, out aData) == false)
                {
                    Debug.Log(aWeapPosName + " null");
                }

                mWeapon.transform.localPosition = new Vector3(15.0f, 50.0f, 17.0f);
                mWeapon.transform.localRotation = Quaternion.Euler(new Vector3(300f, 270f, 112f));
                mWeapon.transform.localScale = aData.Scale * 250;
            }
        }

        if (aWData.LMeshName != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadWeapon(aWData.LMeshName));
            if (mWeaponAy[aWData.LMeshName].mGo == null)
            {
                Debug.Log(iWeapID + "is not have weapon mesh(" + aWData.LMeshName + ")");
                yield break;
            }

            if (mWeaponAy[aWData.LMeshName].mGo != null)
            {
                mWeaponL = Instantiate(mWeaponAy[aWData.LMeshName].mGo) as GameObject;
                mWeaponLPrefabName = aWData.LMeshName;
                mWeaponL.transform.parent = this.transform;
                if (aWData.LMeshName != string.Empty)
                {
                    string[] aStrAry = aWData.LMeshName.ToString().Split('_');
                    string aSide = "L";
					// Type of the left mesh, read by the last step to shift positions for an "sw"
					// pair or a single "bow".
					aTypeStr = aStrAry[0];
					string aWeapPosName = "MG" + "_" + aSide + "_" + aStrAry[0] + "_" + aStrAry[1];
                    TWeapPosData aData;
                    if (TWeapPos.Self.mWeapPos.TryGetValue(aWeapPosName, out aData) == false)
                    {
                        Debug.Log(aWeapPosName + " null");
                    }

                    mWeaponL.transform.localPosition = new Vector3(-22.0f, 25.6f, -3.5f);
                    mWeaponL.transform.rotation = Quaternion.Euler(new Vector3(300, 90, 112));
                    mWeaponL.transform.localScale = aData.Scale * 250;
                }
            }
        }

        // Both hands filled gives "mace"; with an "sw" left mesh both pieces move to wider fixed
        // positions. A left-only "bow" gets its own height.
        if (aWData.MeshName != string.Empty)
        {
            if (aWData.LMeshName != string.Empty)
            {
                mWeaponType = "mace";
				if( aTypeStr == "sw" )
				{
                	mWeapon.transform.localPosition = new Vector3(75f, 8.0f, 17.0f);
                	mWeaponL.transform.localPosition = new Vector3(-38.0f, 39.0f, -3.5f);
				}
            }
        }
		else if( aWData.LMeshName != string.Empty && aTypeStr == "bow" )
		{
					mWeaponL.transform.localPosition = new Vector3(6.4f, 105.0f, -3.5f);
		}
    }
    /// <summary>
    /// Replaces the current wing with the one for iWingID, or with none when it is 0. The wing
    /// bundle is looked up by the ID text in the same cache as weapons and mounted on the Spine1
    /// bone, positioned by the key body type + "_" + ID, for example "MB_12".
    /// </summary>
    IEnumerator SetWing(ushort iWingID)
    {
        if (mWing != null)
        {
            // The old wing's reference is given back and its instance destroyed before anything
            // new is loaded.
            UnloadWeapon(mWingPrefabName);
            DestroyObject(mWing);
            mWing = null;
            mWingPrefabName = string.Empty;
        }
        if (iWingID != 0)
        {
            mWingPrefabName = iWingID.ToString();
            yield return MGameSys.DoStartCoroutine(LoadWing(mWingPrefabName));
            // On a failed load, this wing's name has no entry or no prefab; the coroutine ends
            // with no wing attached.
            if (mWeaponAy.ContainsKey(mWingPrefabName) == false || mWeaponAy[mWingPrefabName].mGo == null)
            {
                Debug.Log(iWingID + " is not have wing mesh(" + mWingPrefabName + ")");
                if (mWing != null)
                {
                    UnloadWeapon(mWingPrefabName);
                    DestroyObject(mWing);
                    mWing = null;
                    mWingPrefabName = string.Empty;
                }
                yield break;
            }

            // Needs oRole set; SetNPCID calls this only after the body is loaded.
            Transform aTrans = oRole.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
            GameObject aWingPlaceObj;
            if (aTrans != null)
            {
                aWingPlaceObj = aTrans.gameObject;
            }
            else
            {
                aWingPlaceObj = null;
            }
            if (aWingPlaceObj != null)
            {
                mWing = Instantiate(mWeaponAy[mWingPrefabName].mGo) as GameObject;
                mWingPrefabName = iWingID.ToString();
                mWing.transform.parent = aWingPlaceObj.transform;
                if (mWingPrefabName != string.Empty)
                {
                    string aWingPosName = mBodyType + "_" +iWingID.ToString();
                    TWeapPosData aData;
                    if (TWeapPos.Self.mWeapPos.TryGetValue(aWingPosName, out aData) == false)
                    {
                        Debug.Log(aWingPosName + " null");
                    }

                    mWing.transform.localPosition = aData.Pos;
                    mWing.transform.localEulerAngles = aData.Rot;
                    mWing.transform.localScale = aData.Scale;
                }
            }
        }
    }
    #region 字典
    /// <summary>
    /// Loads a wing bundle into mWeaponAy under iWingStr, trying the download folder first and then
    /// BundleBaseURL + "Weap/". Unlike LoadWeapon it adds no placeholder and does not wait for an
    /// earlier load; an entry that already has a prefab keeps it, and each successful call adds one
    /// reference.
    /// </summary>
    public static IEnumerator LoadWing(string iWingStr, bool iIsAsync = false)
    {
        float aTime = 0;

        WWW aWWW = null;
        bool aSuccess = false;
        // First choice is the downloaded copy under the save path; if it fails, the WWW is
        // disposed and the packaged path is tried next.
        string aFilePath = "file://" + CSystem.cSavePath + @"/" + GAssetDLoad.sSavePath + @"/" + iWingStr + ".unity3d";
        if (IsFileExist(aFilePath))
        {
            aWWW = new WWW(aFilePath);

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                aSuccess = true;
            }
        }


        aFilePath = BundleBaseURL + "Weap/" + iWingStr + ".unity3d";
        if (aSuccess == false && IsFileExist(aFilePath))
        {
            aWWW = new WWW(BundleBaseURL + "Weap/" + iWingStr + ".unity3d");

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                aSuccess = true;
            }
        }

        // Neither source worked: any entry for this key is removed, along with references other
        // instances held on it.
        if (aSuccess == false)
        {
            mWeaponAy.Remove(iWingStr);
            Debug.Log("Load " + iWingStr + " Error");
            yield break;
        }
        AssetBundleRequest aRequest = null;
        // With iIsAsync the asset is read with LoadAsync and the coroutine waits for it; otherwise
        // it is read at once in the try block.
        if (iIsAsync == true)
        {
            aRequest = aWWW.assetBundle.LoadAsync(iWingStr, typeof(GameObject));
            yield return aRequest;
        }

        try
        {
            if (iIsAsync == true)
            {
                if (mWeaponAy.ContainsKey(iWingStr))
                {
                    if (mWeaponAy[iWingStr].mGo == null)
                    {
                        mWeaponAy[iWingStr].mGo = aRequest.asset as GameObject;
						
                    }
                }
                else
                {
                    mWeaponAy.Add(iWingStr, new sBundleContent());
                    mWeaponAy[iWingStr].mGo = aRequest.asset as GameObject;

                }
            }
            else
            {
                if (mWeaponAy.ContainsKey(iWingStr))
                {
                    if (mWeaponAy[iWingStr].mGo == null)
                    {
                        mWeaponAy[iWingStr].mGo = aWWW.assetBundle.Load(iWingStr, typeof(GameObject)) as GameObject;
						
                    }
                }
                else
                {
                    mWeaponAy.Add(iWingStr, new sBundleContent());
                    mWeaponAy[iWingStr].mGo = aWWW.assetBundle.Load(iWingStr, typeof(GameObject)) as GameObject;

                }
            }
            // A reference is counted only when a prefab is actually held, so a null asset leaves
            // an entry with count 0.
            if (mWeaponAy[iWingStr].mGo != null)
            {
                mWeaponAy[iWingStr].mReferCnt++;
            }
            // In the editor, materials whose shader name contains "custom" or "echoLogin" get a
            // shader of the same name from Shader.Find, so the editor's own shader is used for the
            // bundle's materials.
            if (Application.isEditor)
            {
                MeshRenderer[] aRAy = mWeaponAy[iWingStr].mGo.GetComponents<MeshRenderer>();
                foreach (MeshRenderer aR in aRAy)
                {
                    foreach (Material aM in aR.materials)
                    {
                        if (aM.shader.name.ToLower().Contains("custom") || aM.shader.name.Contains("echoLogin"))
                        {
                            aM.shader = Shader.Find(aM.shader.name);
                        }
                    }
                }

                ParticleRenderer[] aPRay = mWeaponAy[iWingStr].mGo.GetComponentsInChildren<ParticleRenderer>(true);
                foreach (ParticleRenderer aR in aPRay)
                {
                    foreach (Material aM in aR.materials)
                    {
                        if (aM.shader.name.ToLower().Contains("custom") || aM.shader.name.Contains("echoLogin"))
                        {
                            aM.shader = Shader.Find(aM.shader.name);
                        }
                    }
                }
            }

        }
        catch (System.Exception e)
        {
            if (iWingStr.Contains(iWingStr))
            {
                mWeaponAy.Remove(iWingStr);
            }
            Debug.Log(iWingStr + "  " + e);
        }

        // Unload(false) frees the bundle but keeps loaded objects, so the cached prefab stays
        // usable after the bundle is gone.
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
    }
	/// <summary>
	/// Loads a monster and then its weapon; the order matters because SetWeapon needs the oRole
	/// that SetNPCID sets.
	/// </summary>
	public IEnumerator SetNPCID(TFileMonsterDataC iDate)
	{
		yield return MGameSys.DoStartCoroutine(SetNPCID(iDate.ID));
        yield return StartCoroutine(SetWeapon(iDate.WID));
	}

    /// <summary>
    /// Temp Func to check the method of texture, material for default pixel shader
    /// </summary>
	public void SetQuality()
    {
        // Quality level 0 uses SetQualityZero; every other level uses SetQualityOne.
        if (QualitySettings.GetQualityLevel() == 0)
        {
            SetQualityZero();
        }
        else if (QualitySettings.GetQualityLevel() == 1)
        {
            SetQualityOne();
        }
        else
        {
            SetQualityOne();
        }
    }

    /// <summary>
    /// Assigns the "Unlit/Texture" shader to every material of the role's skinned meshes. Each
    /// material needs a main texture, since its name is read.
    /// </summary>
    public void SetQualityZero()
    {
        SkinnedMeshRenderer[] aRenderAy = mAvatar.mRole.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        Shader customShader;
        Shader unlitShader = Shader.Find("Unlit/Texture");
        customShader = Shader.Find("Unlit/Texture");

        foreach (SkinnedMeshRenderer aRender in aRenderAy)
        {
            if (aRender.materials != null && aRender.materials.Length > 0)
            {
                foreach (Material m in aRender.materials)
                {
                    if(m.mainTexture.name.Contains("_A" ))
                    {
                        m.shader = customShader;
                    }
                    else
                    {
                        m.shader = unlitShader;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks up each material's shader again by its own name with Shader.Find.
    /// </summary>
    public void SetQualityOne()
    {
        SkinnedMeshRenderer[] aRenderAy = mAvatar.mRole.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer aRender in aRenderAy)
        {
            if (aRender.materials != null && aRender.materials.Length > 0)
            {
                foreach (Material m in aRender.materials)
                {
                    m.shader = Shader.Find(m.shader.name);
                }
            }
        }
    }

    /// <summary>
    /// Synchronous shortcut for the two-argument LoadWeapon.
    /// </summary>
    public static IEnumerator LoadWeapon(string iWeapMeshStr)
    {
        yield return MGameSys.DoStartCoroutine(LoadWeapon(iWeapMeshStr, false));
    }
    /// <summary>
    /// Loads one weapon mesh into mWeaponAy and adds one reference. The first caller for a key adds
    /// an empty entry; later callers wait frame by frame while its prefab is null, then add a
    /// reference without loading. Example: two instances ask for the same mesh, the first loads it
    /// (count 1) and the second waits then makes it 2; two UnloadWeapon calls later bring it to 0
    /// and destroy it.
    /// </summary>
    public static IEnumerator LoadWeapon(string iWeapMeshStr, bool iIsAsync) 
    {
        float aTime = 0;

        if (mWeaponAy.ContainsKey(iWeapMeshStr))
        {
            while (mWeaponAy.ContainsKey(iWeapMeshStr) && mWeaponAy[iWeapMeshStr].mGo == null)
            {
                // The wait adds up frame times; after more than 20 seconds the key is removed and
                // this caller stops without a reference.
                aTime += Time.deltaTime;
                if (aTime > 20.0f)
                {
                    mWeaponAy.Remove(iWeapMeshStr);
                    Debug.Log("Load " + iWeapMeshStr + " Time out");
                    yield break;
                }
                yield return null;
            }
            mWeaponAy[iWeapMeshStr].mReferCnt ++;
            yield break;
        }
        else
        {
            mWeaponAy.Add(iWeapMeshStr,new sBundleContent());
        }

        WWW aWWW = null;
        bool mSuccess = false;
        string aFilePath = "file://" + CSystem.cSavePath + @"/" + GAssetDLoad.sSavePath + @"/" + iWeapMeshStr + ".unity3d";
        if (IsFileExist(aFilePath))
        {
            aWWW = new WWW(aFilePath);

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        // Second choice is the bundle packaged with the app under BundleBaseURL + "Weap/".
        aFilePath = BundleBaseURL + "Weap/" + iWeapMeshStr + ".unity3d";
        if (mSuccess == false && IsFileExist(aFilePath))
        {
            aWWW = new WWW(BundleBaseURL + "Weap/" + iWeapMeshStr + ".unity3d");

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        // Both sources failed: the placeholder is removed so a later call starts a fresh load.
        if (mSuccess == false)
        {
            mWeaponAy.Remove(iWeapMeshStr);
            Debug.Log("Load " + iWeapMeshStr + " Error");
            yield break;
        }
        AssetBundleRequest aRequest = null;
        if (iIsAsync == true)
        {
            aRequest = aWWW.assetBundle.LoadAsync(iWeapMeshStr, typeof(GameObject));
            yield return aRequest;
        }

        try
        {
            if (iIsAsync == true)
            {
                if (mWeaponAy.ContainsKey(iWeapMeshStr))
                {
                    if (mWeaponAy[iWeapMeshStr].mGo == null)
                    {
                        mWeaponAy[iWeapMeshStr].mGo = aRequest.asset as GameObject;
						
                    }
                }
                else
                {
                    mWeaponAy.Add(iWeapMeshStr, new sBundleContent());
                    mWeaponAy[iWeapMeshStr].mGo = aRequest.asset as GameObject;

                }
            }
            else
            {
                if (mWeaponAy.ContainsKey(iWeapMeshStr))
                {
                    if (mWeaponAy[iWeapMeshStr].mGo == null)
                    {
                        mWeaponAy[iWeapMeshStr].mGo = aWWW.assetBundle.Load(iWeapMeshStr, typeof(GameObject)) as GameObject;
						
                    }
                }
                else
                {
                    mWeaponAy.Add(iWeapMeshStr, new sBundleContent());
                    mWeaponAy[iWeapMeshStr].mGo = aWWW.assetBundle.Load(iWeapMeshStr, typeof(GameObject)) as GameObject;

                }
            }
            // The reference is added only when the prefab really loaded; a null asset leaves the
            // entry at count 0.
            if (mWeaponAy[iWeapMeshStr].mGo != null)
            {
                mWeaponAy[iWeapMeshStr].mReferCnt ++;
            }
            if (Application.isEditor)
            {
                MeshRenderer[] aRAy = mWeaponAy[iWeapMeshStr].mGo.GetComponents<MeshRenderer>();
                foreach (MeshRenderer aR in aRAy)
                { 
                    foreach(Material aM in aR.materials)
                    {
                        if( aM.shader.name.ToLower().Contains("custom") || aM.shader.name.Contains("echoLogin"))
                        {
                            aM.shader = Shader.Find(aM.shader.name);
                        }
                    }
                }

                ParticleRenderer[] aPRay = mWeaponAy[iWeapMeshStr].mGo.GetComponentsInChildren<ParticleRenderer>(true);
                foreach (ParticleRenderer aR in aPRay)
                { 
                    foreach(Material aM in aR.materials)
                    {
                        if( aM.shader.name.ToLower().Contains("custom") || aM.shader.name.Contains("echoLogin"))
                        {
                            aM.shader = Shader.Find(aM.shader.name);
                        }
                    }
                }
            } 

        }
        catch (System.Exception e)
        {
            // Any exception while reading the asset removes the key so the entry does not stay
            // half filled.
            if (iWeapMeshStr.Contains(iWeapMeshStr))
            {
                mWeaponAy.Remove(iWeapMeshStr);
            }
            Debug.Log(iWeapMeshStr + "  " + e);
        }

        // The prefab stays cached after the bundle is unloaded, because Unload(false) keeps loaded
        // objects.
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
    }
    /// <summary>
    /// Gives back one reference to a cached weapon or wing. Empty or unknown names are ignored. The
    /// count never goes below 0; when it is 0 after the step, the prefab asset is destroyed, the
    /// key removed and MMapChanSys is flagged. Example: count 2 becomes 1 and stays cached; count 1
    /// becomes 0 and is destroyed.
    /// </summary>
    public static void UnloadWeapon(string iWeapMeshStr)
    {
        if (iWeapMeshStr == string.Empty)
        {
            return;
        }
        if (mWeaponAy.ContainsKey(iWeapMeshStr) == false)
        {
            return;
        }
        if( mWeaponAy[iWeapMeshStr].mReferCnt > 0 )
        {
            mWeaponAy[iWeapMeshStr].mReferCnt --;
        }
        if( mWeaponAy[iWeapMeshStr].mReferCnt == 0 )
        {
            // The true argument allows destroying an asset, which DestroyImmediate refuses by
            // default.
            DestroyImmediate(mWeaponAy[iWeapMeshStr].mGo, true);
            mWeaponAy.Remove(iWeapMeshStr);
            MMapChanSys.Self.mNeedUnloadUnuse = true;
        }
    }
    #endregion

    #region Particle
    /// <summary>
    /// Creates the star particle for a boss from StarParticle[EME - 1][STAR - 1] under Resources
    /// "Puzzle/StarP/". EME must be 1 to 6 and STAR at least 1, or nothing is built. It needs oRole
    /// and starts hidden until SetBossParticleVisible(true).
    /// </summary>
    public void BuildBossParticle(TFileMonsterDataC aData)
    {
        if (aData.EME < 1)
        {
            return;
        }
        if (aData.EME > 6)
        {
            return;
        }
        if (aData.STAR == 0)
        {
            return; 
        }
        mBossParticle = Instantiate(Resources.Load("Puzzle/StarP/" + PuzzleConst.StarParticle[aData.EME - 1][aData.STAR - 1])) as GameObject;
        // Scale and position are first set under oRole; reparenting to Bip01 afterward keeps that
        // world placement, since setting transform.parent preserves world position.
        mBossParticle.transform.parent = oRole.transform;
        mBossParticle.transform.localScale = Vector3.one;
        mBossParticle.transform.localPosition = Vector3.zero;
        mBossParticle.transform.parent = oRole.transform.FindChild("Bip01");
        mBossParticle.SetActive(false);
    }
    /// <summary>
    /// Does nothing when no boss particle was built.
    /// </summary>
    public void SetBossParticleVisible(bool iVisible)
    {
        if (mBossParticle == null)
        {
            return;
        }
        mBossParticle.SetActive(iVisible);
    }
    /// <summary>
    /// Creates the player star particle from StarParticlePlayer[EME - 1][STAR - 1] under Resources
    /// "Puzzle/StarPlayer/". EME outside 1 to 6 builds nothing. It is moved under Bip01 when that
    /// bone exists, otherwise it stays under oRole, and it starts visible.
    /// </summary>
    public void BuildPlayerParticle(TFileMonsterDataC aData)
    {
        if (aData.EME < 1)
        {
            return;
        }
        if (aData.EME > 6)
        {
            return;
        }
        mPlayerParticle = Instantiate(Resources.Load("Puzzle/StarPlayer/" + PuzzleConst.StarParticlePlayer[aData.EME - 1][aData.STAR - 1])) as GameObject;
        mPlayerParticle.transform.parent = oRole.transform;
        mPlayerParticle.transform.localScale = Vector3.one;
        mPlayerParticle.transform.localPosition = new Vector3(0, 0, 0);
        Transform aTrans = oRole.transform.FindChild("Bip01");
        if (aTrans != null)
        {
            mPlayerParticle.transform.parent = aTrans;
        }
        mPlayerParticle.SetActive(true);
    }
    /// <summary>
    /// Does nothing when no player particle was built.
    /// </summary>
    public void SetPlayerParticleVisible(bool iVisible)
    {
        if (mPlayerParticle == null)
        {
            return;
        }
        mPlayerParticle.SetActive(iVisible);
    }
    #endregion

    /// <summary>
    /// OnDisable stopped every coroutine, so on re-enable a loaded model restarts its idle loop.
    /// </summary>
    void OnEnable()
    {

        if (oRole != null)
        {
            StartCoroutine(PlayAnim(eSangoAnim.Idle));
        }
    }

    /// <summary>
    /// Loads one face texture into mFaces. Only names starting with "LB", "MB", "LG" or "MG" are
    /// loaded. A key already present means another load exists: this call waits up to 20 seconds
    /// for it and returns without loading.
    /// </summary>
    public static IEnumerator LoadFace(string aFaceStr)
    {
        float aTime = 0;
        string aFaceKind = aFaceStr.Substring(0, 2);

        string iHDString = string.Empty;
        // With the HD flag on, the "_HD" file names are tried before the plain ones.
        if (CSystem.cIsModelHDType)
        {
            iHDString = "_HD";
        }

        switch (aFaceKind)
        {
            case "LB":
            case "MB":
            case "LG":
            case "MG":
                break;
            default:
                yield break;
        }

        if (mFaces.ContainsKey(aFaceStr))
        {
            while (mFaces.ContainsKey(aFaceStr) && mFaces[aFaceStr] == null)
            {
                aTime += Time.deltaTime;
                if (aTime > 20.0f)
                {
                    mFaces.Remove(aFaceStr);
                    Debug.Log("Load " + aFaceStr + " Time out");
                    yield break;
                }
                yield return null;
            }
            yield break;
        }
        else
        {
            // Null placeholder that makes concurrent callers for the same face wait instead of
            // loading twice.
            mFaces.Add(aFaceStr, null);
        }

        WWW aWWW = null;
        bool mSuccess = false;

        string aFilePath = string.Empty;

        // Four sources are tried in order, each only if the earlier ones failed: HD in the
        // download folder, HD in the packaged "F" + kind folder (for kind "MB" that is "FMB/"),
        // then the plain name in the download folder and in the packaged folder.
        aFilePath = "file://" + CSystem.cSavePath + @"/" + GAssetDLoad.sSavePath + @"/" + aFaceStr + iHDString + ".unity3d";
        if (mSuccess == false && IsFileExist(aFilePath))
        {
            aWWW = new WWW(aFilePath);

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        aFilePath = BundleBaseURL + "F" + aFaceKind + "/" + aFaceStr + iHDString + ".unity3d";
        if (mSuccess == false && IsFileExist(aFilePath) == true)
        {
            aWWW = new WWW(BundleBaseURL + "F" + aFaceKind + "/" + aFaceStr + iHDString + ".unity3d");

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        aFilePath = "file://" + CSystem.cSavePath + @"/" + GAssetDLoad.sSavePath + @"/" + aFaceStr + ".unity3d";
        if (mSuccess == false && IsFileExist(aFilePath))
        {
            aWWW = new WWW(aFilePath);

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        aFilePath = BundleBaseURL + "F" + aFaceKind + "/" + aFaceStr + ".unity3d";
        if (mSuccess == false && IsFileExist(aFilePath))
        {
            aWWW = new WWW(BundleBaseURL + "F" + aFaceKind + "/" + aFaceStr + ".unity3d");

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }


        // No source worked: the placeholder is removed so waiting callers stop and a later call
        // can retry.
        if (mSuccess == false)
        {
            mFaces.Remove(aFaceStr);
            Debug.Log("Load " + aFaceStr + " Error");
            yield break;
        }

        try
        {
            if (mFaces.ContainsKey(aFaceStr))
            {
                if (mFaces[aFaceStr] == null)
                {
                    // The asset inside the bundle is named by the face name without the "_HD"
                    // suffix, whichever file was read.
                    mFaces[aFaceStr] = aWWW.assetBundle.Load(aFaceStr) as Texture2D;
                }
            }
            else
            {
                mFaces.Add(aFaceStr, aWWW.assetBundle.Load(aFaceStr) as Texture2D);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(aFaceStr + "  " + e);
        }

        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
    }

	/// <summary>
	/// Clears caches once they pass size limits for the current memory level. Level 1: NPC bodies
	/// at 40 or more, weapons at 80 or more. Level 0: 15 and 30. Other levels clear nothing.
	/// </summary>
	public static void FreeBundleDataInLobby()
	{
		if( MGameSys.Self.mMemoryLevel == 1 )
		{
			if( Avatar.mNpcAy.Count >= 40 )
			{
				Avatar.ClearNpcAy();
			}
			if( mWeaponAy.Count >= 80 )
			{
				ClearWeaponAy();
			}
		}
		if( MGameSys.Self.mMemoryLevel == 0 )
		{
			if( Avatar.mNpcAy.Count >= 15 )
			{
				Avatar.ClearNpcAy();
			}
			if( mWeaponAy.Count >= 30 )
			{
				ClearWeaponAy();
			}
		}
	}

    /// <summary>
    /// Destroys every cached weapon and wing prefab whatever its reference count, then empties the
    /// cache; later UnloadWeapon calls for those names find no key and return.
    /// </summary>
    public static void ClearWeaponAy()
    {
        foreach (KeyValuePair<string, sBundleContent> aWeapon in mWeaponAy)
        {
            DestroyImmediate(aWeapon.Value.mGo, true);
        }

        mWeaponAy.Clear();
    }

    /// <summary>
    /// Destroys every cached face texture, placeholders included, and empties the face cache.
    /// </summary>
    public static void ClearFaceAy()
    {
        foreach (KeyValuePair<string, Texture> aFace in mFaces)
        {
            DestroyImmediate(aFace.Value, true);
        }

        mFaces.Clear();

    }
    /// <summary>
    /// Empties every shared cache: clips are only dropped from the dictionary, while faces, weapons
    /// and NPC bodies are destroyed through their clear methods.
    /// </summary>
    public static void FreeBundleData()
    {
        mAnims.Clear();
        ClearFaceAy();
        ClearWeaponAy();
        Avatar.ClearNpcAy();
    }
    /// <summary>
    /// Loads one clip bundle into mAnims: the ".assetbundle" file in the download folder first,
    /// then BundleBaseURL + "Anim/". The bundle must hold an asset named "Anim" of type AnimHolder
    /// whose mContent is the clip. There is no wait for a concurrent load; an entry that already
    /// holds a clip is kept.
    /// </summary>
    public static IEnumerator LoadAnim(string aAnimStr)
    {
        float aTime = 0;
        if (mAnims.ContainsKey(aAnimStr) == false)
        {
            mAnims.Add(aAnimStr, null);
        }

        WWW aWWW = null;
        bool mSuccess = false;
        string aFilePath = "file://" + CSystem.cSavePath + @"/" + GAssetDLoad.sSavePath + @"/" + aAnimStr + ".assetbundle";
        if (IsFileExist(aFilePath))
        {
            aWWW = new WWW(aFilePath);

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        aFilePath = BundleBaseURL + "Anim/" + aAnimStr + ".assetbundle";
        // The packaged source is tried whenever the downloaded one failed.
        if (mSuccess == false)
        {
            aWWW = new WWW(BundleBaseURL + "Anim/" + aAnimStr + ".assetbundle");

            yield return aWWW;

            if (aWWW.error != null && aWWW.error != string.Empty)
            {
                Debug.Log(aWWW.error);
                aWWW.Dispose();
            }
            else
            {
                mSuccess = true;
            }
        }

        // Both sources failed: the key is removed, which ChkAnim reads as a failed load.
        if (mSuccess == false)
        {
            mAnims.Remove(aAnimStr);
            Debug.Log("Load " + aAnimStr + " Error");
            yield break;
        }
        try
        {
            if (mAnims.ContainsKey(aAnimStr))
            {
                if (mAnims[aAnimStr] == null)
                {
                    mAnims[aAnimStr] = ((AnimHolder)aWWW.assetBundle.Load("Anim")).mContent;
                }
            }
            else
            {
                mAnims.Add(aAnimStr, ((AnimHolder)aWWW.assetBundle.Load("Anim")).mContent);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(aAnimStr + "  " + e);
        }

        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
    }
    /// <summary>
    /// Makes sure a clip is on the model before it is played: it returns at once if the clip is
    /// already there, otherwise loads it through LoadAnim and adds it. Only the five known body
    /// types load clips; other types must already carry their clips.
    /// </summary>
    private IEnumerator ChkAnim(string aAnimStr)
    {
        mLoadAnimSuccess = false;
        mBackupAnimStr = aAnimStr;
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        if (mAvatar.oRole == null)
        {
            Debug.Log(this.gameObject.name + " ChkAnim oRole is null");
            yield break;
        }
        // Other body types skip loading, and mLoadAnimSuccess stays false.
        switch (mBodyType)
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
            case "SC":
                break;
            default:
                yield break;
        }

        if (mAvatar.oRole.animation[aAnimStr] != null)
        {
            mLoadAnimSuccess = true;
            yield break;
        }
        yield return MGameSys.DoStartCoroutine(LoadAnim(aAnimStr));
        // A missing key after the first attempt means that load failed or was removed, so one more
        // attempt is made.
        if (mAnims.ContainsKey(aAnimStr) == false)
        {
            yield return MGameSys.DoStartCoroutine(LoadAnim(aAnimStr));
        }
        if (mAnims.ContainsKey(aAnimStr) == false || mAnims[aAnimStr] == null)
        {
            Debug.Log("Load " + aAnimStr + " Error");
            yield break;
        }
        // Checked again because the load spans frames, during which Clear may have removed the
        // model.
        if (mAvatar.oRole == null)
        {
            Debug.Log(mAvatar.name + " ChkAnim oRole is null");
            yield break;
        }
        
		// AddClip registers the cached clip under its full name, so later animation[name] lookups
		// find it.
		mAvatar.oRole.animation.AddClip(mAnims[aAnimStr], aAnimStr);
        mLoadAnimSuccess = true;
        // The loop list is longer than the one in SetNPCID: "sit01b", "talk" and "def" clips also
        // loop on layer 1. "die" holds its last frame on layer 1, and everything else plays once
        // on layer 2.
        if (aAnimStr.Contains("idle") || aAnimStr.Contains("ready") || aAnimStr.Contains("weak") || aAnimStr.Contains("walk") || aAnimStr.Contains("run") || aAnimStr.Contains("bust_2") || aAnimStr.Contains("sit01b") || aAnimStr.Contains("talk") || aAnimStr.Contains("def") )
        {
            mAvatar.oRole.animation[aAnimStr].layer = 1;
            mAvatar.oRole.animation[aAnimStr].wrapMode = WrapMode.Loop;
        }
        else if (aAnimStr.Contains("die"))
        {
            mAvatar.oRole.animation[aAnimStr].layer = 1;
            mAvatar.oRole.animation[aAnimStr].wrapMode = WrapMode.ClampForever;
        }
        else
        {
            mAvatar.oRole.animation[aAnimStr].layer = 2;
            mAvatar.oRole.animation[aAnimStr].wrapMode = WrapMode.Once;
        }
    }

	public string GetSCAnimStr(eSangoAnim iAnim)
	{
		string aStr = string.Empty;
        if (mBodyAnimStr.Substring(0, 2) == "sc")
        {
			switch(iAnim)
			{
				case eSangoAnim.Die:
					break;
				case eSangoAnim.Hited:
					if( CSystem.cIsModelFullAnim == false )
					{
	                	if (mWeaponType == "un")
						{
	                	    return mBodyAnimStr + "@idle01";
						}
						else
						{
	                    	return mBodyAnimStr + "@" + mWeaponType + "_idle";
						}
                	}
					break;
				case eSangoAnim.Idle:
					break;
				case eSangoAnim.Playertouch:
					if( CSystem.cIsModelFullAnim == false )
					{
	                	if (mWeaponType == "un")
						{
	                	    return mBodyAnimStr + "@weak01";
						}
						else
						{
	                    	return mBodyAnimStr + "@" + mWeaponType + "_weak";
						}
                	}
					break;
				case eSangoAnim.Ready:
					if( CSystem.cIsModelFullAnim == false )
					{
	                	if (mWeaponType == "un")
						{
	                	    return mBodyAnimStr + "@idle01";
						}
						else
						{
	                    	return mBodyAnimStr + "@" + mWeaponType + "_idle";
						}
                	}
					break;
				case eSangoAnim.Run:
					if( CSystem.cIsModelFullAnim == false )
					{
	                	return mBodyAnimStr + "@walk01";
                	}
					break;
				case eSangoAnim.Atk1:
					break;
				case eSangoAnim.Atk2:
					if( CSystem.cIsModelFullAnim == false )
					{
                    	return mBodyAnimStr + "@" + mWeaponType + "_atk_01";
                	}
					break;
				case eSangoAnim.SpAtk1:
					if( CSystem.cIsModelFullAnim == false )
					{
                    	return mBodyAnimStr + "@" + mWeaponType + "_atk_01";
                	}
					break;
				case eSangoAnim.Weak:
				case eSangoAnim.Walk:
					break;
				case eSangoAnim.Turn:
                    return mBodyAnimStr + "@turnning";
				default:
					return mBodyAnimStr + "@idle01";
			};
		}
		return aStr;
	}
    /// <summary>
    /// Builds the clip name for an animation: the SC table first (skipped when sFTP25 is set), then
    /// prefix + "@" + a weapon-specific or generic suffix. Example: prefix "MB", type "sw", Atk2
    /// gives "MB@sw_atk_02"; "stave" reuses "_atk_01" for Atk2. Attack and skill names always
    /// include the type, so with no weapon Atk1 is "MB@un_atk_01".
    /// </summary>
    public string GetAnimStr(eSangoAnim aAnim)
    {
		string aSCStr = string.Empty;
		if( DefineCenter.sFTP25 == false )
		{
			aSCStr = GetSCAnimStr(aAnim);
		}
		if( aSCStr != string.Empty )
		{
			return aSCStr;
		}

        switch (aAnim)
        {
            case eSangoAnim.Atk1:
                return mBodyAnimStr + "@" + mWeaponType + "_atk_01";
            case eSangoAnim.Atk2:
                if (mWeaponType == "stave")
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_atk_01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_atk_02";
                }
            case eSangoAnim.SpAtk1:
                return mBodyAnimStr + "@" + mWeaponType + "_ski_01";
            case eSangoAnim.SpAtk2:
                return mBodyAnimStr + "@" + mWeaponType + "_ski_02";
            case eSangoAnim.SpAtk3:
                return mBodyAnimStr + "@" + mWeaponType + "_ski_03";
            case eSangoAnim.Hited:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@hit01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_hit";
                }
            case eSangoAnim.Die:
                return mBodyAnimStr + "@die01";
            case eSangoAnim.Ready:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@ready01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_idle_fight";
                }
            case eSangoAnim.Idle:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@idle01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_idle";
                }
            case eSangoAnim.Weak:
                if(mWeaponType == "un")
                {
                    return mBodyAnimStr + "@weak01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_weak";
                }
            case eSangoAnim.Walk:
                return mBodyAnimStr + "@walk01";
            case eSangoAnim.Run:
                return mBodyAnimStr + "@run01";
			case eSangoAnim.Jump:
                return mBodyAnimStr + "@jump_1";
			case eSangoAnim.Bust:
                return mBodyAnimStr + "@bust_2";
			case eSangoAnim.Dash:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@dash";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_dash";
                }
			case eSangoAnim.Def:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@def";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_def";
                }
			case eSangoAnim.Dizzy:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@dizzy01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_dizzy";
                }
			case eSangoAnim.Dodge:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@dodge01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_dodge";
                }
			case eSangoAnim.Down:
                return mBodyAnimStr + "@down01";
			case eSangoAnim.Wave:
                return mBodyAnimStr + "@wave";
			case eSangoAnim.Salute:
                return mBodyAnimStr + "@salute";
			case eSangoAnim.Talk1:
                return mBodyAnimStr + "@talk01";
			case eSangoAnim.Talk2:
                return mBodyAnimStr + "@talk02";
			case eSangoAnim.Talk3:
                return mBodyAnimStr + "@talk03";
			case eSangoAnim.Talk4:
                return mBodyAnimStr + "@talk04";
			case eSangoAnim.Cry:
                return mBodyAnimStr + "@cry";
			case eSangoAnim.Lol:
                return mBodyAnimStr + "@lol";
			case eSangoAnim.Cheer:
                return mBodyAnimStr + "@cheer";
			case eSangoAnim.Kiss:
                return mBodyAnimStr + "@kiss";
			case eSangoAnim.Shy:
			    return mBodyAnimStr + "@shy";
			case eSangoAnim.Angry:
			    return mBodyAnimStr + "@angry";
			case eSangoAnim.Surprise:
                return mBodyAnimStr + "@surprise";
			case eSangoAnim.Smile:
			    return mBodyAnimStr + "@smile";
			case eSangoAnim.Orz:
			    return mBodyAnimStr + "@orz";
			case eSangoAnim.Pride:
                return mBodyAnimStr + "@pride";
			case eSangoAnim.Dull:
                return mBodyAnimStr + "@dull";
			case eSangoAnim.Provoke:
                return mBodyAnimStr + "@provoke";
			case eSangoAnim.Fear:
                return mBodyAnimStr + "@fear";
			case eSangoAnim.SitDown:
                return mBodyAnimStr + "@sit01a";
			case eSangoAnim.Sitting:
                return mBodyAnimStr + "@sit01b";
			case eSangoAnim.StandUp:
                return mBodyAnimStr + "@sit01c";
			case eSangoAnim.Turn:
                return mBodyAnimStr + "@turnning";
			case eSangoAnim.Playertouch:
                return mBodyAnimStr + "@playertouch01";
			case eSangoAnim.Ready2:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@ready01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_idle_fight";
                }
            // Sleep has no clip of its own and uses the idle clip.
            case eSangoAnim.sleep:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@idle01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_idle";
                }
            case eSangoAnim.Lie:
                return mBodyAnimStr + "@lie01";
            case eSangoAnim.LieHit:
                return mBodyAnimStr + "@liehit01";
            // Enum values without a case map to the idle clip for the current weapon type.
            default:
                if (mWeaponType == "un")
                {
                    return mBodyAnimStr + "@idle01";
                }
                else
                {
                    return mBodyAnimStr + "@" + mWeaponType + "_idle";
                }
        }
    }
    /// <summary>
    /// Swaps the second character between "G" and "B"; with aFull the rest of the string is kept,
    /// otherwise only the two-letter prefix is returned. Example: "LG@idle01" with aFull gives
    /// "LB@idle01", without it gives "LB". "SC" bodies, empty input and other letters return the
    /// input unchanged; input must have at least two characters.
    /// </summary>
    public string GetBackupAnimStr(string iAnimStr, bool aFull)
    {
        if (mBodyType == "SC")
        {
            return iAnimStr;
        }
        if (iAnimStr == string.Empty)
        {
            return iAnimStr;
        }
        if (iAnimStr.Substring(1, 1) == "G")
        {
            if (aFull)
            {
                return iAnimStr.Substring(0, 1) + "B" + iAnimStr.Substring(2, iAnimStr.Length - 2);
            }
            else
            {
                return iAnimStr.Substring(0, 1) + "B";
            }
        }
        else if (iAnimStr.Substring(1, 1) == "B")
        {
            if (aFull)
            {
                return iAnimStr.Substring(0, 1) + "G" + iAnimStr.Substring(2, iAnimStr.Length - 2);
            }
            else
            {
                return iAnimStr.Substring(0, 1) + "G";
            }
        }

        return iAnimStr;
    }
    /// <summary>
    /// Resolves the clip name and asks Avatar for its length; the clip is not loaded here.
    /// </summary>
    public float GetAnimTime(eSangoAnim aAnim)
    {
        return mAvatar.GetAnimTime(GetAnimStr(aAnim));
    }
    /// <summary>
    /// The five known body types report true without a lookup, since ChkAnim can load their clips;
    /// others check the clip on the model.
    /// </summary>
    public bool ChkAtk2()
    {
        switch(mBodyType)
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
            case "SC":
                return true;
            default:
                break;
        }
        return mAvatar.oRole.animation[GetAnimStr(eSangoAnim.Atk2)] != null;
    }
	/// <summary>
	/// Looks only at clips already on the model; it does not load anything.
	/// </summary>
	public bool HaveAnim( eSangoAnim iAnim )
	{
        return mAvatar.oRole.animation[GetAnimStr(iAnim)] != null;
	}
    /// <summary>
    /// Candidate attack list: "SC" bodies get three entries, all others five, filtered by
    /// GetExistAnim.
    /// </summary>
    public eSangoAnim[] GetAllAtkAnimAry()
    {
        if (mBodyType == "SC")
        {
            eSangoAnim[] a = new eSangoAnim[3] { eSangoAnim.Atk1, eSangoAnim.Atk2, eSangoAnim.SpAtk1 };
            return GetExistAnim(a);
        }

        eSangoAnim[] aAry = new eSangoAnim[5] { eSangoAnim.Atk1, eSangoAnim.Atk2, eSangoAnim.SpAtk1, eSangoAnim.SpAtk2, eSangoAnim.SpAtk3 };
        return GetExistAnim(aAry);
    }
    public eSangoAnim[] GetNormalAtkAnimAry()
    {
        eSangoAnim[] aAry = new eSangoAnim[2] { eSangoAnim.Atk1, eSangoAnim.Atk2 };
        return GetExistAnim(aAry);
    }
    /// <summary>
    /// For the same body types that ChkAnim loads clips for, the input array is returned unchanged;
    /// for other types only animations whose clips are already on the model are kept.
    /// </summary>
    private eSangoAnim[] GetExistAnim(eSangoAnim[] iAnim)
    {
        switch (mBodyType)
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
            case "SC":
                break;
            default:
                int i;
                List<eSangoAnim> aList = new List<eSangoAnim>();
                for (i = 0; i < iAnim.Length; i++)
                {
                    if (HaveAnim(iAnim[i]))
                    {
                        aList.Add(iAnim[i]);
                    }
                }
                return aList.ToArray();
        }
        return iAnim;
    }
    /// <summary>
    /// Compares against the clip name for the current prefix and weapon type, so a weapon change
    /// alters which clip is checked.
    /// </summary>
    public bool IsPlaying(eSangoAnim iAnim)
    {
        string aAnimStr = GetAnimStr(iAnim);
        return mAvatar.IsPlaying(aAnimStr);
    }

    /// <summary>
    /// Shortcut: face time 0 (pick a face from the action table) and speed 1.
    /// </summary>
    public IEnumerator PlayAnim(eSangoAnim iAnim)
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        yield return StartCoroutine(PlayAnim(iAnim, 0));
    }
    public IEnumerator PlayAnim(eSangoAnim iAnim, int iFaceTimeID)
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        yield return StartCoroutine (PlayAnim(iAnim, iFaceTimeID,1.0f));
    }
    /// <summary>
    /// After a one-shot emote, sets and starts the idle to return to: SitDown leads to the Sitting
    /// loop; the listed emotes, StandUp and Playertouch lead to Idle. Other animations leave
    /// mIdleAnim unchanged. PlayAnim calls this before the requested clip starts, so the idle loop
    /// is already running on layer 1 under the layer-2 one-shot.
    /// </summary>
    public IEnumerator ChkIdle(eSangoAnim aAnim)
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        string aIdleAnimStr;
        switch (aAnim)
        {
            case eSangoAnim.SitDown:
                aIdleAnimStr = GetAnimStr(eSangoAnim.Sitting);
                yield return StartCoroutine(ChkAnim(aIdleAnimStr));
                if (aIdleAnimStr != mBackupAnimStr)
                {
                    aIdleAnimStr = mBackupAnimStr;
                }
                mIdleAnim = eSangoAnim.Sitting;
                mAvatar.PlayAnim(aIdleAnimStr);
                break;
			case eSangoAnim.Wave:
			case eSangoAnim.Salute:
			case eSangoAnim.Cry:
			case eSangoAnim.Lol:
			case eSangoAnim.Cheer:
			case eSangoAnim.Kiss:
			case eSangoAnim.Shy:
			case eSangoAnim.Angry:
			case eSangoAnim.Surprise:
			case eSangoAnim.Smile:
			case eSangoAnim.Orz:
			case eSangoAnim.Pride:
			case eSangoAnim.Dull:
			case eSangoAnim.Provoke:
			case eSangoAnim.Fear:
			case eSangoAnim.StandUp:
			case eSangoAnim.Playertouch:
                aIdleAnimStr = GetAnimStr(eSangoAnim.Idle);
                yield return StartCoroutine(ChkAnim(aIdleAnimStr));
                if (aIdleAnimStr != mBackupAnimStr)
                {
                    aIdleAnimStr = mBackupAnimStr;
                }
                mIdleAnim = eSangoAnim.Idle;
                mAvatar.PlayAnim(aIdleAnimStr);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Main play path: resolves and loads the clip, sets up the idle to return to, then checks that
    /// the clip exists. Layer-2 clips play once, wait for the end, then go back to the idle face.
    /// Other clips become the new idle and start without waiting.
    /// </summary>
    public IEnumerator PlayAnim(eSangoAnim aAnim, int iFaceTimeID,float iSpeed)
    {
		// The cast makes the comparison use UnityEngine.Object equality, which reports a destroyed
		// object as null.
		if( (UnityEngine.Object)this.gameObject == null )
		{
			yield break;
		}
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        if (oRole == null)
        {
            yield break;
        }

		mNowAnimStr = GetAnimStr(aAnim);
        yield return StartCoroutine(ChkAnim(mNowAnimStr));
        if (mNowAnimStr != mBackupAnimStr)
        {
            mNowAnimStr = mBackupAnimStr;
        }

		yield return StartCoroutine(ChkIdle(aAnim));

        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }
        if (mAvatar.oRole == null)
        {
            yield break;
        }
        // A clip that still is not on the model after ChkAnim ends the coroutine without playing.
        if (mAvatar.oRole.animation[mNowAnimStr] == null)
        {
            yield break;
        }
        if (this != null && this.gameObject != null)
        {
            if (mAvatar.GetAnimLayer(mNowAnimStr) == 2)
            {
                StartCoroutine(ChgFace(aAnim, iFaceTimeID));
		        yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(mNowAnimStr, iSpeed));
                // Reset so the idle face that follows is not skipped by PlayFace's same-ID check,
                // and so any face loop from the one-shot stops.
                mNowFaceTimeID = 0;
                if (this != null && this.gameObject != null && this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(ChgFace(mIdleAnim, 0));    

                }
            }
            else
            {
                mIdleAnim = aAnim;

                if (this != null && this.gameObject != null && this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(ChgFace(aAnim, iFaceTimeID));
                }
                mAvatar.PlayAnimSpeed(mNowAnimStr, iSpeed);
            }
        }
    }
    /// <summary>
    /// Only the four "LB/MB/LG/MG" body types change faces. With face time 0 the act-face row at
    /// (int)aAnim + 1 is read: entry 0 is a count and entries 1 to count are face-time IDs, one
    /// picked at random. Example: count 3 gives Random.Range(1, 4), so index 1, 2 or 3.
    /// </summary>
    IEnumerator ChgFace(eSangoAnim aAnim, int iFaceTimeID)
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            yield break;
        }

        switch (mBodyType)
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
                break;
            default:
                yield break;
        }
        if (iFaceTimeID == 0)
        {
            TActFace aActFace = TActFaceData.Self.mData.FindData((int)aAnim + 1);
            // A zero first entry means the action has no faces set, so the face is left as it is.
            if (aActFace.FactTimeAy[1] == 0)
            {
                Debug.Log("Can't Find Action " + aAnim + " in ActFaceData");
                yield break;
            }
            StartCoroutine(PlayFace(aActFace.FactTimeAy[UnityEngine.Random.Range(1, aActFace.FactTimeAy[0] + 1)]));
        }
        else
        {

            StartCoroutine(PlayFace(iFaceTimeID));
        }
    }
    /// <summary>
    /// Shows one face-time entry on mFace. A repeat of the current ID is ignored. One face is set
    /// once; two faces alternate, Time1 and Time2 in milliseconds, until mNowFaceTimeID changes.
    /// Example: Time1 3000 and Time2 150 show face 1 for 3 s and face 2 for 0.15 s.
    /// </summary>
    IEnumerator PlayFace(int iFaceTimeID)
    {

        if (mFace == null)
        {
            yield break;
        }
        if (mNowFaceTimeID == iFaceTimeID)
        {
            yield break;
        }
        // Claimed before loading, so a later call that changes the ID makes this one stop at its
        // next check.
        mNowFaceTimeID = iFaceTimeID;

        TFaceTime aFaceTime = TFaceTimeData.Self.mData.FindData(iFaceTimeID);
        string aFace1 = string.Empty;
        string aFace2 = string.Empty;
        if (aFaceTime.FaceID1 != 0)
        {
            aFace1 = TFacceEmotionStrData.Self.FindStr(aFaceTime.FaceID1, mBodyType, mFaceType);
        }

        if (aFaceTime.FaceID2 != 0)
        {
            aFace2 = TFacceEmotionStrData.Self.FindStr(aFaceTime.FaceID2, mBodyType, mFaceType);
        }

        // Without a first face there is nothing to show.
        if (aFace1 != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadFace(aFace1));
        }
        else
        {
            yield break;
        }

        if (aFace2 != string.Empty)
        {
            yield return MGameSys.DoStartCoroutine(LoadFace(aFace2));
        }

        // Another face was requested while the textures loaded; this one yields to it.
        if (mNowFaceTimeID != iFaceTimeID)
        {
            yield break;
        }

        if (aFaceTime.FaceID2 == 0)
        {
            if (mFaces.ContainsKey(aFace1) && mFaces[aFace1] != null)
            {
                mFace.mainTexture = mFaces[aFace1];
            }
            else
            {
                Debug.Log(aFace1 + " not contain");
            }
            yield break;
        }
        else
        {
            if (aFace2 == string.Empty)
            {
                yield break;
            }
            if (mFaces.ContainsKey(aFace1) == false)
            {
                Debug.Log(aFace1 + " not contain");
                yield break;
            }
            if (mFaces.ContainsKey(aFace2) == false)
            {
                Debug.Log(aFace2 + " not contain");
                yield break;
            }
            // Keys are checked on every pass because a cache clear can remove the textures while
            // the loop runs.
            while (mNowFaceTimeID == iFaceTimeID)
            {
                if (mFaces.ContainsKey(aFace1) == false)
                {
                    Debug.Log(aFace1 + " not contain");
                    yield break;
                }
                mFace.mainTexture = mFaces[aFace1];
                yield return new WaitForSeconds((float)aFaceTime.Time1 / 1000);
                if (mNowFaceTimeID != iFaceTimeID)
                {
                    yield break;
                }
                if (mFaces.ContainsKey(aFace2) == false)
                {
                    Debug.Log(aFace2 + " not contain");
                    yield break;
                }
                mFace.mainTexture = mFaces[aFace2];
                yield return new WaitForSeconds((float)aFaceTime.Time2 / 1000);
            }

        }
		yield break;
    }
    /// <summary>
    /// Plays a clip through Avatar with a time value, without the idle setup or face changes that
    /// PlayAnim does.
    /// </summary>
    public IEnumerator PlayAnimTime(eSangoAnim aAnim, float aTime)
    {
        mNowAnimStr = GetAnimStr(aAnim);
        yield return StartCoroutine(ChkAnim(mNowAnimStr));
        if (mNowAnimStr != mBackupAnimStr)
        {
            mNowAnimStr = mBackupAnimStr;
        }
        mAvatar.PlayAnim(mNowAnimStr, aTime);
    }
    /// <summary>
    /// Starts a clip at a given speed without waiting, and without the idle setup or face changes.
    /// </summary>
    public IEnumerator PlayAnimSpeed(eSangoAnim aAnim, float aSpeed)
    {
        mNowAnimStr = GetAnimStr(aAnim);
        yield return StartCoroutine(ChkAnim(mNowAnimStr));
        if (mNowAnimStr != mBackupAnimStr)
        {
            mNowAnimStr = mBackupAnimStr;
        }
        mAvatar.PlayAnimSpeed(mNowAnimStr, aSpeed);
    }
    /// <summary>
    /// Like PlayAnimSpeed but waits for the clip to end, keeping mDoAct true during the wait.
    /// </summary>
    public IEnumerator CoPlayAnimSpeed(eSangoAnim aAnim, float aSpeed)
    {
        mDoAct = true;
        mNowAnimStr = GetAnimStr(aAnim);
        yield return StartCoroutine(ChkAnim(mNowAnimStr));
        if (mNowAnimStr != mBackupAnimStr)
        {
            mNowAnimStr = mBackupAnimStr;
        }
        yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(mNowAnimStr, aSpeed));
        mDoAct = false;
    }
    public void StopAnim()
    {
        mAvatar.StopAnim();
    }
    /// <summary>
    /// Invoked by name from animation events on this GameObject. Looks up the sound for mNowAnimStr
    /// and plays "Weapon/" + name + ".wav". In the game scene, at memory level 0 or quality level
    /// 0, sounds play only in the last round (mRound equal to mStageLen - 1).
    /// </summary>
    void AnimEvent(int iStep)
    {
        if (MGameSys.Self.mMusic == null)
        {
            return;
        }
        if (TAnimEvent.Self.mDataAy.ContainsKey(mNowAnimStr) == false)
        {
            Debug.Log("AnimEvent is not have Key(" + mNowAnimStr + ")");
            return;
        }
        string aSudEffName = (string)TAnimEvent.Self.mDataAy[mNowAnimStr].Sud;
        bool aAnim = true;
        if (MMapChanSys.Self.mScene == EScene.Game)
        {
            if (MGameSys.Self.mMemoryLevel == 0 || QualitySettings.GetQualityLevel() == 0)
            {
                if (Puzzle.Self.mStage.mRound != Puzzle.Self.mStage.mStageLen - 1)
                {
                    aAnim = false;
                }
            }
        }
        if(aAnim == true)
        StartCoroutine(MGameSys.Self.mMusic.PlayEffFormStream("Weapon/" + aSudEffName + ".wav"));
    }

    private static bool IsFileExist(string iPath)
    {
        return true;
    }

    /// <summary>
    /// Base URL for bundles packaged with the app: a file URL into StreamingAssets/Android/ in the
    /// editor, and on device a jar:file URL into the package's assets/Android/ folder, the form WWW
    /// uses to read files inside an Android package.
    /// </summary>
    public static string BundleBaseURL
    {
        get
        {
            if (Application.isEditor)
            {
                return "file://" + Application.dataPath + "/StreamingAssets/" + "Android/";
                
            }
            else
            {
                return "jar:file://" + Application.dataPath + "!/assets/" + "Android/";
            }
        }
    }
}
