/*
 * Swaps this object's Image sprite between normal, hover and click art in response to its public
 * pointer methods, using hover and press flags so that leaving while pressed keeps the click
 * sprite. Start must run before any of these methods, since it fetches the Image they write to.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour
{
    Image myImage;

    [SerializeField] private int m_iButtonID;
    [SerializeField] private Sprite spriteNormal, spriteHover, spriteCLick;

    private bool m_bHovering, m_bPressing;

    // Start is called before the first frame update
    void Start()
    {
        myImage = GetComponent<Image>();
        myImage.sprite = spriteNormal;
        m_bHovering = false;
        m_bPressing = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only resets the sprite and leaves both flags unchanged.
    /// </summary>
    public void ButtonNormal() {
        myImage.sprite = spriteNormal;
    }

    public void ButtonHovered() {
        if(m_bPressing) {
            myImage.sprite = spriteCLick;
        } else {
            myImage.sprite = spriteHover;
        }
        m_bHovering = true;
    }

    public void ButtonLeave() {

        if(m_bPressing) {
            myImage.sprite = spriteCLick;
        } else {
            myImage.sprite = spriteNormal;
        }
        m_bHovering = false;
    }

    public void ButtonPressed() {
        myImage.sprite = spriteCLick;
        m_bPressing = true;
    }

    /// <summary>
    /// Press, drag off, then release: ButtonLeave keeps the click sprite, and this method ends on
    /// normal because hovering is false.
    /// </summary>
    public void ButtonReleased() {

        if(m_bHovering) {
            myImage.sprite = spriteHover;
        } else {
            myImage.sprite = spriteNormal;
        }

        m_bPressing = false;
    }

    /// <summary>
    /// Ends on the hover sprite if the pointer is still over the button, otherwise the click sprite
    /// stays showing.
    /// </summary>
    public void ButtonClicked() {
        myImage.sprite = spriteCLick;
        m_bPressing = false;
        if(m_bHovering) {
            myImage.sprite = spriteHover;
        }
    }

}
