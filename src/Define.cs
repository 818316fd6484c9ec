using UnityEngine;

// Recommond folded :
// ctrl + M + A : collapse level
// ctrl + M + M : collapse/expand current
// ctrl + M + O : collapse
// ctrl + M + P : expand
// ctrl + M + L : toggle
// ctrl + M + 1 - 8 : coll level 1 - 8

public class Define : MonoBehaviour
{
	/// <summary>
	/// General status values shared by several systems.
	/// </summary>
	public const int ERROR 		= -1;
	public const int NORMAL 	= 0;
	public const int IN_ACTIVE 	= 1;
	public const int PASS 		= 2;
	public const int CUT		= 3;

//.Direction.........................
	public const int MIDDLE = 0;
	/// <summary>
	/// The sign of the horizontal direction; it is multiplied by speed to give velocity.
	/// </summary>
	public const int LEFT 	= -1;
	public const int RIGHT 	= 1;
//.........................Direction

//.SceneFadeIn.Out...................
	public const int FADE_IN 	= 1;
	public const int FADE_OUT 	= 2;
//...................SceneFadeIn.Out

//.DoorType..........................
	public const int LOCKED 	= -1;
	public const int WOOD_DOOR 	= 0;
	public const int STAIRS 	= 1;
//..........................DoorType

//.String............................
	public const string FIRST_FRAME = "01";
//..........................String

//.Animation.Define..................
	public const int STAND      = 0;
	/// <summary>
	/// IDs of 100 and above are only requested states that never become animation IDs. Each lines
	/// up with the clip it leads to: 108 → 8, 109 → 9, 110 → 10.
	/// </summary>
	public const int STAND_MOVE = 100;
	public const int BREATH     = 1;
	public const int LOOK_AROUND= 2;
	public const int RUN        = 3;
	public const int TIPSY      = 4;
	public const int SLOW_RUN   = 5;
	public const int WALK       = 6;
	public const int WALK_TURN  = 7;
	public const int TURN       = 8;
	public const int OPEN_DOOR  = 108;
	public const int SEARCH     = 208;
	public const int TURN_BACK  = 9;
	public const int CLOSE_DOOR = 109;
	public const int HAND_LIGHT_ON  = 10;
	public const int HAND_LIGHT_OFF = 11;
	public const int LIGHT_ONOFF_SWITCH = 110;
	public const int RUN_TURN       = 12;
	public const int GET_DOWN       = 13;
	public const int STAND_UP_BACK  = 14;
	public const int STAND_UP_FRONT = 15;
	public const int WALK_HURT      = 16;
	public const int RUN_HURT       = 17;
	public const int TIRED          = 18;
	public const int DEATH          = 20;
//...............Animation.Define
}

/// <summary>
/// Active states compared with GlobalData.g_iActiveState; each stands for a Define ID where one
/// exists.
/// </summary>
public enum EnumActiveState
{
	eIdle			= Define.STAND,
	eFrontRight		= 21,
	eFrontLeft		= 22,
	eGoingOut		= Define.OPEN_DOOR,
	eMonitorGame	= 300,
}
