// Stand-in for the host program's API (not the real thing): documents, their elements and family files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document : IDisposable
    {
        readonly List<Element> m_elements = new List<Element>();
        Units m_units = new Units();
        int m_nextId = 1;

        internal Document(Application application, bool isFamilyDocument)
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            if (isFamilyDocument)
            {
                FamilyManager = new FamilyManager(this);
                OwnerFamily = new Family(this, true);
            }
            new View3D(this);
        }

        public Application Application { get; }
        public bool IsFamilyDocument { get; }
        public FamilyManager FamilyManager { get; }
        public Family OwnerFamily { get; }
        public Settings Settings { get; } = new Settings();
        public string PathName { get; internal set; } = "";
        internal IEnumerable<Element> Elements => m_elements;
        internal Transaction OpenTransaction { get; set; }

        /// <summary>
        /// Ids are handed out in creation order from 1, and nothing checks for an open transaction,
        /// whereas Revit throws ModificationOutsideTransactionException for any change made outside
        /// a transaction.
        /// </summary>
        internal void AddElement(Element e)
        {
            e.Id = new ElementId(m_nextId++);
            m_elements.Add(e);
        }

        internal void RemoveElement(Element e) => m_elements.Remove(e);

        public Element GetElement(ElementId id) => m_elements.FirstOrDefault(e => e.Id == id);

        /// <summary>A copy of the document's units, as the host gives; SetUnits writes one back.</summary>
        public Units GetUnits() => m_units.Copy();
        public void SetUnits(Units units) => m_units = units.Copy();

        // The state a transaction restores on rollback: the elements, their built-in parameter values and
        // categories, and the family manager's types, parameters and values.
        internal Action Snapshot()
        {
            // Rollback here restores only the element list, built-in parameter values, categories
            // and what FamilyManager.Snapshot captures. Names, pins, locations, the path, the
            // units and the next id keep any changes, whereas a Revit rollback undoes every change
            // made in the transaction.
            var elements = m_elements.ToList();
            var values = elements.SelectMany(e => e.BuiltInParameters).ToDictionary(p => p, p => p.Value);
            var categories = elements.ToDictionary(e => e, e => e.Category);
            Action family = FamilyManager?.Snapshot();
            return () =>
            {
                m_elements.Clear();
                m_elements.AddRange(elements);
                foreach (var v in values) v.Key.Value = v.Value;
                foreach (var c in categories) c.Key.Category = c.Value;
                family?.Invoke();
            };
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && (options == null || !options.OverwriteExistingFile))
                throw new InvalidOperationException("The file exists already: " + filepath);
            ToXml().Save(filepath);
            PathName = filepath;
        }

        public bool Close(bool saveModified)
        {
            if (saveModified && PathName != "") SaveAs(PathName, new SaveAsOptions { OverwriteExistingFile = true });
            m_elements.Clear();
            return true;
        }

        public void Dispose() => m_elements.Clear();

        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            Document source = Open(Application, filename);
            if (!source.IsFamilyDocument) throw new ArgumentException("Not a family file: " + filename);
            string name = Path.GetFileNameWithoutExtension(filename);
            Family loaded = m_elements.OfType<Family>().FirstOrDefault(f => !f.IsOwnerFamily && f.Name == name);
            family = loaded;
            if (loaded != null)
            {
                bool overwrite;
                // The stub always passes false for the family-in-use flag and ignores the
                // overwrite value the callback sets, so it removes and rebuilds every symbol from
                // the file's types. In Revit the flag tells whether instances exist, and the
                // overwrite value decides whether existing types' parameter values are replaced.
                if (!familyLoadOptions.OnFamilyFound(false, out overwrite)) return false;
                foreach (FamilySymbol s in m_elements.OfType<FamilySymbol>().Where(s => s.Family == loaded).ToList()) RemoveElement(s);
            }
            else
            {
                family = loaded = new Family(this, false) { Name = name };
            }
            loaded.Category = source.OwnerFamily.Category;
            foreach (FamilyType t in source.FamilyManager.Types) new FamilySymbol(this, loaded, t.Name);
            return true;
        }

        public bool LoadFamilySymbol(string filename, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            Family family;
            LoadFamily(filename, familyLoadOptions, out family);
            Family loaded = family;
            symbol = m_elements.OfType<FamilySymbol>().FirstOrDefault(s => loaded != null && s.Family == loaded && s.Name == symbolName);
            return symbol != null;
        }

        // A file is plain XML: <Family> for a family (.rfa) or template (.rft), <Project> for a project (.rvt).
        XElement ToXml()
        {
            var root = new XElement(IsFamilyDocument ? "Family" : "Project");
            if (IsFamilyDocument)
            {
                if (OwnerFamily.Category != null) root.Add(new XAttribute("category", "OST_" + OwnerFamily.Category.Name));
                if (FamilyManager.CurrentType != null) root.Add(new XAttribute("currentType", FamilyManager.CurrentType.Name));
                foreach (FamilyParameter p in FamilyManager.m_parameters)
                {
                    var x = new XElement("Parameter", new XAttribute("name", p.Definition.Name), new XAttribute("type", p.Definition.ParameterType),
                        new XAttribute("group", p.Definition.ParameterGroup), new XAttribute("instance", p.IsInstance));
                    if (p.Description != "") x.Add(new XAttribute("description", p.Description));
                    if (p.IsShared) x.Add(new XAttribute("guid", p.GUID));
                    root.Add(x);
                }
                foreach (FamilyType t in FamilyManager.m_types)
                    root.Add(new XElement("Type", new XAttribute("name", t.Name), FamilyManager.m_parameters.Where(t.HasValue).Select(p =>
                        new XElement("Value", new XAttribute("parameter", p.Definition.Name), ValueText(t.m_values[p])))));
            }
            foreach (Element e in m_elements)
            {
                if (e is ReferencePlane r)
                    root.Add(new XElement("ReferencePlane", new XAttribute("name", r.Name), new XAttribute("origin", Extrusion.Text(r.Plane.Origin)),
                        new XAttribute("normal", Extrusion.Text(r.Plane.Normal))));
                else if (e is Extrusion x)
                    root.Add(x.ToXml());
            }
            return root;
        }

        static string ValueText(object v) => v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : v is ElementId id ? id.ToString() : Convert.ToString(v, CultureInfo.InvariantCulture);

        internal static Document Open(Application application, string path)
        {
            XElement root;
            try
            {
                root = XDocument.Load(path).Root;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                throw new Exceptions.InvalidOperationException("The file cannot be opened: " + path, e);
            }
            if (root.Name != "Family" && root.Name != "Project") throw new Exceptions.InvalidOperationException("Not a family or project file: " + path);
            var document = new Document(application, root.Name == "Family") { PathName = path };
            foreach (XElement x in root.Elements())
            {
                if (x.Name == "ReferencePlane")
                    new ReferencePlane(document, (string)x.Attribute("name"), new Plane(Extrusion.Point((string)x.Attribute("normal")), Extrusion.Point((string)x.Attribute("origin"))));
                else if (x.Name == "Extrusion")
                    Extrusion.FromXml(document, x);
            }
            if (!document.IsFamilyDocument) return document;
            FamilyManager manager = document.FamilyManager;
            string category = (string)root.Attribute("category");
            if (category != null) document.OwnerFamily.Category = document.Settings.Categories.get_Item((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), category));
            foreach (XElement x in root.Elements("Parameter"))
            {
                string name = (string)x.Attribute("name");
                var type = (ParameterType)Enum.Parse(typeof(ParameterType), (string)x.Attribute("type") ?? "Text", true);
                var group = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), (string)x.Attribute("group") ?? "INVALID", true);
                string guid = (string)x.Attribute("guid");
                Definition definition = guid == null ? (Definition)new InternalDefinition(name, type, group) : new ExternalDefinition(new Guid(guid), name, type, null, "", group);
                FamilyParameter p = manager.Add(definition, (bool?)x.Attribute("instance") ?? false);
                p.Description = (string)x.Attribute("description") ?? "";
            }
            foreach (XElement x in root.Elements("Type"))
            {
                var values = new Dictionary<FamilyParameter, object>();
                foreach (XElement v in x.Elements("Value"))
                {
                    FamilyParameter p = manager.get_Parameter((string)v.Attribute("parameter"));
                    if (p == null) throw new Exceptions.InvalidOperationException("Unknown parameter in type " + (string)x.Attribute("name") + ": " + (string)v.Attribute("parameter"));
                    values[p] = ParseValue(p.StorageType, v.Value);
                }
                manager.m_types.Add(new FamilyType((string)x.Attribute("name"), values));
            }
            string current = (string)root.Attribute("currentType");
            if (manager.m_types.Count > 0) manager.CurrentType = manager.m_types.FirstOrDefault(t => t.Name == current) ?? manager.m_types[0];
            return document;
        }

        static object ParseValue(StorageType type, string text)
        {
            switch (type)
            {
                case StorageType.Double: return double.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.ElementId: return new ElementId(int.Parse(text, CultureInfo.InvariantCulture));
                default: return text;
            }
        }
    }
}
