// Stand-in for the Unity engine: the UI components keep their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        /// <summary>The one selected for keyboard input.</summary>
        public static Selectable selected { get; private set; }

        /// <summary>
        /// Only records this one as selected; Unity's Select hands the object to the current
        /// EventSystem and does nothing when there is none.
        /// </summary>
        public void Select() => selected = this;
    }

    public class Slider : Selectable
    {
        private float current;

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class RectOffset
    {
        public int top { get; set; }

        public int bottom { get; set; }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }

        public RectOffset padding { get; set; } = new RectOffset();
    }
}
