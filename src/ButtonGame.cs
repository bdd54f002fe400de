using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps a button between two looks, keeping the shown sprite and its pressed sprite matched.
/// </summary>
public class ButtonGame : MonoBehaviour
{
    [Header("Button States Sprites")]
    public Sprite StateInitial;
    public Sprite StateInitial_Pressed;

    [Space]
    public Sprite StateSwapped;
    public Sprite StateSwapped_Pressed;

    private SpriteState initialState;
    private SpriteState swappedState;

    private Image image;
    private Button button;

    private void Awake()
    {
        image = GetComponent<Image>();
        button = GetComponent<Button>();

        // assign sprites to SpriteState area component
        initialState = new SpriteState();
        // Only the pressed sprite is set. The other sprite-state slots stay empty.
        initialState.pressedSprite = StateInitial_Pressed;

        swappedState = new SpriteState();
        swappedState.pressedSprite = StateSwapped_Pressed;
    }

    /// <summary>
    /// The image sprite and the pressed sprite always change together, so a press never shows the
    /// other state's art.
    /// </summary>
    public void SetState(bool IsSwapped)
    {
        if(IsSwapped)
        {
            // set spirtes for second screen image and button area
            image.sprite = StateSwapped;
            button.spriteState = swappedState;
            return;
        }

        // set spirtes for first screen image and button area
        image.sprite = StateInitial;
        button.spriteState = initialState;
    }
}
