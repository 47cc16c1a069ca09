// Stand-in for TextMesh Pro's UI label: it keeps its text and its alpha. Not the library's code.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
        public float alpha = 1f;
    }
}
