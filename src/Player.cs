/*
 * Drives the player each frame through a state machine with two keys: m_iAnimationID, the
 * animation actually playing, and GlobalData.g_iActiveState, the shared requested state that
 * GameStatus and SceneJumper also write. Update first runs TimeCounting for the once-per-second MP
 * and candle ticks, then AnimationPlay, which advances or ends the current animation using timers
 * reset by SwitchAnimation. Only in free states does it then read movement input. Requests such as
 * light switch, death, get down, door or turn are mostly picked up from the stand animation: other
 * animations first fall back to stand through TransferToStand. PlayerInit restores position and
 * facing saved in GlobalData before a scene load, and finds the HP, MP and CP texts by object
 * name.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;


public class Player : MonoBehaviour
{
    /// <summary>
    /// Found in the scene at init; door and turn endings call its LoadScene to start the fade-out
    /// to the next scene.
    /// </summary>
    private SceneJumper mySceneJumper;
    /// <summary>
    /// Windows user32 import, used by PlayerInit to send a synthetic key event.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "keybd_event")]
    public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

    private Rigidbody2D myRigidBody;
    private SpriteRenderer mySprite;
    private Animator myAnimator;

    // Handflash SE
    [SerializeField] AudioClip m_acWalk;
    [SerializeField] AudioClip m_acRun;
    [SerializeField] AudioClip m_acCandleOn;
    [SerializeField] AudioClip m_acCandleOff;
    AudioSource myAudioSource;

//----------------------------------------------------------------------------
    private int m_iSecond;
    /// <summary>
    /// Reset to 0 each time it reaches one second, so any overshoot past 1 s is dropped rather than
    /// carried over.
    /// </summary>
    private float m_fTimeCount;

    /// <summary>
    /// Time spent in the current animation; SwitchAnimation zeroes it and only AnimationTimeJudge
    /// advances it, so each case must call that once per frame to keep time.
    /// </summary>
    private float m_fAnimationTimeCount;
    /// <summary>
    /// The animation being played and sent to the Animator; it can differ from g_iActiveState,
    /// which holds the requested state.
    /// </summary>
    private int m_iAnimationID;
    /// <summary>
    /// Marks a pending interruption of a looping animation; the walk, run and stand cases clear it
    /// once the sprite shows the frame named Define.FIRST_FRAME, and while it is set Update skips
    /// FlipSprite.
    /// </summary>
    private bool m_bAnimationCut;
    
    /// <summary>
    /// Changes as a run cycles through full run, tipsy and slow run speeds.
    /// </summary>
    private float m_fRunSpeed;
    private float m_fWalkSpeed;
    private float m_fTurnSpeed;
    
    /// <summary>
    /// Facing sign taken from the negated velocity, so moving right gives -1; it is the value
    /// written into localScale.x when a turn applies.
    /// </summary>
    private float m_fCurrentDirection;
    private float m_fLastDirection;
    /// <summary>
    /// Set by FlipSprite and consumed once by the walk-turn or run-turn case, which then applies
    /// the new scale.
    /// </summary>
    private bool m_bDirectionChange;
    
    private Vector2 m_v2StopVelocity;

    // HandLight init
    private bool m_bHandLightInit = true;
//----------------------------------------------------------------------------

    void Start()
    {
        PlayerInit();
    }

    /// <summary>
    /// AnimationPlay runs before the switch, so a state it changes this frame is already seen
    /// below.
    /// </summary>
    void Update()
    {
        TimeCounting();
        AnimationPlay();

        switch(GlobalData.g_iActiveState)
        {
            case Define.STAND:      // Every skills that player can take next.
            case Define.BREATH:     // Player will have two chance to trans to
            case Define.LOOK_AROUND:// Walk or Run after Breath or LookAround.
            case Define.RUN:
            case Define.TIPSY:
            case Define.SLOW_RUN:
            case Define.WALK:
            case Define.STAND_MOVE:
                // Movement input is read only in these free states; MoveMonitor may start walk,
                // run or stand and change m_iAnimationID.
                MoveMonitor();
                // Sent again because MoveMonitor may have changed the animation after
                // SetAnimationParms ran inside AnimationPlay.
                myAnimator.SetInteger("AnimationID", m_iAnimationID);
                // While a cut is pending, no new turn is started, so a direction change cannot
                // begin in the middle of an interruption.
                if(!m_bAnimationCut) 
                {
                    FlipSprite();
                }
                break;
                
            case Define.RUN_HURT:
                // A run hurt keeps pushing the player along the last input direction at the slow-run
                // speed. With direction 0 the player stands still.
                myRigidBody.velocity = new Vector2(GlobalData.g_iDirection * GlobalData.c_fSlowRunSpeed, 0f);
                // The animation switch happens only on the first frame; later frames just keep the
                // velocity until the RUN_HURT animation case times out.
                if(m_iAnimationID != Define.RUN_HURT)
                {
                    SwitchAnimation(Define.RUN_HURT, false);
                    myAudioSource.Stop();
                }
                break;
        }       
    }

    void PlayerInit()
    {
        // Looked up once per scene; Player is created with each scene, so these references are
        // fresh after every load.
        mySceneJumper = FindObjectOfType<SceneJumper>();
        myRigidBody = GetComponent<Rigidbody2D>();
        mySprite = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
        myAudioSource = GetComponent<AudioSource>();

        // Values stored through SceneJumper.SetPlayerPosition and SetPlayerScale before the load
        // place the player at the matching door.
        transform.position = new Vector2(GlobalData.g_fPlayerX, transform.position.y);
        transform.localScale = new Vector3(
            GlobalData.g_fPlayerScaleX,
            1f,
            1f
        );

        m_fRunSpeed = GlobalData.c_fRunSpeed;
        m_fWalkSpeed = GlobalData.c_fWalkSpeed;
        // Both start equal to the restored facing, so walking in the facing direction does not
        // trigger a turn.
        m_fCurrentDirection = transform.localScale.x;
        m_fLastDirection = transform.localScale.x;
        m_bDirectionChange = false;
        m_v2StopVelocity = new Vector2(0f, 0f);

        // Every Text in the scene is scanned and matched by object name; a name that is absent
        // leaves the old static reference in place.
        GlobalData.g_textPlayerAttributes = FindObjectsOfType<Text>();
        for(int i = 0; i < GlobalData.g_textPlayerAttributes.Length; i++)
        {
            if(GlobalData.g_textPlayerAttributes[i].name == "HPValue")
            {
                GlobalData.g_textHP = GlobalData.g_textPlayerAttributes[i];
            }
            if(GlobalData.g_textPlayerAttributes[i].name == "MPValue")
            {
                GlobalData.g_textMP = GlobalData.g_textPlayerAttributes[i];
            }
            if(GlobalData.g_textPlayerAttributes[i].name == "CPValue")
            {
                GlobalData.g_textCP = GlobalData.g_textPlayerAttributes[i];
            }
        }
        // MP and CP are updated here because this class owns them; HP goes through the persistent
        // GameStatus, which must already exist in the scene.
        MPUpdate();
        CPUpdate();
        FindObjectOfType<GameStatus>().HPUpdate();

        // The synthetic Shift state follows the carried-over g_bWalking, so the Shift down and up
        // events that GameStatus reads line up with the flag after a scene load.
        if(!GlobalData.g_bWalking)
        {
            // Shift key down message.
            keybd_event(0x10, 0, 0x0000, 0);
        }
        else
        {
            // Shift key up message.
            keybd_event(0x10, 0, 0x0002, 0);
        }
    }

    /// <summary>
    /// Runs the once-per-second resource ticks. Running states drain 4 MP per second, so a full 80
    /// MP lasts 20 seconds before MPUpdate forces tiredness; any other state regains 4 per second
    /// up to 80. A lit candle loses 10 CP per second, so 100 CP lasts 10 seconds.
    /// </summary>
    void TimeCounting()
    {
        m_fTimeCount += Time.deltaTime;
        if(m_fTimeCount >= 1f)
        {
            if(GlobalData.g_iActiveState == Define.RUN ||
                GlobalData.g_iActiveState == Define.SLOW_RUN ||
                GlobalData.g_iActiveState == Define.TIPSY ||
                GlobalData.g_iActiveState == Define.RUN_TURN)
            {
                // The loss is skipped at 0, and MPUpdate then clamps the value and sets the tired
                // state.
                if(GlobalData.g_iPlayerMP > 0)
                {
                    GlobalData.g_iPlayerMP -= GlobalData.g_cMPLoss;
                }
                MPUpdate();
            }
            else
            {
                if(GlobalData.g_iPlayerMP < GlobalData.g_cMPMax)
                {
                    GlobalData.g_iPlayerMP += GlobalData.g_cMPLoss;
                }
                else
                {
                    // Since 80 is a multiple of 4, regeneration lands exactly on the maximum; this
                    // branch keeps it there.
                    GlobalData.g_iPlayerMP = GlobalData.g_cMPMax;
                }
                MPUpdate();
            }

            // CPUpdate is called only while the light is on, so an empty candle only requests a
            // switch when there is a flame to put out.
            if(GlobalData.g_bHandLightOn)
            {
                if(GlobalData.g_iCandleCP > 0)
                {
                    GlobalData.g_iCandleCP -= GlobalData.g_cCPLoss;
                    if(GlobalData.g_iCandleCP <= 0)
                    {
                        GlobalData.g_iCandleCP = 0;
                    }
                }
                CPUpdate();
            }

            m_iSecond++;
            m_fTimeCount = 0;
        }
    }

    /// <summary>
    /// Returns true on every frame once the time is reached, until SwitchAnimation resets the
    /// counter, so a case that does not switch keeps getting true.
    /// </summary>
    bool AnimationTimeJudge(float fAnimationTime)
    {
        m_fAnimationTimeCount += Time.deltaTime;
        if(m_fAnimationTimeCount >= fAnimationTime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void AnimationPlay()
    {
        switch(m_iAnimationID) 
        {
            case Define.STAND:
                // The same request toggles the light: HAND_LIGHT_OFF if it is lit, otherwise
                // HAND_LIGHT_ON, each with its sound.
                if(GlobalData.g_iActiveState == Define.LIGHT_ONOFF_SWITCH)
                {
                    myRigidBody.velocity = m_v2StopVelocity;
                    if(GlobalData.g_bHandLightOn)
                    {
                        SwitchAnimation(Define.HAND_LIGHT_OFF, false);
                        PlayPlayerSE(m_acCandleOff, false, GlobalData.g_cHandLightOnOffVolume);
                    }
                    else
                    {
                        SwitchAnimation(Define.HAND_LIGHT_ON, false);
                        PlayPlayerSE(m_acCandleOn, false, GlobalData.g_cHandLightOnOffVolume);
                    }
                }
                else if(GlobalData.g_iActiveState == Define.DEATH)
                {
                    myRigidBody.velocity = m_v2StopVelocity;
                    SwitchAnimation(Define.DEATH, false);
                    myAudioSource.Stop();
                }
                else if(GlobalData.g_iActiveState == Define.GET_DOWN)
                {
                    myRigidBody.velocity = m_v2StopVelocity;
                    SwitchAnimation(Define.GET_DOWN, false);
                    myAudioSource.Stop();
                }
                else if(GlobalData.g_iActiveState == Define.OPEN_DOOR)
                {
                    // The state moves to CLOSE_DOOR at once, so the empty CLOSE_DOOR branch below
                    // keeps the player still on later frames while SceneJumper fades out.
                    GlobalData.g_iActiveState = Define.CLOSE_DOOR;
                    myRigidBody.velocity = m_v2StopVelocity;
                    myAudioSource.Stop();

                    // Going inside plays a turn first, and the TURN case loads the scene when the
                    // turn ends; otherwise the fade-out starts right away.
                    if(GlobalData.g_bGoInside)
                    {
                        SwitchAnimation(Define.TURN, false);
                    }
                    else
                    {
                        mySceneJumper.LoadScene(GlobalData.g_iNextScene);
                    }
                }
                else if(GlobalData.g_iActiveState == Define.TURN) 
                {
                    // The state becomes TURN_BACK, which the TURN case reads at the end of the
                    // turn to chain the turn-back animation and then stand.
                    GlobalData.g_iActiveState = Define.TURN_BACK;
                    myRigidBody.velocity = m_v2StopVelocity;
                    myAudioSource.Stop();
                    
                    SwitchAnimation(Define.TURN, false);
                }
                else if(GlobalData.g_iActiveState == Define.CLOSE_DOOR)
                {
                }
                else if(GlobalData.g_iActiveState == Define.WALK_HURT)
                {
                    myRigidBody.velocity = m_v2StopVelocity;
                    SwitchAnimation(Define.WALK_HURT, false);
                    myAudioSource.Stop();
                }
                else
                {
                    if(m_bAnimationCut)
                    {
                        // The cut clears only when the animation loops back to its first frame, so
                        // FlipSprite stays blocked until a clean start.
                        if(mySprite.sprite.name == Define.FIRST_FRAME)
                        {
                            m_bAnimationCut = false;
                        }
                    }

                    // At the end of each 20-frame stand cycle, a random threshold from 4 to 7 is
                    // drawn (Random.Range with int bounds excludes the upper one). For example,
                    // after 5 idle seconds a draw of 4 or 5 starts a look-around and restarts the
                    // second count; otherwise a breath plays.
                    if(AnimationTimeJudge(GlobalData.c_fStandTime))
                    {
                        if(m_iSecond >= UnityEngine.Random.Range(GlobalData.c_iLookingAroundFrequency, GlobalData.c_iLookingAroundFrequency * 2))
                        {
                            GlobalData.g_iActiveState = Define.LOOK_AROUND;
                            SwitchAnimation(Define.LOOK_AROUND, true);
                        }
                        else
                        {
                            GlobalData.g_iActiveState = Define.BREATH;
                            SwitchAnimation(Define.BREATH, false);
                        }
                    }
                }
                break;

            case Define.BREATH:
                // A pending request switches to the stand animation here, and the STAND case
                // handles it on the next frame.
                if(!TransferToStand())
                {
                    if(AnimationTimeJudge(GlobalData.c_fBreathTime))
                    {
                        GlobalData.g_iActiveState = Define.STAND;
                        SwitchAnimation(Define.STAND, false);
                    }
                }
                break;

            case Define.LOOK_AROUND:
                if(!TransferToStand())
                {
                    if(AnimationTimeJudge(GlobalData.c_fLookAroundTime))
                    {
                        GlobalData.g_iActiveState = Define.STAND;
                        SwitchAnimation(Define.STAND, false);
                    }
                }
                break;

            case Define.RUN:
                if(!TransferToStand())
                {
                    if(m_bAnimationCut)
                    {
                        if(mySprite.sprite.name == Define.FIRST_FRAME)
                        {
                            m_bAnimationCut = false;
                        }
                    }

                    // At the end of each 24-frame run cycle, a threshold from 3 to 6 is drawn;
                    // once m_iSecond reaches it, the run turns tipsy at tipsy speed and the second
                    // count restarts, otherwise the run loop restarts.
                    if(AnimationTimeJudge(GlobalData.c_fRunTime))
                    {
                        if(m_iSecond >= UnityEngine.Random.Range(GlobalData.c_iTipsyFrequency, GlobalData.c_iTipsyFrequency + GlobalData.c_iFrequencyInterval))
                        {
                            GlobalData.g_iActiveState = Define.TIPSY;
                            m_fRunSpeed = GlobalData.c_fTipsySpeed;
                            SwitchAnimation(Define.TIPSY, true);
                        }
                        else
                        {
                            SwitchAnimation(Define.RUN, false);
                        }
                    }
                }
                break;

            case Define.TIPSY:
                // Tipsy cannot be interrupted by TransferToStand, so requests wait until its 32
                // frames are over.
                GlobalData.g_bHandLightOn = false;
                if(AnimationTimeJudge(GlobalData.c_fTipsyTime))
                {
                    // A cut set by MoveMonitor during tipsy means the input changed, so the end of
                    // tipsy follows the current velocity and walk flag instead of going on to slow
                    // run.
                    if(m_bAnimationCut)
                    {
                        m_bAnimationCut = false;

                        // Velocity is 0 when input was released, and the player then stands.
                        if(myRigidBody.velocity.x != 0)
                        {
                            if(GlobalData.g_bWalking)
                            {
                                GlobalData.g_iActiveState = Define.WALK;
                                SwitchAnimation(Define.WALK, false);
                                PlayPlayerSE(m_acWalk, true, GlobalData.g_cWalkVolume);
                            }
                            else
                            {
                                GlobalData.g_iActiveState = Define.SLOW_RUN;
                                SwitchAnimation(Define.SLOW_RUN, false);
                                m_fRunSpeed = GlobalData.c_fSlowRunSpeed;
                            }
                        }
                        else
                        {
                            GlobalData.g_iActiveState = Define.STAND;
                            SwitchAnimation(Define.STAND, false);
                        }
                    }
                    else
                    {
                        GlobalData.g_iActiveState = Define.SLOW_RUN;
                        SwitchAnimation(Define.SLOW_RUN, false);
                        m_fRunSpeed = GlobalData.c_fSlowRunSpeed;
                    }
                }
                break;

            // After 32 frames of slow run, full run speed returns, closing the cycle run, tipsy,
            // slow run, run.
            case Define.SLOW_RUN:
                if(!TransferToStand())
                {
                    if(AnimationTimeJudge(GlobalData.c_fSlowRunTime))
                    {   
                        GlobalData.g_iActiveState = Define.RUN;
                        SwitchAnimation(Define.RUN, false);
                        m_fRunSpeed = GlobalData.c_fRunSpeed;
                    }
                }
                break;

            case Define.WALK:
                if(!TransferToStand())
                {
                    if(m_bAnimationCut)
                    {
                        if(mySprite.sprite.name == Define.FIRST_FRAME)
                        {
                            m_bAnimationCut = false;
                        }
                    }

                    if(AnimationTimeJudge(GlobalData.c_fWalkTime))
                    {
                        SwitchAnimation(Define.WALK, false);
                    }
                }
                break;

            case Define.WALK_TURN:
                // Requests that arrive mid-turn, such as a light switch from CPUpdate, are
                // overwritten back to WALK_TURN, so the turn is not interrupted and those requests
                // are dropped.
                if(GlobalData.g_iActiveState == Define.LIGHT_ONOFF_SWITCH ||
                    GlobalData.g_iActiveState == Define.DEATH ||
                    GlobalData.g_iActiveState == Define.GET_DOWN)
                {
                    GlobalData.g_iActiveState = Define.WALK_TURN;
                }

                if(m_bAnimationCut)
                {
                    if(mySprite.sprite.name == Define.FIRST_FRAME)
                    {
                        m_bAnimationCut = false;
                    }
                }

                // The facing flip recorded by FlipSprite is applied on the first frame of the
                // turn.
                if(m_bDirectionChange)
                {
                    m_bDirectionChange = false;
                    transform.localScale = new Vector3(
                        m_fCurrentDirection,
                        1f,
                        1f
                    );
                }

                // After 12 frames the state becomes STAND_MOVE, a free state, so MoveMonitor picks
                // walk if input is still held or stand if it was released. The cut flag then keeps
                // FlipSprite off until the new walk reaches its first frame; the ID stays
                // WALK_TURN with only the timer reset.
                if(AnimationTimeJudge(GlobalData.c_fWalkTurnTime))
                {
                    GlobalData.g_iActiveState = Define.STAND_MOVE;
                    m_bAnimationCut = true;
                    SwitchAnimation(Define.WALK_TURN, false);
                }
                break;

            case Define.TURN:
                // Once 15 frames have passed this stays true each frame; LoadScene only records
                // the scene and the fade mode, so the repeated calls keep the same fade-out.
                if(AnimationTimeJudge(GlobalData.c_fTurnTime))
                {
                    if(GlobalData.g_iActiveState == Define.CLOSE_DOOR)
                    {
                        mySceneJumper.LoadScene(GlobalData.g_iNextScene);
                    }

                    if(GlobalData.g_iActiveState == Define.TURN_BACK)
                    {
                        SwitchAnimation(Define.TURN_BACK, false);
                    }
                }
                break;

            case Define.TURN_BACK:
                if(AnimationTimeJudge(GlobalData.c_fTurnBackTime))
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
                break;

            case Define.HAND_LIGHT_ON:
                if(AnimationTimeJudge(GlobalData.c_fHandLightOnTime))
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
                else if(m_fAnimationTimeCount >= 
                    (GlobalData.c_fHandLightOnTime * GlobalData.g_cHandLightOnRatio))
                {
                    GlobalData.g_bHandLightOn = true;
                }
                break;

            case Define.HAND_LIGHT_OFF:
                if(AnimationTimeJudge(GlobalData.c_fHandLightOffTime))
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
                else if(m_fAnimationTimeCount >= 
                    (GlobalData.c_fHandLightOffTime * GlobalData.g_cHandLightOffRatio))
                {
                    GlobalData.g_bHandLightOn = false;
                }
                break;

            case Define.RUN_TURN:
                // Same guard as the walk turn; requests arriving during the turn are replaced by
                // RUN_TURN.
                if(GlobalData.g_iActiveState == Define.LIGHT_ONOFF_SWITCH ||
                    GlobalData.g_iActiveState == Define.DEATH ||
                    GlobalData.g_iActiveState == Define.GET_DOWN)
                {
                    GlobalData.g_iActiveState = Define.RUN_TURN;
                }

                if(m_bAnimationCut)
                {
                    if(mySprite.sprite.name == Define.FIRST_FRAME)
                    {
                        m_bAnimationCut = false;
                    }
                }

                if(m_bDirectionChange)
                {
                    m_bDirectionChange = false;
                    transform.localScale = new Vector3(
                        m_fCurrentDirection,
                        1f,
                        1f
                    );
                }

                // After 10 frames the same hand-over to STAND_MOVE happens as for the walk turn,
                // with the ID left at RUN_TURN.
                if(AnimationTimeJudge(GlobalData.c_fRunTurnTime))
                {
                    GlobalData.g_iActiveState = Define.STAND_MOVE;
                    m_bAnimationCut = true;
                    SwitchAnimation(Define.RUN_TURN, false);
                }
                break;

            case Define.GET_DOWN:
                // With the light lit, getting up is always the stand-up-back animation.
                if(GlobalData.g_bHandLightOn)
                {
                    if(GlobalData.g_iActiveState == Define.GET_DOWN)
                    {
                        GlobalData.g_iActiveState = Define.STAND_UP_BACK;
                    }

                    if(AnimationTimeJudge(GlobalData.c_fGetDownTime))
                    {
                        SwitchAnimation(Define.STAND_UP_BACK, false);
                    }
                }
                else
                {
                    // Random.Range(0, 100) gives 0 to 99, so front and back are equally likely.
                    // The roll only counts on the first frame, because the state leaves GET_DOWN
                    // right after.
                    int iFrequency = UnityEngine.Random.Range(0, 100);
                    if(GlobalData.g_iActiveState == Define.GET_DOWN)
                    {
                        if(iFrequency >= 50)
                        {
                            GlobalData.g_iActiveState = Define.STAND_UP_BACK;
                        }
                        else
                        {
                            GlobalData.g_iActiveState = Define.STAND_UP_FRONT;
                        }
                    }
                    
                    if(AnimationTimeJudge(GlobalData.c_fGetDownTime))
                    {
                        if(GlobalData.g_iActiveState == Define.STAND_UP_BACK)
                        {
                            SwitchAnimation(Define.STAND_UP_BACK, false);
                        }
                        else
                        {
                            SwitchAnimation(Define.STAND_UP_FRONT, false);
                        }
                    }
                }
                break;

            case Define.STAND_UP_BACK:
                // Both stand-ups last 14 frames and then return to stand.
                if(AnimationTimeJudge(GlobalData.c_fStandUpTime))
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
                break;

            case Define.STAND_UP_FRONT:
                if(AnimationTimeJudge(GlobalData.c_fStandUpTime))
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
                break;

            case Define.WALK_HURT:
                if(AnimationTimeJudge(GlobalData.c_fWalkHurtTime))
                {
                    // Either way the stand animation is chosen; with HP at 0, the STAND case sees
                    // the DEATH request on the next frame and plays death.
                    if(GlobalData.g_iPlayerHP <= 0)
                    {
                        GlobalData.g_iActiveState = Define.DEATH;
                    }
                    else
                    {
                        GlobalData.g_iActiveState = Define.STAND;
                    }
                    SwitchAnimation(Define.STAND, false);
                }
                break;

            case Define.RUN_HURT:
                if(AnimationTimeJudge(GlobalData.c_fRunHurtTime))
                {
                    // Unlike the walk hurt, death is entered directly here; otherwise running
                    // resumes at full speed with the second count restarted.
                    if(GlobalData.g_iPlayerHP <= 0)
                    {
                        GlobalData.g_iActiveState = Define.DEATH;
                        myRigidBody.velocity = m_v2StopVelocity;
                        SwitchAnimation(Define.DEATH, false);
                        myAudioSource.Stop();
                    }
                    else
                    {
                        GlobalData.g_iActiveState = Define.RUN;
                        m_fRunSpeed = GlobalData.c_fRunSpeed;
                        SwitchAnimation(Define.RUN, true);
                    }
                }
                break;

            case Define.TIRED:
                // Loops while tired; the way out is MPUpdate, which sets STAND once MP is back to
                // at least 20. From 0 MP that takes five 4-point ticks.
                if(AnimationTimeJudge(GlobalData.c_fTiredTime))
                {
                    SwitchAnimation(Define.TIRED, false);
                }
                break;
                
            case Define.DEATH:
                // The light is forced off for as long as the death animation plays.
                GlobalData.g_bHandLightOn = false;
                // Stays in death until GameStatus sets STAND (the R key) and the 40-frame death
                // time has passed.
                if(AnimationTimeJudge(GlobalData.c_fDeathTime) &&
                    GlobalData.g_iActiveState == Define.STAND)
                {
                    SwitchAnimation(Define.STAND, false);
                }
                break;
            
            default:
                // Any other ID falls back to the stand animation.
                SwitchAnimation(Define.STAND, false);
                break;
        }

        SetAnimationParms();
    }

    void SetAnimationParms()
    {
        myAnimator.SetInteger("AnimationID", m_iAnimationID);
        myAnimator.SetBool("CandleLight", GlobalData.g_bHandLightOn);
        // SceneChange is true only on the first frame after this Player starts, then false from
        // then on.
        if(m_bHandLightInit)
        {
            myAnimator.SetBool("SceneChange", true);
            m_bHandLightInit = false;
        }
        else
        {
            myAnimator.SetBool("SceneChange", false);
        }
    }

    /// <summary>
    /// True means a request is pending; the current animation is cut to stand so the STAND case can
    /// serve the request on the next frame.
    /// </summary>
    bool TransferToStand()
    {
        if(GlobalData.g_iActiveState == Define.DEATH ||
            GlobalData.g_iActiveState == Define.GET_DOWN ||
            GlobalData.g_iActiveState == Define.OPEN_DOOR ||
            GlobalData.g_iActiveState == Define.TURN ||
            GlobalData.g_iActiveState == Define.WALK_HURT ||
            GlobalData.g_iActiveState == Define.LIGHT_ONOFF_SWITCH)
        {
            SwitchAnimation(Define.STAND, false);
            return true;
        }
        return false;
    }

    public void MPUpdate()
    {
        // Hitting 0 clamps MP, stops the player and plays the tired loop with the second count
        // restarted.
        if(GlobalData.g_iPlayerMP <= 0)
        {
            GlobalData.g_iPlayerMP = 0;
            GlobalData.g_bTired = true;
            GlobalData.g_iActiveState = Define.TIRED;
            SwitchAnimation(Define.TIRED, true);
            myRigidBody.velocity = m_v2StopVelocity;
            myAudioSource.Stop();
        }

        GlobalData.g_textMP.text =
            "" + GlobalData.g_iPlayerMP +
            " / " + GlobalData.g_cMPMax;

        // 80 >> 2 = 20: below 20 the text turns red and tiredness holds; at 20 or more the text is
        // white and a tired player returns to stand.
        if(GlobalData.g_iPlayerMP < (GlobalData.g_cMPMax >> 2))
        {
            GlobalData.g_textMP.color = new Color(1f, 0f, 0f, 1f);
            if(GlobalData.g_bTired)
            {
                GlobalData.g_iActiveState = Define.TIRED;
            }
        }
        else
        {
            GlobalData.g_textMP.color = new Color(1f, 1f, 1f, 1f);
            if(GlobalData.g_bTired)
            {
                GlobalData.g_bTired = false;
                GlobalData.g_iActiveState = Define.STAND;
                SwitchAnimation(Define.STAND, false);
            }
        }
    }

    public void CPUpdate()
    {
        GlobalData.g_textCP.text =
            "" + GlobalData.g_iCandleCP +
            " / " + GlobalData.g_cCPMax;

        if(GlobalData.g_iCandleCP <= 0)
        {
            // The flag is still true when PlayerInit calls this, so an empty candle after a scene
            // load does not request a light switch.
            if(!m_bHandLightInit)
            {
                GlobalData.g_iActiveState = Define.LIGHT_ONOFF_SWITCH;
            }
        }
    }

    /// <summary>
    /// Sets horizontal velocity from the sign of the input axis times the walk or run speed. For
    /// example, right input while running gives 1 × 8 = 8, and no input gives 0. It also starts the
    /// matching walk, run or stand animation.
    /// </summary>
    void MoveMonitor()
    {
        GlobalData.g_iDirection = Define.MIDDLE;
        
        float fHorizontalMove = CrossPlatformInputManager.GetAxis("Horizontal");
        if(fHorizontalMove > 0f)
        {
            GlobalData.g_iDirection = Define.RIGHT;
        }
        else if(fHorizontalMove < 0f)
        {
            GlobalData.g_iDirection = Define.LEFT;
        }

        // Tired players can only walk, whatever the Shift state.
        if(GlobalData.g_bTired)
        {
            GlobalData.g_bWalking = true;
        }

        if(GlobalData.g_bWalking)
        {
            myRigidBody.velocity = new Vector2(GlobalData.g_iDirection * m_fWalkSpeed, 0f);
        }
        else
        {
            myRigidBody.velocity = new Vector2(GlobalData.g_iDirection * m_fRunSpeed, 0f);
        }
        
        if(GlobalData.g_iDirection != Define.MIDDLE)
        {
            if(GlobalData.g_bWalking)
            {
                if(m_iAnimationID != Define.WALK)
                {
                    // Tipsy cannot be replaced at once; the cut flag tells the TIPSY case to
                    // settle the next animation when it ends.
                    if(m_iAnimationID == Define.TIPSY)
                    {
                        m_bAnimationCut = true;
                        return;
                    }
                    else
                    {
                        PlayPlayerSE(m_acWalk, true, GlobalData.g_cWalkVolume);
                        GlobalData.g_iActiveState = Define.WALK;
                        SwitchAnimation(Define.WALK, true);
                    }
                }
            }
            else
            {
                // A run already in its run, tipsy or slow-run cycle keeps going, so its speed and
                // sound are not restarted each frame.
                if(m_iAnimationID != Define.RUN &&
                    m_iAnimationID != Define.TIPSY &&
                    m_iAnimationID != Define.SLOW_RUN)
                {
                    m_fRunSpeed = GlobalData.c_fRunSpeed;
                    PlayPlayerSE(m_acRun, true, GlobalData.g_cRunVolume);
                    GlobalData.g_iActiveState = Define.RUN;
                    SwitchAnimation(Define.RUN, true);
                }
            }
        }
        else
        {
            myRigidBody.velocity = m_v2StopVelocity;
            myAudioSource.Stop();
            if(m_iAnimationID == Define.RUN || 
                m_iAnimationID == Define.TIPSY ||
                m_iAnimationID == Define.SLOW_RUN ||
                m_iAnimationID == Define.WALK ||
                m_iAnimationID == Define.WALK_TURN ||
                m_iAnimationID == Define.RUN_TURN)
            {
                // As with walking, tipsy is only marked for a cut and finishes its own time.
                if(m_iAnimationID == Define.TIPSY)
                {
                    m_bAnimationCut = true;
                }
                else
                {
                    GlobalData.g_iActiveState = Define.STAND;
                    SwitchAnimation(Define.STAND, false);
                }
            }
        }
    }

    void FlipSprite()
    {
        // The epsilon test ignores a zero velocity, so standing still never counts as a direction
        // change.
        if(Mathf.Abs(myRigidBody.velocity.x) > Mathf.Epsilon)
        {
            // Example: last facing -1 after moving right; pressing left while walking gives -3.5,
            // negated to +1, which differs, so a walk turn starts and flips the scale to 1 on its
            // first frame.
            m_fCurrentDirection = Mathf.Sign(myRigidBody.velocity.x * -1f);

            if(m_fCurrentDirection != m_fLastDirection)
            {
                m_fLastDirection = m_fCurrentDirection;
                // Motion stops for the turn; MoveMonitor sets it again once the turn hands back to
                // STAND_MOVE.
                myRigidBody.velocity = new Vector2(0f, 0f);
                m_bDirectionChange = true;

                if(GlobalData.g_bWalking)
                {
                    GlobalData.g_iActiveState = Define.WALK_TURN;
                    SwitchAnimation(Define.WALK_TURN, false);
                }
                else
                {
                    GlobalData.g_iActiveState = Define.RUN_TURN;
                    SwitchAnimation(Define.RUN_TURN, false);
                }
            }
        }
    }

    void PlayPlayerSE(AudioClip acNow, bool bLoop, float fVolume)
    {
        myAudioSource.clip = acNow;
        myAudioSource.loop = bLoop;
        myAudioSource.volume = fVolume;
        myAudioSource.Play();
    }


    /// <summary>
    /// Switching to the same ID restarts its timer, which is how the looping walk, run and tired
    /// cases repeat. bRecountSecond also restarts the second count used by the random look-around
    /// and tipsy choices.
    /// </summary>
    public void SwitchAnimation(int iAnimationID, bool bRecountSecond)
    {
        m_iAnimationID = iAnimationID;
        m_fAnimationTimeCount = 0;

        if(bRecountSecond)
        {
            m_iSecond = 0;
        }
    }
}
