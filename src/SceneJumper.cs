/*
 * Fades a black full-screen Image in when a scene starts and out before loading another scene.
 * Update runs the fade named by m_iFadeInOut, and LoadScene switches it to fade-out. Alpha moves
 * by a fixed step per frame: at 0.015 and 30 fps, a fade takes about 67 frames, roughly 2.2 s.
 * SetPlayerPosition and SetPlayerScale store into GlobalData the values that the next scene's
 * Player restores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneJumper : MonoBehaviour 
{
    [SerializeField] float m_fFadeSpeed = 0.015f;
    int		m_iFadeInOut;
    int 	m_iSceneID;
    float 	m_fAlpha;

    Image 	m_imgBlackMask;
    
    // Turn back door SE
    AudioSource myAudioSource;

//----------------------------------------------------------------------------

    void Start() 
    {
        SceneJumpInit();
    }

    void Update()
    {
        FadeInOutMonitor();
    }

    void SceneJumpInit()
    {
        // Starting fully opaque makes every scene open with a fade-in.
        m_fAlpha = 1f;
        m_iFadeInOut = Define.FADE_IN;
        m_imgBlackMask = GetComponent<Image>();
        m_imgBlackMask.color = new Color(0f, 0f, 0f, m_fAlpha);

        myAudioSource = GetComponent<AudioSource>();
    }

    void FadeInOutMonitor()
    {
        switch(m_iFadeInOut)
        {
            case Define.FADE_IN:
                SceneFadeIn();
                break;

            case Define.FADE_OUT:
                SceneFadeOut();
                break;
        }
    }

    public void SceneFadeIn()
    {
        // For stairs the step is forced to 0.015, whatever value was set in the Inspector.
        if(GlobalData.g_iCurrentDoorType == Define.STAIRS)
        {
            m_fFadeSpeed = 0.015f;
        }

        // A player arriving through a door still has CLOSE_DOOR from the previous scene; it is
        // released to stand, and a wood door plays its sound.
        if(GlobalData.g_iActiveState == Define.CLOSE_DOOR)
        {
            GlobalData.g_iActiveState = Define.STAND;
            if(GlobalData.g_iCurrentDoorType == Define.WOOD_DOOR)
            {
                myAudioSource.Play();
            }
        }

        // Alpha can go a little below 0 (1 − 67 × 0.015 = −0.005), so it is clamped and the fade
        // mode stops.
        if(m_fAlpha <= 0f)
        {
            m_fAlpha = 0f;
            m_iFadeInOut = Define.NORMAL;
        }
        else
        {
            m_fAlpha -= m_fFadeSpeed;
        }
        m_imgBlackMask.color = new Color(0f, 0f, 0f, m_fAlpha);
    }
    
    public void SceneFadeOut()
    {
        if(GlobalData.g_iCurrentDoorType == Define.STAIRS)
        {
            m_fFadeSpeed = 0.015f;
        }

        // At full opacity the fade mode is cleared before loading, so the scene load is not
        // triggered again; m_iSceneID is a build index.
        if(m_fAlpha >= 1f)
        {
            m_fAlpha = 1f;
            m_iFadeInOut = Define.NORMAL;
            SceneManager.LoadScene(m_iSceneID);
        }
        else
        {
            m_fAlpha += m_fFadeSpeed;
        }
        m_imgBlackMask.color = new Color(0f, 0f, 0f, m_fAlpha);
    }

    public void SetPlayerPosition(float fPlayerX)
    {
        GlobalData.g_fPlayerX = fPlayerX;
    }

    public void SetPlayerScale(float fPlayerScale)
    {
        GlobalData.g_fPlayerScaleX = fPlayerScale;
    }
    
    // iSceneID : 0 : Locked Room, 1 : Corridor
    public void LoadScene(int iSceneID)
    {
        // Only records the target and fade mode; the load itself happens when SceneFadeOut reaches
        // full opacity.
        m_iSceneID = iSceneID;
        m_iFadeInOut = Define.FADE_OUT;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
