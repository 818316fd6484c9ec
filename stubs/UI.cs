// Stand-in for Unity's UI package (UnityEngine.UI): the members the scripts call. Graphics and
// buttons keep what they were last told so the host can show it.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, SpriteSwap }

        public Transition transition { get; set; }
        public SpriteState spriteState { get; set; }
    }

    public class Button : Selectable { }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }
}
