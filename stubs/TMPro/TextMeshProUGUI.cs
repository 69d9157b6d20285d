// Stand-in for TextMesh Pro (TMPro): a UI text that holds its rich text; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
