// Stand-in for the host program's API (not the real thing): start-up application and its ribbon.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Records the panels and push buttons an add-in creates at start-up, so that a host can list
    /// them and press them.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly List<RibbonPanel> m_panels = new List<RibbonPanel>();

        public UIControlledApplication(ControlledApplication application)
        {
            ControlledApplication = application;
        }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>
        /// Any name is accepted here, repeats included, whereas Revit's CreateRibbonPanel throws
        /// for a panel name already in use.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            RibbonPanel panel = new RibbonPanel(panelName);
            m_panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels()
        {
            return new List<RibbonPanel>(m_panels);
        }
    }

    public class RibbonPanel
    {
        private readonly List<PushButton> m_items = new List<PushButton>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public PushButton AddItem(PushButtonData itemData)
        {
            PushButton button = new PushButton(itemData);
            m_items.Add(button);
            return button;
        }

        public IList<PushButton> GetItems()
        {
            return m_items.AsReadOnly();
        }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }

    public class PushButton
    {
        internal PushButton(PushButtonData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }
}
