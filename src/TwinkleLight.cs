/*
 * Makes a light blink at random: on a fixed frame cadence it decides whether the light is on at
 * intensity 50 or off.
 */
using UnityEngine;

public class TwinkleLight : MonoBehaviour {
    [SerializeField]
    private int m_iLightOnTime = 10;
    [SerializeField]
    private int m_iTwinkleFerequency = 10;

    private Light myLight;
    private int m_iTwinkleTimeCount;

    // Use this for initialization
    void Start () {
        LightInit();
    }
	
	// Update is called once per frame
	void Update () {
        TwinkleMonitor();
    }

    void LightInit()
    {
        myLight = GetComponent<Light>();
        myLight.intensity = 50f;
        m_iTwinkleTimeCount = 0;
    }

    void TwinkleMonitor()
    {
        if (m_iTwinkleTimeCount >= m_iTwinkleFerequency)
        {
            m_iTwinkleTimeCount = 0;
            // Integer Random.Range excludes its upper bound and yields 0 to 99, so the default
            // m_iLightOnTime of 10 turns the light on with 11 chances in 100.
            if (Random.Range(0,100) <= m_iLightOnTime)
            {
                myLight.intensity = 50f;
            }
            else myLight.intensity = 0f;
        }
        else m_iTwinkleTimeCount++;
    }
}
