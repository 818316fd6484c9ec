using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared tuning constants and the game state carried between scenes through static fields.
/// </summary>
public class GlobalData : MonoBehaviour 
{
    public const int    c_iFPS                      = 30;
    public const float  c_fFPS                      = 30f;
    // Movement Speed
    public const float  c_fWalkSpeed                = 3.5f;
    public const float  c_fRunSpeed                 = 8f;
    public const float  c_fTipsySpeed               = 6f;
    public const float  c_fSlowRunSpeed             = 5f;
    // Time counting, some for keep animation in loop.
    public const float  c_fStandTime                = 0.6666667f;
    public const float  c_fBreathTime               = 0.93333334f;      // 28 frames
    public const float  c_fLookAroundTime           = 1.8333334f;       // 55 frames
    public const float  c_fRunTime                  = 0.8f;             // 24 frames
    public const float  c_fRunTurnTime              = 0.33333334f;      // 10 frames
    public const float  c_fRunHurtTime              = 1.4666667f;       // 44 frames
    public const float  c_fTipsyTime                = 1.0666667f;       // 32 frames
    public const float  c_fSlowRunTime              = 1.0666667f;       // 32 frames
    public const float  c_fWalkTime                 = 1.1f;             // 33 frames
    public const float  c_fWalkTurnTime             = 0.4f;             // 12 frames
    public const float  c_fWalkHurtTime             = 0.6f;             // 18 frames
    public const float  c_fTurnTime                 = 0.5f;             // 15 frames
    public const float  c_fTurnBackTime             = 0.36666667f;      // 11 frames
    public const float  c_fHandLightOnTime          = 1.2f;             // 36 frames
    public const float  c_fHandLightOffTime         = 0.93333334f;      // 28 frames
    public const float  c_fGetDownTime              = 0.6666667f;       // 20 frames
    public const float  c_fStandUpTime              = 0.46666667f;      // 14 frames
    public const float  c_fTiredTime                = 1f;               // 30 frames
    public const float  c_fDeathTime                = 1.3333334f;       // 40 frames
    // Frequency : 1 / iterval = action per second | * c_iFPS = action per time.
    public const int    c_iFrequencyInterval        = 4;
    /// <summary>
    /// Used as a minimum of idle seconds; Player draws a random value from [4, 8).
    /// </summary>
    public const int    c_iLookingAroundFrequency   = c_iFrequencyInterval;
    public const int    c_iTipsyFrequency           = 3;
    // HandLight light start time ratio.
    public const float  g_cHandLightOnRatio         = 5f / 9f;
    public const float  g_cHandLightOffRatio        = 3f / 7f;

    public const float  g_cHandLightingUpSpeed      = 0.2f;
    public const float  g_cHandLightMoveRange       = 1.2f;
    public const float  g_cHandLightItensity        = 8f;
    public const float  g_cHandLightPlayerDistanceX = 1.2f;
    public const float  g_cHandLightPlayerDistanceY = -0.15f;

    public const float  g_cWalkVolume               = 0.05f;
    public const float  g_cRunVolume                = 0.10f;
    public const float  g_cHandLightOnOffVolume     = 0.2f;
    public const int    g_cHPLoss                   = 20;
    /// <summary>
    /// Applied once per second, both as the running drain and as the resting regeneration.
    /// </summary>
    public const int    g_cMPLoss                   = 4;
    public const int    g_cCPLoss                   = 10;
    public const int    g_cHPMax                    = 100;
    public const int    g_cMPMax                    = 80;
    public const int    g_cCPMax                    = 100;

	public static Text[] g_textPlayerAttributes;
	public static Text g_textHP;
	public static Text g_textMP;
	public static Text g_textCP;

	//.System............................
	public static int g_iResolution = 6;
//...........................System

//.Player............................
	// Init
	public static float g_fPlayerX = 0f;
	public static float g_fPlayerScaleX = 1.0f;

	// Movement
	public static bool g_bWalking = true;
	public static int g_iDirection = 0;                     // 0 : stand, 1 : right, -1 : left

	// Animation
	public static int g_iActiveState = 0;      // 0: stand, 1: breathe, 2: look around, 3: run,
								// 4: tipsy, 5: slow run, 6: walk, 7: walk turn,
								// 8: turn around, 9 : turn back, 10: hand light on,
								// 11: hand light off, 12: run turn, 13: get down,
								// 14: stand up back, 15: stand up front,
								// 16: walk hurt, 17: run hurt, 18: tired, 20: death

	// Hand light.
	public static bool g_bHandLightOn = false;
	public static float g_fHandLightingUpStep = 0f;

	// Player HP, MP
	public static int g_iPlayerHP = g_cHPMax;
	public static bool g_bTired = false;
	/// <summary>
	/// Starts at g_cMPMax. MPUpdate clamps it at 0.
	/// </summary>
	public static int g_iPlayerMP = g_cMPMax;

	// Candle consumption.
	public static int g_iCandleCP = g_cCPMax;
//................................Player

//.SceneJumper.Door..................
	public static int g_iCurrentDoorType = 0;
//...............................Door

//.Scene.............................
	public static int g_iNextScene = 0;
	public static bool g_bGoInside = false;
//.............................Scene	
}
