/*
 * Holds the shared tuning tables and switches of the puzzle battle scenes as static fields, plus a
 * few helpers: a random flicker delay, a coroutine that loads a room prefab from an asset bundle,
 * the base URL it reads from, and two element conversions written as extension methods. Most
 * arrays are parallel tables read by index, so entries that belong together must keep the same
 * length and order. LoadRoom is the only member that needs a call sequence. It clears mBundleRoom
 * and tries up to four bundle paths. It then leaves the loaded prefab, or null on failure, in
 * mBundleRoom for the caller to read once the coroutine has finished.
 */
using System;
using UnityEngine;
using System.Collections;

public static class PuzzleConst
{
    /// <summary>
    /// Camera setup for one row of WarCameraControl: a field of view, a WalkForward amount and a
    /// boss position, stored by the constructor exactly as passed.
    /// </summary>
    public struct sWarCameraControl
    {
        public float fov;
        public float WalkForward;
        public Vector3 BossPos;

        public sWarCameraControl(float ifov,float iWalkForward,Vector3 iBossPos)
        {
            fov = ifov;
            WalkForward = iWalkForward;
            BossPos = iBossPos;
        }
    }

    /// <summary>
    /// Level paired with two scale values; NPCLevelInfo holds one of these per level.
    /// </summary>
    public struct sNPCLevelInfo
    {
        public ushort Level;
        public ushort LSacle;
        public ushort MScale;

        public sNPCLevelInfo(ushort aLevel, ushort aLSacle, ushort aMScale)
        {
            this.Level = aLevel;
            this.LSacle = aLSacle;
            this.MScale = aMScale;
        }
    }
    /// <summary>
    /// One speed step, stored unchanged by the constructor. In the tables below, the Single and
    /// Decimal pairs read 1 0, 1 5, 2 0 and so on in half steps. TimeScale rises on its own scale.
    /// </summary>
    public struct sSpeedBtnInfo
    {
        public byte VIP;
        public byte Lv;
        public byte Single;
        public byte Decimal;
        public float TimeScale;

        public sSpeedBtnInfo(byte iVIP, byte iLv, byte iSingle,byte iDecimal,float iTimeScale)
        {
            VIP = iVIP;
            Lv = iLv;
            Single = iSingle;
            Decimal = iDecimal;
            TimeScale = iTimeScale;
        }
    }

    /// <summary>
    /// Three float bonuses with no constructor, so a new value starts with all three at zero.
    /// </summary>
    public struct sPvPEqAddAttr
    {
        public float Atk;
        public float MHP;
        public float Heal;
    }
    #region 魍罒
    /// <summary>
    /// No initialiser here, so this array and the two sPvPEqAddAttr arrays below stay null until
    /// assigned, and indexing them before that throws.
    /// </summary>
    public static float[] mStarAddHp;

    public static sPvPEqAddAttr[] mPvPEqAddAttr;
    public static sPvPEqAddAttr[] mPvPEqAddAttr_2;
    #endregion
    #region 
    #region 坙︴
    public static int MaxHumAttr = 255;
    public static int FMTConst = 9000;
    public static float FlashCardTimes = 1.1f;
    public static int MaxPvPRow = 5;
    

    #endregion

    #region 魍罒陔楷
    public static Vector3 UIOrigPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Board dimensions; each NoviceTeachTable row below holds MaxCol (6) entries.
    /// </summary>
    public static readonly int MaxRow = 5;
    public static readonly int MaxCol = 6;
    public static readonly int MaxPvPPoolRow = 15;
    public static readonly int MaxPvPPoolCol = 3;
    public static readonly byte DelNumChgBigEle = 5;
    public static Vector3 OrigPos = new Vector3(-267, -1f, 0);
    /// <summary>
    /// RowLen and ColLen are equal, so the row and column steps are the same size, 107 units each.
    /// </summary>
    public static int RowLen = 107;
    public static int ColLen = 107;

    public static Vector3 OrigPos_2 = new Vector3(268, -429, 0);
    
    public static float ChangeElementTime = 0.07f;
    /// <summary>
    /// Every timing table in this group holds three entries, so an index used for one must stay
    /// below 3 for all of them.
    /// </summary>
    public static float[] ElementDisappearTime = new float[] { 0.3f, 0.33f, 0.33f };
    public static float[] ElementDownTime = new float[] { 0.28f, 0.4f, 0.4f };
    public static float[] JumpHitTime = new float[] { 0.3f, 0.4f, 0.4f };
    public static float[] ComboDisappearTime = new float[] { 0.28f, 0.4f, 0.4f };
    public static float[] AtkLightTime = new float[] { 0.28f, 0.3f, 0.3f };
    public static float[] BloodMoveTime = new float[] { 0.4f, 0.6f, 0.6f };
    #endregion

