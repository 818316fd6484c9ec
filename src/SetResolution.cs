/*
 * Applies a screen resolution from the shared index GlobalData.g_iResolution on start, then checks
 * the number keys 1 to 6 every frame to switch resolution and write the matching index back. Odd
 * indexes are windowed and even ones fullscreen, at 960x540 for 1–2, 1280x720 for 3–4 and
 * 1920x1080 for 5–6. Start passes a 30 Hz preferred refresh rate, while key presses pass 60 Hz.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ResolutionInit();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateResolution();
    }

    static void ResolutionInit() {

        // Any index outside 1 to 6, including 0, falls through to 1920x1080 fullscreen, the same
        // as index 6.
        switch(GlobalData.g_iResolution) {
            case 1:
                Screen.SetResolution(960,540,false,30);
                break;
            case 2:
                Screen.SetResolution(960,540,true,30);
                break;
            case 3:
                Screen.SetResolution(1280,720,false,30);
                break;
            case 4:
                Screen.SetResolution(1280,720,true,30);
                break;
            case 5:
                Screen.SetResolution(1920,1080,false,30);
                break;
            case 6:
                Screen.SetResolution(1920,1080,true,30);
                break;
            default:
                Screen.SetResolution(1920,1080,true,30);
                break;
        }

    }

    static void UpdateResolution() {

        // Each key is tested on its own, so if several go down in one frame the highest-numbered
        // one is applied last and its index is the one stored.
        if(Input.GetKeyDown(KeyCode.Alpha1)) {
            Screen.SetResolution(960,540,false,60);
            GlobalData.g_iResolution = 1;
        }

        if(Input.GetKeyDown(KeyCode.Alpha2)) {
            Screen.SetResolution(960,540,true,60);
            GlobalData.g_iResolution = 2;
        }

        if(Input.GetKeyDown(KeyCode.Alpha3)) {
            Screen.SetResolution(1280,720,false,60);
            GlobalData.g_iResolution = 3;
        }

        if(Input.GetKeyDown(KeyCode.Alpha4)) {
            Screen.SetResolution(1280,720,true,60);
            GlobalData.g_iResolution = 4;
        }

        if(Input.GetKeyDown(KeyCode.Alpha5)) {
            Screen.SetResolution(1920,1080,false,60);
            GlobalData.g_iResolution = 5;
        }

        if(Input.GetKeyDown(KeyCode.Alpha6)) {
            Screen.SetResolution(1920,1080,true,60);
            GlobalData.g_iResolution = 6;
        }

    }
}
