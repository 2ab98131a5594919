// Part of the stand-in for the game's engine (see README.md): reads a Properties element of the data.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Engine
{
    /// <summary>
    /// Reads named properties; one that is absent reads as 0, null or an empty array.
    /// </summary>
    public class CPropertyParser
    {
        private XElement mElement;

        internal CPropertyParser(XElement element)
        {
            mElement = element;
        }

        public string GetStringProperty(string name)
        {
            return (string)mElement?.Attribute(name);
        }

        public int GetIntProperty(string name)
        {
            string text = GetStringProperty(name);
            return text == null ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public float GetFloatProperty(string name)
        {
            string text = GetStringProperty(name);
            return text == null ? 0.0f : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public string[] GetStringArrayProperty(string name)
        {
            string text = GetStringProperty(name);
            return text == null ? new string[0] : text.Split(',').Select(s => s.Trim()).ToArray();
        }

        public float[] GetFloatArrayProperty(string name)
        {
            return GetStringArrayProperty(name).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