    #region 聞軛睿む葛陔楷
    public static int MaxPet = 5;
    /// <summary>
    /// The orig and jump positions differ only in y, -25 against 25; the JP pair below keeps x and
    /// y and moves z from -105 to -400.
    /// </summary>
    public static Vector3 JumpHitOrigPos = new Vector3(-10, -25, -105);
    public static Vector3 JumpHitJumpPos = new Vector3(-10, 25, -105);
    public static readonly Vector3 JPJumpHitOrigPos = new Vector3(-10, -25, -400f);
    public static readonly Vector3 JPJumpHitJumpPos = new Vector3(-10, 25, -400f);

    #endregion
    #region 謗磁醴梓
    public static int MaxCombo = 40;
    public static int MaxEmeny = 5;
    public static int MaxContinueAtkArray = 5;
    public static int PvPContinueAtk = 3;
    #endregion
    #region PvE盪契杅講
    /// <summary>
    /// Writable statics: unlike the readonly fields, any code can change these at run time, and
    /// every reader sees the change.
    /// </summary>
    public static bool SiegePvEAuto = false;
    public static bool SiegePvEAutoWithFriend = false;
    public static byte LvAutoSinglePvE = 20;

    /// <summary>
    /// File name only, with no folder part.
    /// </summary>
    public static string SaveAllFightSpeedFName = "AllFightSpeed.xml";
    #endregion
    #region 冼儅 2011/12/02
    public static bool VipBuyClearStage = false;
    public static int PvEAutoClearStage = 0;
    public static float ClearStageTime = 0f;

    public static bool BuyNormalWarClear = false;
    public static byte BuyNormalWarClearRound = 0;
    #endregion
    #region 杖最梓
    public static Vector3 OrigComboScale = new Vector3(33, 70, 0);
    public static Vector3 OrigPvPComboScale = new Vector3(40, 60, 0);
    #endregion

    #region 杖最梓

    public static Vector3 OrigComboScale_Art = new Vector3(0.9f, 0.9f, 0);
    public static Vector3 OrigPvPComboScale_Art = new Vector3(1.0f, 1.0f, 0);
    #endregion
    #region 3D湮傲
    /// <summary>
    /// The two enemy positions differ only in x, by 0.48 units.
    /// </summary>
    public static Vector3 FirstEnemyPos = new Vector3(-0.9661784f, 0.02785057f, 2.363888f);
    public static Vector3 SecondEnemyPos = new Vector3(-0.4861784f, 0.02785057f, 2.363888f);

    public static Vector3 BloodDeltaOrigScale = new Vector3(40, 40, 0);

    /// <summary>
    /// The walk positions share x 50 and y 0.51 and step down in z: 15.38, 0.11, -6 and -10.58.
    /// </summary>
    public static Vector3 WalkOrigPos = new Vector3(50f,0.51f, 15.379146f);
    public static Vector3 WalkLastPos = new Vector3(50, 0.51f, 0.105377f);
    public static Vector3 WalkOutBossPos = new Vector3(50, 0.51f, -6f);
    public static Vector3 WalkInBossPos = new Vector3(50, 0.51f, -10.580464f);
    /// <summary>
    /// WalkRot and SLGWalkRot differ only in the x tilt, 12 against 10 degrees.
    /// </summary>
    public static Vector3 WalkRot = new Vector3(12f, 180, 0);
    public static Vector3 SLGWalkRot = new Vector3(10f, 180, 0);
    /// <summary>
    /// Viewport rect in normalised screen units, starting 0.45 up from the bottom edge.
    /// </summary>
    public static Rect WalkViewPort = new Rect(0, 0.45f, 1, 0.6f);
    public static float[] WalkTime = new float[] { 0.8f, 1f, 1f };
    public static float[] WalkFov = new float[] {90f, 60f, 90f };
    public static float[] WalkFovTime = new float[] { 0.4f, 1, 1.2f};

    public static float[] ModFovTime = new float[] { 0.8f, 1, 2 };
    public static float[] BossFovTime = new float[] { 2, 2, 2 };

    public static Vector3 EnemyRoundPos = new Vector3(30, 200, -80f);

    /// <summary>
    /// Same value as HitScale below, (35, 50, 1).
    /// </summary>
    public static Vector3 HitNumScale = new Vector3(35, 50, 1f);

