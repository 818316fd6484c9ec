/*
 * Controls a light carried beside the player: it follows the player, sweeps across them on a turn,
 * ramps up when switched on and flickers once fully lit. Each frame LightMove runs first to start
 * or advance a horizontal sweep. LightSwitch then ramps the light, flickers it through CandleSwing
 * only when no sweep is active, or zeroes it through CandleOff. The ramp value and the on/off flag
 * live in GlobalData, where other light scripts also use them.
 */
using UnityEngine;

public class CandleOnHand : MonoBehaviour
{
    [SerializeField]
    private float[] m_fSwingX;
    [SerializeField]
    private float[] m_fSwingY;
    [SerializeField]
    private float[] m_fLightRange;
    [SerializeField]
    private float[] m_fLightIntensity;
    [SerializeField]
    private int m_iSwingFerequency = 4;
    /// <summary>
    /// These are horizontal offsets from the player's x: left is minus the hand-light range and
    /// right is plus it. m_fLightMoveX holds the current offset and starts at the left one.
    /// </summary>
    private float m_fLightMoveLeft = -GlobalData.g_cHandLightMoveRange;
    private float m_fLightMoveRight = GlobalData.g_cHandLightMoveRange;
    private float m_fLightMoveStep = 0.1f;
    private float m_fLightMoveX = -GlobalData.g_cHandLightMoveRange;
    private Light myLight;
    private Player myPlayer;

    private int m_iSwingTimeCount;
    private float m_fDistanceX;
    private float m_fDistanceY;
    private float m_fLightMoveDirection;
    private float m_fLastLightMoveDirection;
    /// <summary>
    /// True while a sweep is in progress; it blocks new sweeps and suppresses the flicker in
    /// LightSwitch.
    /// </summary>
    private bool m_bLightMove;

    // Use this for initialization
    void Start()
    {
        LightInit();
    }
    // Update is called once per frame
    void Update()
    {
        LightMove();
        LightSwitch();
    }

    /// <summary>
    /// Light初期化
    /// </summary>
    void LightInit()
    {
        myLight = GetComponent<Light>();
        // HandPositionInit below and every later positioning step read myPlayer.transform, so this
        // lookup must come first.
        myPlayer = FindObjectOfType<Player>();
        m_iSwingTimeCount = 0;
        m_fDistanceX = Mathf.Abs(GlobalData.g_cHandLightPlayerDistanceX);
        m_fDistanceY = Mathf.Abs(GlobalData.g_cHandLightPlayerDistanceY);
        m_bLightMove = false;
        HandPositionInit();
    }

    /// <summary>
    /// ライト位置初期化
    /// </summary>
    void HandPositionInit()
    {
        // Facing comes from the scale: an x scale of 1 or more picks the left offset and -1 or
        // less picks the right. A scale strictly between them keeps the previous offset, and only
        // x is moved.
        if (myPlayer.transform.localScale.x >= 1)
        {
            m_fLightMoveX = m_fLightMoveLeft;
        }
        if (myPlayer.transform.localScale.x <= -1)
        {
            m_fLightMoveX = m_fLightMoveRight;
        }
        Vector3 pos = new Vector3(myPlayer.transform.position.x + m_fLightMoveX
            , transform.position.y, transform.position.z);
        transform.position = pos;
    }

    /// <summary>
    /// ランタンを揺らす
    /// </summary>
    void CandleSwing()
    {
        if (m_iSwingTimeCount >= m_iSwingFerequency)
        {
            m_iSwingTimeCount = 0;
            float swingX = Random.Range(m_fSwingX[0], m_fSwingX[1]);
            float swingY = Random.Range(m_fSwingY[0], m_fSwingY[1]);
            float lightRange = Random.Range(m_fLightRange[0], m_fLightRange[1]);
            float lightIntensity = Random.Range(m_fLightIntensity[0], m_fLightIntensity[1]);
            // In the two front-facing states both rolled values are lowered by 2, so a roll of 6
            // becomes 4.
            if (GlobalData.g_iActiveState == (int)EnumActiveState.eFrontRight ||
                GlobalData.g_iActiveState == (int)EnumActiveState.eFrontLeft)
            {
                lightRange -= 2;
                lightIntensity -= 2;
            }
            // Here facing is split at 0 rather than at ±1. A non-negative scale puts the light
            // m_fDistanceX left of the player, a negative one puts it to the right, both
            // m_fDistanceY above, plus the random swing.
            if (myPlayer.transform.localScale.x >= 0)
            {
                Vector3 pos = new Vector3(myPlayer.transform.position.x - m_fDistanceX + swingX,
                  myPlayer.transform.position.y + m_fDistanceY + swingY, transform.position.z);
                transform.position = pos;
            }
            else
            {
                Vector3 pos = new Vector3(myPlayer.transform.position.x + m_fDistanceX + swingX,
                   myPlayer.transform.position.y + m_fDistanceY + swingY, transform.position.z);
                transform.position = pos;
            }

            myLight.range = lightRange;
            myLight.intensity = lightIntensity;
        }
        else m_iSwingTimeCount++;
    }

