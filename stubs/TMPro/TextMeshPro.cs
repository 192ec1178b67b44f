// Stand-in for TextMesh Pro's text components (TMP_Text, TextMeshPro, TextMeshProUGUI):
// they hold exactly the text the code set; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
    }

    /// <summary>The text mesh placed in the world (a MeshRenderer beside it in Unity).</summary>
    public class TextMeshPro : TMP_Text { }

    /// <summary>The text drawn on a Canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }
}
