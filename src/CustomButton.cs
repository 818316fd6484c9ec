using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up a Button's SpriteSwap states from the four fields. The Image sprite set here acts as the
/// normal state, because SpriteState has no normal entry.
/// </summary>
public class CustomButton : MonoBehaviour
{
    public Button button;
    public Sprite normalSprite;
    public Sprite highlightedSprite;
    public Sprite pressedSprite;
    public Sprite disabledSprite;

    void Start()
    {
        // Set the initial sprite of the button to the normal sprite
        button.GetComponent<Image>().sprite = normalSprite;

        // Set the transition property of the button to "SpriteSwap"
        button.transition = Selectable.Transition.SpriteSwap;

        // Set the highlighted, pressed, and disabled sprites of the button
        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = highlightedSprite;
        spriteState.pressedSprite = pressedSprite;
        spriteState.disabledSprite = disabledSprite;

        button.spriteState = spriteState;
    }

    void Update()
    {
        
    }
}
