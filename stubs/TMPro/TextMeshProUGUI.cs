// Stand-in for TextMesh Pro's UI text: only the text it holds.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
