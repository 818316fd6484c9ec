using UnityEngine;

/// <summary>
/// Moves the layer horizontally against the camera for parallax.
/// </summary>
public class Foreground : MonoBehaviour
{
    [SerializeField]
    private float m_fMoveRatio = -2.5749998f;
    private Camera myCamera;

    // Use this for initialization
    void Start()
    {
        myCamera = FindObjectOfType<Camera>();
    }
    // Update is called once per frame
    void Update()
    {
        // Dividing by the negative ratio moves the layer opposite the camera; camera x = 10 puts
        // the layer near x = -3.88.
        Vector3 pos = new Vector3(myCamera.transform.position.x / m_fMoveRatio, transform.position.y, transform.position.z);
        transform.position = pos;
    }
}
