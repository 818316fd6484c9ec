/*
 * Keeps one GameStatus alive across scene loads and turns keyboard input into requests written to
 * GlobalData, mainly g_iActiveState, which Player's per-frame state machine then acts on. Awake
 * removes duplicates, Start fixes the frame rate, and Update polls the keys each frame. Most keys
 * are gated by SpecialStatements, so they cannot interrupt turns, doors, hurts, getting down or
 * the light switch. HPUpdate writes the HP text and relies on Player.PlayerInit having found
 * g_textHP first.
 */
using UnityEngine;

public class GameStatus : MonoBehaviour 
{
	private bool m_bSceneChange = true;

    private void Awake() 
    {
        // The count includes this object, so an instance that arrives with a newly loaded scene
        // destroys itself and the first one keeps running.
        int iGameSessionCount = FindObjectsOfType<GameStatus>().Length;
		if(iGameSessionCount > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start() 
    {
        // 30 fps matches the frame counts noted beside the GlobalData animation times, e.g. 24
        // frames / 30 = 0.8 s for a run cycle.
        Application.targetFrameRate = GlobalData.c_iFPS;
    }

    void Update() 
    {
	    KeyEventMonitor();
    }

    public void ResetGame()
    {
        Destroy(gameObject);
    }

	//..................................
	public bool SpecialStatements()
    {
        // True means the player is in a state that may take a new key request, such as standing,
        // breathing, walking, running or tired.
        if(GlobalData.g_iActiveState != Define.TIPSY &&
            GlobalData.g_iActiveState != Define.DEATH &&
            GlobalData.g_iActiveState != Define.LIGHT_ONOFF_SWITCH &&
            GlobalData.g_iActiveState != Define.OPEN_DOOR && 
            GlobalData.g_iActiveState != Define.CLOSE_DOOR && 
            GlobalData.g_iActiveState != Define.WALK_TURN && 
            GlobalData.g_iActiveState != Define.RUN_TURN && 
            GlobalData.g_iActiveState != Define.WALK_HURT && 
            GlobalData.g_iActiveState != Define.RUN_HURT && 
            GlobalData.g_iActiveState != Define.TURN && 
            GlobalData.g_iActiveState != Define.TURN_BACK && 
            GlobalData.g_iActiveState != Define.GET_DOWN && 
            GlobalData.g_iActiveState != Define.STAND_UP_BACK && 
            GlobalData.g_iActiveState != Define.STAND_UP_FRONT)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void HPUpdate()
    {
        GlobalData.g_textHP.text =
            "" + GlobalData.g_iPlayerHP +
            " / " + GlobalData.g_cHPMax;
    }
    //..................................

    void KeyEventMonitor()
    {
		if(Input.GetKeyDown(KeyCode.LeftShift))
        {
            GlobalData.g_bWalking = false;
        }
        if(Input.GetKeyUp(KeyCode.LeftShift))
        {
            GlobalData.g_bWalking = true;
        }
        
        if(Input.GetKeyDown(KeyCode.F) && SpecialStatements())
        {
            GlobalData.g_iActiveState = Define.LIGHT_ONOFF_SWITCH;
            // Relighting an empty candle refills it to the maximum before Player plays the
            // light-on animation.
            if(GlobalData.g_iCandleCP <= 0)
            {
                GlobalData.g_iCandleCP = GlobalData.g_cCPMax;
            }
        }
        if(Input.GetKeyDown(KeyCode.C) && SpecialStatements())
        {
            GlobalData.g_iActiveState = Define.GET_DOWN;
        }
        if(Input.GetKeyDown(KeyCode.X) && SpecialStatements())
        {
            GlobalData.g_iActiveState = Define.TURN;
        }
        if(Input.GetKeyDown(KeyCode.K) && SpecialStatements())
        {
            GlobalData.g_iPlayerHP = 0;
            HPUpdate();
            GlobalData.g_iActiveState = Define.DEATH;
        }
        // Revival works only from death; Player's DEATH case returns to the stand animation once
        // the 40-frame death time has passed.
        if(Input.GetKeyDown(KeyCode.R) && GlobalData.g_iActiveState == Define.DEATH)
        {
            GlobalData.g_iPlayerHP = GlobalData.g_cHPMax;
            HPUpdate();
            GlobalData.g_iActiveState = Define.STAND;
        }
        if(Input.GetKeyDown(KeyCode.H) && SpecialStatements())
        {
            // HP is not clamped here: with 100 HP and a loss of 20, the fifth hit reaches 0 and
            // the hurt animation then ends in death.
            GlobalData.g_iPlayerHP -= GlobalData.g_cHPLoss;
            HPUpdate();
            if(GlobalData.g_bWalking)
            {
                GlobalData.g_iActiveState = Define.WALK_HURT;
            }
            else
            {
                GlobalData.g_iActiveState = Define.RUN_HURT;
            }
        }
    }
}
