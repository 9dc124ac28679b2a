// Stand-in for the host program's API (not the real thing): parameters, definitions, shared parameter files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        internal Parameter(Element element, Definition definition, bool readOnly)
        {
            Element = element;
            Definition = definition;
            IsReadOnly = readOnly;
        }

        internal Element Element { get; }
        internal object Value { get; set; }
        public Definition Definition { get; }
        public StorageType StorageType => Definition.StorageType;
        public bool IsReadOnly { get; }

        public double AsDouble() => Value is double d ? d : 0;
        public int AsInteger() => Value is int i ? i : 0;
        public string AsString() => Value as string;
        public string AsValueString() => Definition.Format(Element.Document, Value);

        public bool Set(double value) => Store(StorageType.Double, value);
        public bool Set(int value) => Store(StorageType.Integer, value);
        public bool Set(string value) => Store(StorageType.String, value);
        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        public bool SetValueString(string valueString)
        {
            object v;
            return Definition.TryParse(Element.Document, valueString, out v) && Store(StorageType, v);
        }

        bool Store(StorageType type, object value)
        {
            if (IsReadOnly) throw new InvalidOperationException("The parameter is read-only.");
            if (type != StorageType) throw new InvalidOperationException("The parameter's storage type is " + StorageType + ", not " + type + ".");
            Value = value;
            return true;
        }
    }

    public class ParameterSet : IEnumerable<Parameter>
    {
        readonly List<Parameter> m_items;

        internal ParameterSet(IEnumerable<Parameter> parameters) { m_items = parameters.ToList(); }

        public int Size => m_items.Count;
        public IEnumerator<Parameter> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Definition
    {
        internal Definition(string name, ParameterType type, BuiltInParameterGroup group)
        {
            Name = name;
            ParameterType = type;
            ParameterGroup = group;
            StorageType = UnitUtils.StorageTypeOf(type);
            UnitType = UnitUtils.UnitTypeOf(type);
        }

        public string Name { get; }
        public ParameterType ParameterType { get; }
        public BuiltInParameterGroup ParameterGroup { get; }
        public UnitType UnitType { get; protected set; }
        internal StorageType StorageType { get; set; }

        internal string Format(Document document, object value)
        {
            if (value == null) return null;
            if (value is double d)
                return UnitType == UnitType.UT_Undefined ? d.ToString(CultureInfo.InvariantCulture)
                    : UnitFormatUtils.Format(document.GetUnits(), UnitType, d, false, false, new FormatValueOptions { AppendUnitSymbol = true });
            if (value is ElementId id) return document.GetElement(id)?.Name ?? "";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal bool TryParse(Document document, string text, out object value)
        {
            value = null;
            switch (StorageType)
            {
                case StorageType.String: value = text; return true;
                case StorageType.Integer:
                    int i;
                    if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return false;
                    value = i;
                    return true;
                case StorageType.Double:
                    double d;
                    bool ok = UnitType == UnitType.UT_Undefined ? double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                        : UnitFormatUtils.TryParse(document.GetUnits(), UnitType, text, out d);
                    value = d;
                    return ok;
                default: return false;
            }
        }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ParameterType type, BuiltInParameterGroup group) : base(name, type, group) { }

        internal InternalDefinition(BuiltInParameter builtIn, StorageType storage, UnitType unit) : base(builtIn.ToString(), ParameterType.Invalid, BuiltInParameterGroup.INVALID)
        {
            BuiltInParameter = builtIn;
            StorageType = storage;
            UnitType = unit;
        }

        public BuiltInParameter BuiltInParameter { get; } = BuiltInParameter.INVALID;
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(Guid guid, string name, ParameterType type, DefinitionGroup owner, string description,
            BuiltInParameterGroup group = BuiltInParameterGroup.INVALID) : base(name, type, group)
        {
            GUID = guid;
            OwnerGroup = owner;
            Description = description;
        }

        public Guid GUID { get; }
        public DefinitionGroup OwnerGroup { get; }
        public string Description { get; }
    }

    public class Definitions : IEnumerable<Definition>
    {
        internal readonly List<Definition> m_items = new List<Definition>();
        public int Size => m_items.Count;
        public Definition get_Item(string name) => m_items.FirstOrDefault(d => d.Name == name);
        public IEnumerator<Definition> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal readonly List<DefinitionGroup> m_items = new List<DefinitionGroup>();
        public int Size => m_items.Count;
        public DefinitionGroup get_Item(string name) => m_items.FirstOrDefault(g => g.Name == name);
        public IEnumerator<DefinitionGroup> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A shared parameter file: tab-separated rows; a row whose first cell starts with '*' names the columns of
    /// the rows of that kind (META, GROUP, PARAM); '#' starts a comment line.
    /// </summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string fileName)
        {
            var headers = new Dictionary<string, string[]>();
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] cells = line.Split('\t');
                if (cells[0].StartsWith("*")) { headers[cells[0].Substring(1)] = cells; continue; }
                string[] header;
                if (!headers.TryGetValue(cells[0], out header)) continue;
                Func<string, string> cell = column =>
                {
                    int i = Array.IndexOf(header, column);
                    return i > 0 && i < cells.Length ? cells[i] : "";
                };
                if (cells[0] == "GROUP")
                {
                    var g = new DefinitionGroup(cell("NAME"));
                    groups[cell("ID")] = g;
                    Groups.m_items.Add(g);
                }
                else if (cells[0] == "PARAM")
                {
                    DefinitionGroup g;
                    if (!groups.TryGetValue(cell("GROUP"), out g)) continue;
                    g.Definitions.m_items.Add(new ExternalDefinition(new Guid(cell("GUID")), cell("NAME"), ParseType(cell("DATATYPE")), g, cell("DESCRIPTION")));
                }
            }
        }

        // the file names data types in capitals with '_' between words: LENGTH, YESNO, HVAC_PRESSURE ...
        static ParameterType ParseType(string dataType)
        {
            foreach (ParameterType t in Enum.GetValues(typeof(ParameterType)))
                if (string.Equals(t.ToString(), dataType.Replace("_", ""), StringComparison.OrdinalIgnoreCase)) return t;
            return ParameterType.Invalid;
        }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }
}
