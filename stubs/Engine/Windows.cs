// Part of the stand-in for the game's engine (see README.md): the windows of a layer, shown as text.
using System.Text;
using Microsoft.Xna.Framework;

namespace Engine.Gui
{
    public class CWindowParams
    {
        public string TextureName { get; set; }

        public Vector2 Position { get; set; }
    }

    /// <summary>
    /// A textured window; the console shows the last part of its texture name.
    /// </summary>
    public class CWindow
    {
        public CWindow(CWindowParams param)
        {
            TextureName = param.TextureName;
            Position = param.Position;
        }

        internal CWindow()
        {
        }

        public string Name { get; internal set; }

        public Vector2 Position { get; set; }

        public bool Visible { get; set; } = true;

        public float ZoomFactor { get; set; } = 1.0f;

        public string TextureName { get; set; }

        internal virtual string ScreenText
        {
            get { return TextureName.Substring(TextureName.LastIndexOf('\\') + 1); }
        }
    }

    public class CLabel : CWindow
    {
        public StringBuilder Text { get; set; } = new StringBuilder();

        internal override string ScreenText
        {
            get { return Text.ToString(); }
        }
    }

    /// <summary>
    /// A menu button: presses call its callback, else open the layer it names.
    /// </summary>
    internal class CButton : CLabel
    {
        internal string Opens;
        internal bool Enabled = true;
        internal bool Focused;
        internal System.Action Pressed;
        internal System.Action<bool> FocusChanged;

        internal override string ScreenText
        {
            get { return (Focused ? ">" : "") + (Enabled ? base.ScreenText : "(" + base.ScreenText + ")"); }
        }
    }

    /// <summary>
    /// A menu value that Left and Right step within Min..Max.
    /// </summary>
    internal class CSpinner : CButton
    {
        internal int Min;
        internal int Max;
        internal int Value;
        internal System.Action<int> Changed;

        internal override string ScreenText
        {
            get { return base.ScreenText + ": " + Value; }
        }
    }
}