    /// <summary>
    /// Main and sub hit positions step down 27 units in y (33, 6, -21) at z -150; the JP set below
    /// repeats them at z -400.
    /// </summary>
    public static readonly Vector3 MainHitPos = new Vector3(-8f, 33, -150);
    public static readonly Vector3 SubHitPos = new Vector3(-8f, 6, -150);
    public static readonly Vector3 SubHitPos2nd = new Vector3(-8f, -21, -150);
    public static readonly Vector3 HitScale = new Vector3(35f, 50, 1);

    public static readonly Vector3 JPMainHitPos = new Vector3(-8f, 33, -400);
    public static readonly Vector3 JPSubHitPos = new Vector3(-8f, 6, -400);
    public static readonly Vector3 JPSubHitPos2nd = new Vector3(-8f, -21, -400);
    #endregion
    #region VIP謙弇凖
    /// <summary>
    /// Same value as the BossPos of WarCameraControl rows 0 and 6 to 13.
    /// </summary>
    public static Vector3 mBossAtkCameraPos = new Vector3(0, 150, 469);
    public static Vector3 mBossAtkCameraRot = new Vector3(0, 180, 0);
    #endregion


    /// <summary>
    /// Ten sprite names in order, so index i names number i+1, padded to four digits.
    /// </summary>
    public static readonly string[] ComboNumFName = new string[] { "ComboNum_0001", "ComboNum_0002", "ComboNum_0003", "ComboNum_0004", "ComboNum_0005", "ComboNum_0006", "ComboNum_0007", "ComboNum_0008", "ComboNum_0009", "ComboNum_0010" };

    /// <summary>
    /// Fourteen rows. Row 0 uses fov 60, and rows 1 to 13 rise from 25 to 85 in steps of 5 while
    /// WalkForward climbs from 0.2 to 0.45. Rows 1 to 5 put the boss at z 569 and the rest at z
    /// 469, with y rising from 100 to 150 by row 4.
    /// </summary>
    public static readonly sWarCameraControl[] WarCameraControl = new sWarCameraControl[] {
        new sWarCameraControl(60, 0.45f, new Vector3(0, 150, 469)),
        new sWarCameraControl(25, 0.2f, new Vector3(0, 100, 569)),
        new sWarCameraControl(30, 0.22f, new Vector3(0, 125, 569)),
        new sWarCameraControl(35, 0.24f, new Vector3(0, 140, 569)),
        new sWarCameraControl(40, 0.26f, new Vector3(0, 150, 569)),
        new sWarCameraControl(45, 0.30f, new Vector3(0, 150, 569)),
        new sWarCameraControl(50, 0.33f, new Vector3(0, 150, 469)),
        new sWarCameraControl(55, 0.36f, new Vector3(0, 150, 469)),
        new sWarCameraControl(60, 0.38f, new Vector3(0, 150, 469)),
        new sWarCameraControl(65, 0.40f, new Vector3(0, 150, 469)),
        new sWarCameraControl(70, 0.45f, new Vector3(0, 150, 469)),
        new sWarCameraControl(75, 0.45f, new Vector3(0, 150, 469)),
        new sWarCameraControl(80, 0.45f, new Vector3(0, 150, 469)),
        new sWarCameraControl(85, 0.45f, new Vector3(0, 150, 469))
    };
    /// <summary>
    /// All three tables hold five bytes, the same count as MaxPvPRow; being bytes, each value must
    /// stay within 0 to 255.
    /// </summary>
    public static readonly byte[] MobFov = new byte[] { 3,4,6,7,8 };
    public static readonly byte[] PvPFov = new byte[] { 35, 35, 40, 40, 45 };
    public static readonly byte[] PvPPosY = new byte[] { 30, 25, 40, 10, 0 };

    public static float PvPChgFloorFovTime = 2.5f;
    public static float PvPFovTime = 1.5f;

    #region 絞銳諉諳
    /// <summary>
    /// Three parallel tables of eleven entries. Index i pairs 250-25i from the first, 20+10i from
    /// the second and 0.5-0.05i from the times. For example, i = 4 gives 150, 60 and 0.3.
    /// </summary>
    public static int[] HitedPanelAy = new int[] { 250, 225, 200, 175, 150, 125, 100, 75, 50, 25, 0 };
    public static int[] HitedPanelAy1 = new int[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120 };
    public static float[] HitedPanelTimeAy = new float[] { 0.5f, 0.45f, 0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f, 0.1f, 0.05f, 0 };
    public static int MaxMoveData = 100;
    public static float DragTime = 6f;
    public static float DragBarTime = 2f;
    #endregion

