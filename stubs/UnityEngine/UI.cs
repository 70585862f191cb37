// Stand-in for Unity's UI (UnityEngine.UI): the graphics, labels and buttons the game's scripts
// set. Part of the stand-in engine, not Unity's own code; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_fillAmount = 1;

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>The On Click () entry the scene gives the button: "Component.Method" and the argument it passes.</summary>
        public string onClickMethod, onClickArgument;
    }
}
