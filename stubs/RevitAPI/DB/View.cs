// Stand-in for the host program's API (not the real thing): views.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    public class View : Element
    {
        private readonly HashSet<int> m_hiddenCategories = new HashSet<int>();
        private ElementId m_temporaryTemplateId = ElementId.InvalidElementId;

        internal View(Document document, string name, XYZ viewDirection) : base(document)
        {
            Name = name;
            ViewDirection = viewDirection;
        }

        public XYZ ViewDirection { get; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        // Leaving the mode (InvalidElementId) drops the temporary hidings.
        public void EnableTemporaryViewPropertiesMode(ElementId templateId)
        {
            m_temporaryTemplateId = templateId;
            if (templateId == ElementId.InvalidElementId) m_hiddenCategories.Clear();
        }

        public void HideCategoryTemporary(ElementId categoryId)
        {
            if (m_temporaryTemplateId == ElementId.InvalidElementId)
                throw new System.InvalidOperationException("Temporary view properties mode is not enabled.");
            m_hiddenCategories.Add(categoryId.IntegerValue);
        }

        internal bool Shows(Element element)
        {
            return element.Category == null || !m_hiddenCategories.Contains(element.Category.Id.IntegerValue);
        }
    }

    public class View3D : View
    {
        // Every document's views: this 3D view, the plan of the reference level and the front elevation.
        internal View3D(Document document) : base(document, "{3D}", new XYZ(-1, 1, -1).Normalize())
        {
            new View(document, "Ref. Level", new XYZ(0, 0, 1));
            new View(document, "Front", new XYZ(0, -1, 0));
        }
    }
}