    #region 祭及2012 5 30
    /// <summary>
    /// Channels are written as value/255 because Color takes 0 to 1. Index 0 is white, and entries
    /// 7 to 10 repeat the colours of 1, 3, 2 and 5.
    /// </summary>
    public static Color[] EleColor = new Color[] {new Color(1f, 1f, 1f, 1f), new Color(0f / 255f, 255f / 255f, 0f / 255f, 1f), new Color(255f / 255f, 0f / 255f, 0f / 255f, 1f), new Color(84f / 255f, 219f / 255f, 255f / 255f, 1f), 
                                                   new Color(214f / 255f, 84f / 255f, 255f / 255f, 1f), new Color(255f / 255, 255f / 255f, 0f/255f, 1), new Color(255f / 255f, 0f, 255f / 255f, 1), new Color(0f / 255f, 255f / 255f, 0f / 255f, 1f),
                                                   new Color(84f / 255f, 219f / 255f, 255f / 255f, 1f), new Color(255f / 255, 0f / 255f, 0f / 255f, 1) ,new Color(255f / 255, 255f / 255f, 0f / 255f, 1)
    };
    /// <summary>
    /// This table, the name tables below and PuzzleElementStr share one layout of 28 slots. Slots 0
    /// and 12 to 16 are empty, and slots 17 to 27 pair with 1 to 11, sixteen places earlier. For
    /// example, 17 &amp; 15 gives 1, the same masking ToOrigElement applies to a value.
    /// </summary>
    public static string[] EleName = new string[] { string.Empty, "Green","Fire", "Water", "Dark", "Light", "Heart", "Shu_2", "Wei_2", "Wu_2", "Ta_2", "Q", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "Green_2","Fire_2", "Water_2", "Dark_2", "Light_2", "Heart_2", "Shu", "Wei","Wu", "Ta", "Q_2" };
    /// <summary>
    /// Differs from EleName only in slots 1 to 6, which carry a _New suffix; JPEleName and
    /// CuteEleName match EleName entry for entry.
    /// </summary>
    public static string[] NewEleName = new string[] { string.Empty, "Green_New", "Fire_New", "Water_New", "Dark_New", "Light_New", "Heart_New", "Shu_2", "Wei_2", "Wu_2", "Ta_2", "Q", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "Green_2", "Fire_2", "Water_2", "Dark_2", "Light_2", "Heart_2", "Shu", "Wei", "Wu", "Ta", "Q_2" };
    public static string[] JPEleName = new string[] { string.Empty, "Green", "Fire", "Water", "Dark", "Light", "Heart", "Shu_2", "Wei_2", "Wu_2", "Ta_2", "Q", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "Green_2", "Fire_2", "Water_2", "Dark_2", "Light_2", "Heart_2", "Shu", "Wei", "Wu", "Ta", "Q_2" };
    public static string[] CuteEleName = new string[] { string.Empty, "Green", "Fire", "Water", "Dark", "Light", "Heart", "Shu_2", "Wei_2", "Wu_2", "Ta_2", "Q", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "Green_2", "Fire_2", "Water_2", "Dark_2", "Light_2", "Heart_2", "Shu", "Wei", "Wu", "Ta", "Q_2" };

    public static Vector3 EleOrigSize = new Vector3(110, 110, 1);
    public static Vector3 JPPvEOrigSize = new Vector3(150, 150, 1);
    #endregion

    /// <summary>
    /// Feature switches, all false by default; being public and writable, a change made anywhere is
    /// seen by all readers.
    /// </summary>
    public static bool IsEleChange = false;
    public static bool Is3DFightNPC = false;
    public static bool IsFlashLight = false;
    public static bool IsWeaponLight = false;
    public static bool IsWeatherOpen = false;
    public static bool IsCuteEle = false;
    public static bool IsCutePic = false;
    public static int ContinueStageTimes = 0;
    public static int ContinueStageMoney = 30;

    /// <summary>
    /// JPPetPos, JPPetRot and JPPetBoxPos are parallel tables of six entries each, so index i takes
    /// its position, rotation and box offset from the same slot. Entries 2 and 3 are equal or
    /// nearly equal in all three.
    /// </summary>
    public static Vector3[] JPPetPos = new Vector3[] {
        new Vector3(-11.91052f, -26.92105f, -51.74551f),
        new Vector3(-19.51393f, -29.91295f, -68.73212f),
        new Vector3(-7.000001f, -30, -60.34937f),
        new Vector3(-7f, -30, -60.34937f),
        new Vector3(-3.391953f, -33.06191f, -69.54619f),
        new Vector3(-0.8454285f, -31.85377f, -88.99087f)
    };
    /// <summary>
    /// Euler angles in degrees; 340 is the same tilt as -20.
    /// </summary>
    public static Vector3[] JPPetRot = new Vector3[] {
        new Vector3(345.5476f, 44.91865f, 346.0248f),
        new Vector3(341.6638f, 24.41616f, 351.8724f),
        new Vector3(340, 0, 0),
        new Vector3(340, 0, 0),
        new Vector3(340.7484f, 343.6476f, 5.525784f),
        new Vector3(343.452f, 324.7202f, 11.39317f)
    };
    
