// Stand-in for the host program's API (not the real thing): element ids, elements, categories.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public bool Equals(ElementId other) => !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString();
    }

    public partial class Element
    {
        readonly Dictionary<BuiltInParameter, Parameter> m_builtIns = new Dictionary<BuiltInParameter, Parameter>();
        string m_name = "";

        protected Element(Document document)
        {
            Document = document;
            document.AddElement(this);
        }

        public Document Document { get; }
        public ElementId Id { get; internal set; }
        public virtual string Name { get => m_name; set => m_name = value ?? ""; }
        /// <summary>
        /// The setter is public here, while in Revit Element.Category can only be read.
        /// </summary>
        public Category Category { get; set; }
        public bool Pinned { get; set; }
        public Location Location { get; protected set; }
        internal IEnumerable<Parameter> BuiltInParameters => m_builtIns.Values;
        public ParameterSet Parameters => new ParameterSet(m_builtIns.Values);

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            Parameter p;
            return m_builtIns.TryGetValue(parameterId, out p) ? p : null;
        }

        internal Parameter AddBuiltInParameter(BuiltInParameter p, StorageType s, UnitType u)
        {
            var parameter = new Parameter(this, new InternalDefinition(p, s, u), false);
            m_builtIns[p] = parameter;
            return parameter;
        }

        public virtual GeometryElement get_Geometry(Options options) => null;
    }

    public class Category
    {
        internal Category(BuiltInCategory category)
        {
            // Ids come out as -2000000 minus the enum value, e.g. -2000000 for OST_GenericModel
            // and -2000001 for OST_HiddenLines, whereas a Revit category's id equals its
            // BuiltInCategory value.
            Id = new ElementId(IdOf(category));
            Name = category.ToString().Substring(4);
        }

        // categories have negative ids, as in the host, so they never meet an element's id
        internal static int IdOf(BuiltInCategory category) => -2000000 - (int)category;
        public ElementId Id { get; }
        public string Name { get; }
    }

    public class Categories
    {
        readonly Dictionary<BuiltInCategory, Category> m_categories = new Dictionary<BuiltInCategory, Category>();

        public Category get_Item(BuiltInCategory category)
        {
            Category c;
            if (!m_categories.TryGetValue(category, out c)) c = m_categories[category] = new Category(category);
            return c;
        }
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    /// <summary>The host hands external commands a set of elements and categories; the stand-in's sets stay empty.</summary>
    public class ElementSet { }

    public class CategorySet { }

    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }
}
