/*
 * Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro) components: they hold what the
 * scripts write, with nothing drawn. TMP_InputField is the host's input field: each typed character
 * goes to its validator, which changes the text and caret itself.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        public float fillAmount { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public class Slider : Component
    {
        public float value { get; set; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class TMP_Dropdown : Component
    {
        public int value { get; set; }
    }

    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Component
    {
        public string text { get; set; } = "";
        public int caretPosition { get; set; }
        public TMP_InputValidator inputValidator { get; set; }

        public void Append(char input)
        {
            string text = this.text;
            int caret = caretPosition;
            inputValidator.Validate(ref text, ref caret, input);
            this.text = text;
            caretPosition = caret;
        }
    }
}
