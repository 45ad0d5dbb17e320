// Stand-in for SVG Importer: the vector-graphic asset and the components that show it.
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGAsset : Object
    {
    }

    public class SVGImage : Graphic
    {
        public SVGAsset vectorGraphics { get; set; }
    }

    public class SVGRenderer : MonoBehaviour
    {
        public SVGAsset vectorGraphics { get; set; }

        public Color color { get; set; } = Color.white;
    }
}