    public static Vector3[] JPPetBoxPos = new Vector3[] {
        new Vector3(0f, 70, 0),
        new Vector3(0f, 70, 0),
        new Vector3(0f, 160, -250),
        new Vector3(0f, 160, -250),
        new Vector3(-60, 150, -210),
        new Vector3(-5, 70, 0)
    };
    /// <summary>
    /// Ten x offsets, with y and z zero in every entry.
    /// </summary>
    public static Vector3[] PvPWeapLightPos = new Vector3[] {
        new Vector3(-10f, 0, 0),
        new Vector3(-10f, 0, 0),
        new Vector3(-10f, 0, 0),
        new Vector3(-10f, 0, 0),
        new Vector3(-20f, 0, 0),
        new Vector3(0f, 0, 0),
        new Vector3(-5f, 0, 0),
        new Vector3(-10f, 0, 0),
        new Vector3(-10f, 0, 0),
        new Vector3(-10f, 0, 0)
    };

    /// <summary>
    /// Eight rows whose Level runs 1 to 8, so row i holds level i+1; every row shares the scales
    /// 160 and 180.
    /// </summary>
    public static readonly sNPCLevelInfo[] NPCLevelInfo = new sNPCLevelInfo[] {
        new sNPCLevelInfo(1,160,180),
        new sNPCLevelInfo(2,160,180),
        new sNPCLevelInfo(3,160,180),
        new sNPCLevelInfo(4,160,180),
        new sNPCLevelInfo(5,160,180),
        new sNPCLevelInfo(6,160,180),
        new sNPCLevelInfo(7,160,180),
        new sNPCLevelInfo(8,160,180)
    };

    /// <summary>
    /// PvPPet repeats the first five ids of PvEPet; only the PvE table has a sixth, 127.
    /// </summary>
    public static ushort[] PvEPet = new ushort[] { 114, 20, 8, 4, 12, 127 };
    public static ushort[] PvPPet = new ushort[] { 114, 20, 8, 4, 12 };

    /// <summary>
    /// Jagged table of eighteen rows holding three to five ids each, with repeats inside a row (row
    /// 1 reads 172, 173, 174, 173, 172). Callers must use each row's own Length.
    /// </summary>
    public static readonly int[][] PvPNpcAy = new int[][]{
          new int[]{51,52,53,54},
          new int[]{172,173,174,173,172},
          new int[]{72,74,76},
          new int[]{75,171,16,171,75},
          new int[]{21,25,29,33,37},
          new int[]{171,168,167,169,170},
          new int[]{175,176,177,178,179},
          new int[]{181,182,183,184,185},
          new int[]{186,187,188,189,190},
          new int[]{191,192,193,194,195},
          new int[]{94,96,98,100,102},
          new int[]{105,108,111,114,117},
          new int[]{162,163,164,165,166},
          new int[]{78,80,20,82},
          new int[]{20032,147,12,157, 20027},
          new int[]{129,93,4,143,131 },
          new int[]{127,102,8 ,121,96  },
          new int[]{159,161,159}
    };
    public static readonly Vector3 PvPPuzzlePanelPos = new Vector3(0, -209f, 0);
    public static readonly Vector3 PvPBloodPos = new Vector3(0, -152f, 0);
    public static readonly Vector3 PvPCardPos = new Vector3(0, 7, 100);

    public static readonly Vector3 RoomOrigPos = new Vector3(50, 0, 0.53f);
    public static readonly Vector3 PvPEnemyScale = new Vector3(0.0018f, 0.0025f, 0.0018f);
    public static readonly Vector3 PvPCameraOrigPos = new Vector3(50, 0.58f, 4.83f);
    public static readonly Vector3 PvPCameraOrigRot = new Vector3(10, 180, 0);

