// Stand-in for TextMesh Pro (TMPro): the text component and alignment that Benchmark03 sets. Not
// the package's code; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : Behaviour
    {
        public TextAlignmentOptions alignment;
        public float fontSize = 36;
        public string text = "";
        public Color color = Color.white;
    }
}
