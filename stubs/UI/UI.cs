// Stand-in for the engine's UI components (UnityEngine.UI): Image, Text, Button, ScrollRect and
// Slider keep their values; nothing is drawn. Not the engine's code.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour
    {
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] private float _value;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get { return _value; }
            set { _value = value < minValue ? minValue : value > maxValue ? maxValue : value; }
        }
    }
}
