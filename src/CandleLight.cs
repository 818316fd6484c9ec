/*
 * Makes a candle light flicker by jittering its object around the position recorded at start and
 * re-rolling the Light's range and intensity. The origin is captured once in Start, and Update
 * then drives a frame counter that periodically picks new values.
 */
using UnityEngine;

public class CandleLight : MonoBehaviour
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
    private Light myLight;
    private int m_iSwingTimeCount;
    private float m_fOriginX;
    private float m_fOriginY;

    // Use this for initialization
    void Start()
    {
        LightInit();
    }
    // Update is called once per frame
    void Update()
    {
        CandleSwing();
    }

    void LightInit()
    {
        myLight = GetComponent<Light>();
        m_fOriginX = transform.position.x;
        m_fOriginY = transform.position.y;
        m_iSwingTimeCount = 0;
    }
    void CandleSwing()
    {
        // The counter runs from 0 up to m_iSwingFerequency before firing, so with the default of 4
        // a new flicker happens every fifth frame.
        if (m_iSwingTimeCount >= m_iSwingFerequency)
        {
            m_iSwingTimeCount = 0;
            float swingX = Random.Range(m_fSwingX[0], m_fSwingX[1]);
            float swingY = Random.Range(m_fSwingY[0], m_fSwingY[1]);
            float lightRange = Random.Range(m_fLightRange[0], m_fLightRange[1]);
            float lightIntensity = Random.Range(m_fLightIntensity[0], m_fLightIntensity[1]);
            // Offsets are added to the stored origin rather than to the current position, so
            // repeated swings never drift; z is kept as it is.
            Vector3 pos = new Vector3(m_fOriginX + swingX, m_fOriginY + swingY, transform.position.z);
            transform.position = pos;
            myLight.range = lightRange;
            myLight.intensity = lightIntensity;
        }
        else m_iSwingTimeCount++;
    }
}
