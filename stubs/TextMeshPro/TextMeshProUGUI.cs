// Stand-in for TextMesh Pro: the UI text component, holding the text it is given.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
    }
}
