/*
 * Drives a face-lighting Light from the shared hand-light switch. It raises range and intensity
 * together while the light is on and sets both to zero while it is off.
 */
using UnityEngine;

public class CandleLightOnFace : MonoBehaviour
{
    private Light myLight;

    // Use this for initialization
    void Start()
    {
        LightInit();
    }
    // Update is called once per frame
    void Update()
    {
        CandleLightOnOff();
    }

    void LightInit()
    {
        myLight = GetComponent<Light>();
    }
    void CandleLightOnOff()
    {
        if (GlobalData.g_bHandLightOn)
        {
            // g_fHandLightingUpStep is shared with CandleOnHand.LightSwitch, which also advances
            // it. Each active object adds its own increment per frame, and this class never resets
            // the step to 0.
            if (GlobalData.g_fHandLightingUpStep < GlobalData.g_cHandLightItensity)
            {
                GlobalData.g_fHandLightingUpStep += GlobalData.g_cHandLightingUpSpeed;
                myLight.range = GlobalData.g_fHandLightingUpStep;
                myLight.intensity = GlobalData.g_fHandLightingUpStep;
            }
            else
            {
                GlobalData.g_fHandLightingUpStep = 8.1f;
                myLight.range = GlobalData.g_cHandLightItensity;
                myLight.intensity = GlobalData.g_cHandLightItensity;
            }
        }
        else
        {
            myLight.range = 0f;
            myLight.intensity = 0f;
        }
    }
}