    /// <summary>
    /// ライトを消す
    /// </summary>
    void CandleOff()
    {
        myLight.range = 0f;
        myLight.intensity = 0f;
        // On every frame the light is off, its x is reset to the side offset chosen from the
        // player's facing.
        HandPositionInit();
    }

    /// <summary>
    /// ライトの移動
    /// </summary>
    void LightMove()
    {
        // A sweep can only start in idle or RUN_TURN with a direction to sweep to, and only once
        // per direction until the state leaves idle and RUN_TURN.
        if (GlobalData.g_iActiveState == (int)EnumActiveState.eIdle ||
            GlobalData.g_iActiveState == Define.RUN_TURN)
        {
            if (GlobalData.g_bHandLightOn && !m_bLightMove && GlobalData.g_iDirection != Define.MIDDLE &&
                GlobalData.g_iDirection != m_fLastLightMoveDirection)
            {
                m_bLightMove = true;
                m_fLastLightMoveDirection = GlobalData.g_iDirection;
                m_fLightMoveDirection = GlobalData.g_iDirection;
                // The sweep starts on the side opposite its direction: LEFT places the light at
                // the right offset so it then travels left, and RIGHT does the reverse.
                if (m_fLightMoveDirection == Define.LEFT)
                {
                    m_fLightMoveX = m_fLightMoveRight;
                }
                if (m_fLightMoveDirection == Define.RIGHT)
                {
                    m_fLightMoveX = m_fLightMoveLeft;
                }
                Vector3 pos = new Vector3(myPlayer.transform.position.x + m_fLightMoveX
                    , transform.position.y, transform.position.z);
                transform.position = pos;
            }
        }
        else m_fLastLightMoveDirection = Define.MIDDLE;
        // This block also runs in the frame a sweep starts, so the first 0.1 step is taken at
        // once. With a move range of 1, going from +1 to -1 takes about 20 steps, and the offset
        // is clamped exactly to the far bound when the sweep ends.
        if (m_bLightMove)
        {
            if (m_fLightMoveDirection == Define.LEFT)
            {
                if (m_fLightMoveX <= m_fLightMoveLeft)
                {
                    m_fLightMoveX = m_fLightMoveLeft;
                    m_fLightMoveDirection = Define.MIDDLE;
                    m_bLightMove = false;
                }
                else m_fLightMoveX -= m_fLightMoveStep;
                Vector3 pos = new Vector3(myPlayer.transform.position.x + m_fLightMoveX
                    , transform.position.y, transform.position.z);
                transform.position = pos;
            }
            if (m_fLightMoveDirection == Define.RIGHT)
            {
                if (m_fLightMoveX >= m_fLightMoveRight)
                {
                    m_fLightMoveX = m_fLightMoveRight;
                    m_fLightMoveDirection = Define.MIDDLE;
                    m_bLightMove = false;
                }
                else m_fLightMoveX += m_fLightMoveStep;
                Vector3 pos = new Vector3(myPlayer.transform.position.x + m_fLightMoveX
                    , transform.position.y, transform.position.z);
                transform.position = pos;
            }
        }

    }

    /// <summary>
    /// ライトのスイッチ
    /// </summary>
    void LightSwitch()
    {
        if (GlobalData.g_bHandLightOn)
        {
            // While the shared step is below the target, range and intensity both equal the step,
            // which rises by g_cHandLightingUpSpeed each frame.
            if (GlobalData.g_fHandLightingUpStep < GlobalData.g_cHandLightItensity)
            {
                GlobalData.g_fHandLightingUpStep += GlobalData.g_cHandLightingUpSpeed;
                myLight.range = GlobalData.g_fHandLightingUpStep;
                myLight.intensity = GlobalData.g_fHandLightingUpStep;
            }
            else
            {
                // Once the target is reached, the step is set to 8.1 and the light is handed to
                // CandleSwing. During a sweep, range and intensity instead stay at their last
                // values.
                GlobalData.g_fHandLightingUpStep = 8.1f;
                if (!m_bLightMove) CandleSwing();
            }
        }
        else
        {
            // Resetting the shared step makes the next switch-on ramp up from 0 again.
            GlobalData.g_fHandLightingUpStep = 0f;
            CandleOff();
        }
    }
}