    /// <summary>
    /// Stepping from PvPEnemyOrigPos by PvPEnemyRowLen moves 0.7 toward -x, and by PvPEnemyColLen
    /// moves 1 toward -z. For example, two row steps take x from 51.4 to 50.0.
    /// </summary>
    public static readonly Vector3 PvPEnemyOrigPos = new Vector3(51.4f, 0.1f, 1.3f);
    public static readonly Vector3 PvPEnemyRowLen = new Vector3(-0.7f, 0f, 0f);
    public static readonly Vector3 PvPEnemyColLen = new Vector3(0f, 0f, -1f);
    public static readonly int CoverAlpha = 120;
    /// <summary>
    /// Six rows of eight names, each row built on one element's name. The last row uses Light names
    /// up to column 3 and Heart names from column 4 on.
    /// </summary>
    public static readonly string[][] StarParticle = new string[][] { 
                                            new string[]{"Star1-3_Green","Star1-3_Green","Star1-3_Green","Star4_Green","Star5_Green","Star6-7_Green","Star6-7_Green","Star6-7_Green"},
                                            new string[]{"Star1-3_Fire","Star1-3_Fire","Star1-3_Fire","Star4_Fire","Star5_Fire","Star6-7_Fire","Star6-7_Fire","Star6-7_Fire"},
                                            new string[]{"Star1-3_Water","Star1-3_Water","Star1-3_Water","Star4_Water","Star5_Water","Star6-7_Water","Star6-7_Water","Star6-7_Water"},
                                            new string[]{"Star1-3_Dark","Star1-3_Dark","Star1-3_Dark","Star4_Dark","Star5_Dark","Star6-7_Dark","Star6-7_Dark","Star6-7_Dark"},
                                            new string[]{"Star1-3_Light","Star1-3_Light","Star1-3_Light","Star4_Light","Star5_Light","Star6-7_Light","Star6-7_Light","Star6-7_Light"},
                                            new string[]{"Star1-3_Light","Star1-3_Light","Star1-3_Light","Star4_Light","Star5_Heart","Star6_Heart","Star7_Heart","Star7_Heart"}
                                        };

    /// <summary>
    /// Same six by eight shape as StarParticle, but each column up to 6 has its own star number,
    /// and column 7 repeats Star7.
    /// </summary>
    public static readonly string[][] StarParticlePlayer = new string[][] { 
                                            new string[]{"Star1_Green","Star2_Green","Star3_Green","Star4_Green","Star5_Green","Star6_Green","Star7_Green","Star7_Green"},
                                            new string[]{"Star1_Fire","Star2_Fire","Star3_Fire","Star4_Fire","Star5_Fire","Star6_Fire","Star7_Fire","Star7_Fire"},
                                            new string[]{"Star1_Water","Star2_Water","Star3_Water","Star4_Water","Star5_Water","Star6_Water","Star7_Water","Star7_Water"},
                                            new string[]{"Star1_Dark","Star2_Dark","Star3_Dark","Star4_Dark","Star5_Dark","Star6_Dark","Star7_Dark","Star7_Dark"},
                                            new string[]{"Star1_Light","Star2_Light","Star3_Light","Star4_Light","Star5_Light","Star6_Light","Star7_Light","Star7_Light"},
                                            new string[]{"Star1_Light","Star2_Light","Star3_Light","Star4_Light","Star5_Heart","Star6_Heart","Star7_Heart","Star7_Heart"}
                                        };

    /// <summary>
    /// Ten rows of MaxCol (6) values. Every value lies in 1 to 6, the slots that PuzzleElementStr
    /// names Wood to Heart.
    /// </summary>
    public static readonly byte[][] NoviceTeachTable1 = new byte[][]{
        new byte[]{4,5,5,4,2,5},
        new byte[]{3,1,1,2,4,1},
        new byte[]{1,5,5,4,2,5},
        new byte[]{3,1,1,2,4,1},
        new byte[]{3,5,4,5,1,5},
        new byte[]{6,4,2,2,6,2},
        new byte[]{4,4,1,5,4,3},
        new byte[]{1,6,3,6,2,4},
        new byte[]{4,3,1,5,3,6},
        new byte[]{4,5,2,5,3,6}
    };

    public static readonly byte[][] NoviceTeachTable2 = new byte[][]{
        new byte[]{3,2,4,6,6,5},
            new byte[]{2,3,3,2,1,3},
            new byte[]{6,1,3,1,1,4},
            new byte[]{1,3,1,3,6,3},
            new byte[]{1,1,3,1,2,6},
            new byte[]{2,2,1,5,1,3},
            new byte[]{4,2,3,4,3,5},
            new byte[]{2,6,2,3,2,6},
            new byte[]{5,5,5,1,6,3},
            new byte[]{6,6,3,1,1,1}
    };
    public static readonly string[] AutoAtkBtnStr = new string[] { "FightWord_0001", "FightWord_0002" };
    /// <summary>
    /// Nine PvE steps, with TimeScale rising from 1 to 4.2 and the digit pairs ending at 5 0.
    /// </summary>
    public static readonly sSpeedBtnInfo[] mPvESpeedInfo = new sSpeedBtnInfo[]{
        new sSpeedBtnInfo(0,0,1,0,1f),
        new sSpeedBtnInfo(0,10,1,5,1.5f),
        new sSpeedBtnInfo(0,30,2,0,1.8f),
        new sSpeedBtnInfo(1,0,2,5,2.2f),
        new sSpeedBtnInfo(2,0,3,0,2.6f),
        new sSpeedBtnInfo(3,0,3,5,3f),
        new sSpeedBtnInfo(5,0,4,0,3.4f),
        new sSpeedBtnInfo(6,0,4,5,3.8f),
        new sSpeedBtnInfo(8,0,5,0,4.2f)
    };

