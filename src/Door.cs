/*
 * Shows a door sprite only while something is inside its trigger and, once it is fully shown, lets
 * the E key send the player through. Trigger enter and exit set m_iFadeInOut, and Update steps the
 * alpha by m_fFadeSpeed each frame. When the fade-in completes, the state becomes 3 and EnterDoor
 * is polled every frame. Entering either switches to the monitor game or passes the target scene,
 * player x and facing to GlobalData and SceneJumper, then sets the going-out state.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    private int m_iDoorID;
    [SerializeField]
    private int m_iDoorType;
    [SerializeField]
    private float m_fPlayerX;
    [SerializeField]
    private float m_fPlayerScale;
    [SerializeField]
    private int m_iSceneID;
    [SerializeField]
    private bool m_bGoInside;
    private SpriteRenderer m_spDoor;
    private float m_fFadeOpacity = 1f;
    private float m_fFadeSpeed = 0.1f;

    private SceneJumper mySceneJumper;
    private Player myPlayer;
    private AudioSource myAudioSource;
    private GameStatus myGameStatus;

    private int m_iFadeInOut;
    private float m_fAlpha;

    // Use this for initialization
    void Start()
    {
        DoorInit();
    }
    // Update is called once per frame
    void Update()
    {
        UpdateDoorState();
    }

    /// <summary>
    /// Door初期化
    /// </summary>
    void DoorInit()
    {
        m_spDoor = GetComponent<SpriteRenderer>();
        // m_fAlpha starts at 0, so the door stays invisible until its first fade-in.
        m_spDoor.color = new Color(1f, 1f, 1f, m_fAlpha);
        mySceneJumper = FindObjectOfType<SceneJumper>();
        myPlayer = FindObjectOfType<Player>();
        myAudioSource = GetComponent<AudioSource>();
        myGameStatus = FindObjectOfType<GameStatus>();
    }

    /// <summary>
    /// Doorの状態をupdate
    /// </summary>
    void UpdateDoorState()
    {
        switch (m_iFadeInOut)
        {
            case Define.FADE_IN:
                FadeIn();
                break;
            case Define.FADE_OUT:
                FadeOut();
                break;
        }

        // This check comes after the switch, so the frame that finishes the fade-in already
        // accepts the key.
        if (m_iFadeInOut == 3)
        {
            EnterDoor();
        }
    }

    /// <summary>
    /// Doorを表示
    /// </summary>
    void FadeIn()
    {
        // A renderer without a sprite skips the fade and jumps straight to the end state. Starting
        // from 0, about ten steps of 0.1 reach the opacity of 1, give or take float rounding,
        // before the state changes.
        if (m_fAlpha >= m_fFadeOpacity ||
            !m_spDoor.sprite)
        {
            m_fAlpha = m_fFadeOpacity;
            m_iFadeInOut = 3;
        }
        else m_fAlpha += m_fFadeSpeed;
        m_spDoor.color = new Color(1f, 1f, 1f, m_fAlpha);
    }

    /// <summary>
    /// Doorを非表示
    /// </summary>
    void FadeOut()
    {
        if (m_fAlpha <= 0f ||
            !m_spDoor.sprite)
        {
            m_fAlpha = 0f;
            m_iFadeInOut = Define.NORMAL;
        }
        else m_fAlpha -= m_fFadeSpeed;
        m_spDoor.color = new Color(1f, 1f, 1f, m_fAlpha);
    }

    /// <summary>
    /// Doorに入る
    /// </summary>
    void EnterDoor()
    {
        // Input counts only on the frame E goes down and only while GameStatus.SpecialStatements
        // returns true.
        if (Input.GetKeyDown(KeyCode.E) &&
            myGameStatus.SpecialStatements())
        {
            myAudioSource.Play();
            if (m_iSceneID == -1)
            {
                GlobalData.g_iActiveState = (int)EnumActiveState.eMonitorGame;
            }
            else
            {
                GlobalData.g_iCurrentDoorType = m_iDoorType;
                GlobalData.g_iNextScene = m_iSceneID;
                GlobalData.g_bGoInside = m_bGoInside;
                mySceneJumper.SetPlayerPosition(m_fPlayerX);
                // A configured scale of 0 means the player keeps its current facing after the
                // jump.
                if (m_fPlayerScale == 0) mySceneJumper.SetPlayerScale(myPlayer.transform.localScale.x);
                else mySceneJumper.SetPlayerScale(m_fPlayerScale);
                GlobalData.g_iActiveState = (int)EnumActiveState.eGoingOut;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        m_iFadeInOut = Define.FADE_IN;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        m_iFadeInOut = Define.FADE_OUT;
    }
}
