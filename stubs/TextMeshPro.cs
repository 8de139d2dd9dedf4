// A plain stand-in for TextMesh Pro's text, dropdown and input validator types: just the members
// that the game's scripts, the start and the tests call.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public List<string> options = new List<string>();
        public int value;
        /// <summary>
        /// The text that the closed dropdown shows.
        /// </summary>
        public string caption = "";

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> options)
        {
            this.options.AddRange(options);
        }

        public void RefreshShownValue()
        {
            caption = options[value];
        }
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