    /// <summary>
    /// Six PvP steps, the same count as SpeedNumSpriteName, with TimeScale rising to 3.
    /// </summary>
    public static readonly sSpeedBtnInfo[] mPvPSpeedInfo = new sSpeedBtnInfo[]{
        new sSpeedBtnInfo(0,0,1,0,1f),
        new sSpeedBtnInfo(0,15,1,5,1.5f),
        new sSpeedBtnInfo(2,0,2,0,1.8f),
        new sSpeedBtnInfo(3,0,2,5,2.2f),
        new sSpeedBtnInfo(7,0,3,0,2.6f),
        new sSpeedBtnInfo(8,0,3,5,3f)
    }; 

    /// <summary>
    /// Slot 0 is empty; slots 1 to 5 name sprites 0002 to 0006.
    /// </summary>
    public static readonly string[] SpeedNumSpriteName = new string[] { string.Empty, "SpeedNum_0002", "SpeedNum_0003", "SpeedNum_0004", "SpeedNum_0005", "SpeedNum_0006"};

    /// <summary>
    /// Both tables hold six factors. Index 0 is 1 in each, and the boss value is equal or larger at
    /// every index.
    /// </summary>
    public static float[] BloodScale = new float[] {1,4f,2f,1.5f,1f,1f};
    public static float[] BossBloodScale = new float[] {1,8f,2.5f,2f,1f,1f};
    public static string DefBgSound = "BgSound/bgm_2";
    public static string DefRoomName = "Room1";

    /// <summary>
    /// Same 28-slot layout as EleName: slot 17 BigWood pairs with slot 1 Wood, and so on through
    /// slot 27 BigRand and slot 11 Rand.
    /// </summary>
    public static string[] PuzzleElementStr = new string[] {"None","Wood","Fire","Water","Dark","Bright","Heart","Shu","Wei","Wu","Other","Rand",String.Empty,String.Empty,String.Empty,String.Empty,String.Empty
    ,"BigWood","BigFire","BigWater","BigDark","BigBright","BigHeart","SmallShu","SmallWei","SmallWu","SmallOther","BigRand"};
	
    #endregion
    
    #region 婀濬場楷
    public static float GetEleFlickerTime()
    {
        // Unity's float Random.Range includes both ends, so each call returns a fresh value from 6
        // to 10.
        return UnityEngine.Random.Range(6f, 10f);
    }
    #endregion

