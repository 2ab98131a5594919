// Part of the stand-in for the game's engine (see README.md): layers and their manager.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Engine.Input;

namespace Engine.Gui
{
    /// <summary>
    /// A layer's name, input flag and layout from GameParams, and its game data from
    /// SportsGameParams where it has any.
    /// </summary>
    public class CLayerParams
    {
        internal string Name;
        internal bool CaptureInput;
        internal XElement Layout;
        internal XElement Data;
    }

    public class CLayer
    {
        internal List<CWindow> Windows = new List<CWindow>();
        private List<CActionGroup> mActionGroups = new List<CActionGroup>();

        public CLayer(CLayerParams param)
        {
            Name = param.Name;
            CaptureInput = param.CaptureInput;
            Data = param.Data;
            foreach (XElement element in param.Layout.Elements())
            {
                CLabel window;
                switch (element.Name.LocalName)
                {
                    case "Label": window = new CLabel(); break;
                    case "Button": window = new CButton { Opens = (string)element.Attribute("Opens") }; break;
                    case "Spinner": window = new CSpinner { Min = (int)element.Attribute("Min"), Max = (int)element.Attribute("Max") }; break;
                    default: continue;
                }
                window.Name = (string)element.Attribute("Name");
                window.Text = new StringBuilder((string)element.Attribute("Text"));
                window.Position = new Vector2((float)element.Attribute("X"), (float)element.Attribute("Y"));
                window.Visible = !((bool?)element.Attribute("Hidden") ?? false);
                Windows.Add(window);
            }
        }

        public string Name { get; private set; }

        public bool CaptureInput { get; private set; }

        internal XElement Data { get; private set; }

        public void AddWindow(CWindow window)
        {
            Windows.Add(window);
        }

        public void RemoveWindow(CWindow window)
        {
            Windows.Remove(window);
        }

        public CWindow GetWindow(string name)
        {
            return Windows.FirstOrDefault(w => w.Name == name);
        }

        public void HideWindow(string name, bool hide)
        {
            CWindow window = GetWindow(name);
            if (window != null)
            {
                window.Visible = !hide;
            }
        }

        public void ChangeLabelText(string name, StringBuilder text)
        {
            CLabel label = GetWindow(name) as CLabel;
            if (label != null)
            {
                label.Text = text;
            }
        }

        public void AddInputActionGroup(CActionGroup group)
        {
            mActionGroups.Add(group);
        }

        public void CloseThisLayer()
        {
            API.LayerManager.CloseLayer(this);
        }

        protected internal virtual void OnOpen(object param)
        {
        }

        protected internal virtual void OnClose(bool closingAllLayers)
        {
        }

        public virtual void Update(TTime elapsed)
        {
        }

        /// <summary>
        /// Calls the first action of this layer that the input matches.
        /// </summary>
        internal void HandleInput(TAction.EDescriptor descriptor, Keys key, Buttons button, EControllerId controllerId, TVector2 analog)
        {
            TAction action = mActionGroups.SelectMany(g => g.Actions).FirstOrDefault(a => a.Matches(descriptor, key, button));
            if (action != null)
            {
                action.Analog = analog;
                action.Call(action, controllerId);
            }
        }

        /// <summary>
        /// The layer's name and its visible windows in rows: same Y, ordered by X; of two windows
        /// at one position the later one shows.
        /// </summary>
        internal string ScreenText()
        {
            SortedDictionary<float, SortedDictionary<float, string>> rows = new SortedDictionary<float, SortedDictionary<float, string>>();
            foreach (CWindow window in Windows.Where(w => w.Visible))
            {
                if (!rows.ContainsKey(window.Position.Y))
                {
                    rows[window.Position.Y] = new SortedDictionary<float, string>();
                }
                rows[window.Position.Y][window.Position.X] = window.ScreenText;
            }
            StringBuilder text = new StringBuilder("[" + Name + "]\n");
            foreach (SortedDictionary<float, string> row in rows.Values)
            {
                string line = string.Join("  ", row.Values.Where(s => s.Length > 0));
                if (line.Length > 0)
                {
                    text.Append("  ").Append(line).Append('\n');
                }
            }
            return text.ToString();
        }
    }
}

namespace Engine.Gui.API
{
    public static class LayerManager
    {
        private static Dictionary<string, CLayer> sLayers = new Dictionary<string, CLayer>();
        private static List<CLayer> sOpenLayers = new List<CLayer>();

        internal static void Reset()
        {
            sLayers.Clear();
            sOpenLayers.Clear();
        }

        internal static void Add(CLayer layer)
        {
            sLayers[layer.Name] = layer;
        }

        /// <summary>
        /// The open layers, oldest first.
        /// </summary>
        internal static CLayer[] OpenLayers
        {
            get { return sOpenLayers.ToArray(); }
        }

        internal static bool IsOpen(CLayer layer)
        {
            return sOpenLayers.Contains(layer);
        }

        /// <summary>
        /// The top-most open layer that captures input.
        /// </summary>
        internal static CLayer InputLayer
        {
            get { return sOpenLayers.LastOrDefault(l => l.CaptureInput); }
        }

        public static CLayer GetLayer(string name)
        {
            CLayer layer;
            return sLayers.TryGetValue(name, out layer) ? layer : null;
        }

        public static void OpenLayer(string name, object param)
        {
            CLayer layer = GetLayer(name);
            if (layer == null)
            {
                throw new KeyNotFoundException("No layer named " + name);
            }
            OpenLayer(layer, param);
        }

        /// <summary>
        /// Puts a closed layer on top; an open one stays as it is.
        /// </summary>
        public static void OpenLayer(CLayer layer, object param)
        {
            if (!sOpenLayers.Contains(layer))
            {
                sOpenLayers.Add(layer);
                layer.OnOpen(param);
            }
        }

        public static void CloseLayer(string name)
        {
            CloseLayer(GetLayer(name));
        }

        internal static void CloseLayer(CLayer layer)
        {
            if (sOpenLayers.Remove(layer))
            {
                layer.OnClose(false);
            }
        }
    }
}