    /// <summary>
    /// Output of LoadRoom: null while a load runs and after a failed one, otherwise the loaded room
    /// prefab.
    /// </summary>
    static public GameObject mBundleRoom = null;
    /// <summary>
    /// Iterator coroutine, so it must be run through StartCoroutine or yielded from another
    /// coroutine; a plain call runs none of its body.
    /// </summary>
    static public IEnumerator LoadRoom(string iRoomStr)
    {
        // Cleared first so a caller never sees the previous room after this load fails.
        mBundleRoom = null;
        WWW aWWW = null;
        bool mSuccess = false;
        string aFilePath = string.Empty;

        string iHDString;
        // Suffix for the HD build of a room, chosen from the CSystem flag; when it is empty, the
        // same paths name the plain bundle.
        if (CSystem.cIsRoomHDType)
        {
            iHDString = "_HD";
        }
        else
        {
            iHDString = string.Empty;
        }

		// First of four attempts, tried in order: HD in the save folder, HD in the bundled assets,
		// then the same two without the suffix. With iRoomStr Room1 and HD on, this path ends in
		// Room1_HD.unity3d.
		aFilePath = "file://" + CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/" + iRoomStr + iHDString + ".unity3d";
		// mSuccess gates each later attempt, so the first bundle that loads wins and the rest are
		// skipped. IsFileExist returns true, so the flag is the only gate.
		if (!mSuccess && IsFileExist(aFilePath))
		{
			aWWW = new WWW(aFilePath);
			// Yielding the WWW suspends the coroutine until the download finishes.
			yield return aWWW;
			
			// Only a null or empty error string counts as success; otherwise the error is logged,
			// the request is disposed and the next path is tried.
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

        // Second attempt reads the copy under BundleBaseURL in its Room folder.
        aFilePath = BundleBaseURL + "Room/" + iRoomStr + iHDString + ".unity3d";
        if (!mSuccess && IsFileExist(aFilePath))
        {
			aFilePath = BundleBaseURL + "Room/" + iRoomStr + iHDString + ".unity3d";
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

		// The third and fourth attempts drop the HD suffix, so with HD on, the plain room is still
		// tried when no HD bundle loads.
		aFilePath = "file://" + CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/" + iRoomStr + ".unity3d";
		if (!mSuccess && IsFileExist(aFilePath))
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

		aFilePath = BundleBaseURL + "Room/" + iRoomStr + ".unity3d";
		if (!mSuccess && IsFileExist(aFilePath))
		{
			aFilePath = BundleBaseURL + "Room/" + iRoomStr + ".unity3d";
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

		// No attempt succeeded, so mBundleRoom stays null and the coroutine ends here.
		if (!mSuccess)
        {
            Debug.Log("Load " + iRoomStr + " Error");
            yield break;
        }

		// Any exception while loading or replacing shaders sets the result back to null and is
		// logged with the room name; the bundle is still unloaded below.
		try
		{
			// The asset is looked up by the name iRoomStr, and the as cast gives null rather than
			// throwing when the result is not a GameObject.
			mBundleRoom = aWWW.assetBundle.Load(iRoomStr, typeof(GameObject)) as GameObject;
            // Editor only: each material whose shader name contains custom in any case, or the
            // second marker matched case-sensitively, gets the shader the editor finds under the
            // same name. Root renderers come first, then children including inactive ones, then
            // particle and skinned renderers.
            if (Application.isEditor)
            {
                MeshRenderer[] aRAy = mBundleRoom.GetComponents<MeshRenderer>();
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

                // Passing true includes inactive children, so hidden parts of the room get their
                // shaders replaced too.
                aRAy = mBundleRoom.GetComponentsInChildren<MeshRenderer>(true);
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

                ParticleRenderer[] aPRay = mBundleRoom.GetComponentsInChildren<ParticleRenderer>(true);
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

                SkinnedMeshRenderer[] aSRenders = mBundleRoom.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (SkinnedMeshRenderer aR in aSRenders)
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
			mBundleRoom = null;
			Debug.Log(iRoomStr + "  " + e);
		}

        // Unload(false) frees the bundle but keeps objects already loaded from it, so mBundleRoom
        // stays usable after the WWW is disposed.
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
    }

    #region 曝痾坌NAndroid
    /// <summary>
    /// Returns true for any path, so LoadRoom attempts every candidate until one loads.
    /// </summary>
    private static bool IsFileExist(string iPath)
    {
        return true;
    } 
    #endregion
    /// <summary>
    /// Outside the editor, the jar:file URL points into the assets/Android folder inside the
    /// application package. In the editor, it points at StreamingAssets/Android under the data
    /// path. Either way it ends with a slash, so callers append a folder such as Room/.
    /// </summary>
    public static string BundleBaseURL
    {
        get
        {
            if (!Application.isEditor)
                return "jar:file://" + Application.dataPath + "!/assets/Android/";
            else
                return "file://" + Application.dataPath + "/StreamingAssets/Android/";
        }
    }

    /// <summary>
    /// Extension on ePuzzleCamp: Shu, Wei, Wu and Other map to the element of the same name, and
    /// any other value, including one outside the enum, gives None.
    /// </summary>
    public static ePuzzleElement ToEPuzzleElement(this ePuzzleCamp iCamp)
    {
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return ePuzzleElement.Shu;
            case ePuzzleCamp.Wei:
                return ePuzzleElement.Wei;
            case ePuzzleCamp.Wu:
                return ePuzzleElement.Wu;
            case ePuzzleCamp.Other:
                return ePuzzleElement.Other;
            default:
                return ePuzzleElement.None;
        }
    }
    public static ePuzzleElement ToOrigElement(this ePuzzleElement iEle)
    {
        // Convert.ToByte("1111", 2) is 15, so the mask keeps the low four bits and drops anything
        // from 16 up. For example, 17 becomes 1 and 27 becomes 11, the offset between the Big and
        // plain slots in PuzzleElementStr.
        int aOrigValue = (byte)iEle & Convert.ToByte("1111", 2);
        return (ePuzzleElement)aOrigValue;
    }
}
