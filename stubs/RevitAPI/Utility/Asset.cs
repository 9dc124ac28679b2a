// Stand-in for the host program's API (not the real thing): rendering assets and the asset library.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Utility
{
    /// <summary>
    /// Models assets as named lists of string properties. The library holds five appearance
    /// templates, each with a description equal to its name and the category Default, and gives an
    /// empty set for any other asset type.
    /// </summary>
    public enum AssetType { Appearance, Structural, Thermal }

    public enum AssetPropertyType { APT_Unknown, APT_String }

    public abstract class AssetProperty
    {
        internal AssetProperty(string name) { Name = name; }

        public string Name { get; }
        public abstract AssetPropertyType Type { get; }
    }

    public class AssetPropertyString : AssetProperty
    {
        internal AssetPropertyString(string name, string value) : base(name) { Value = value; }

        public string Value { get; set; }
        public override AssetPropertyType Type { get { return AssetPropertyType.APT_String; } }
    }

    public class Asset
    {
        private readonly List<AssetProperty> m_properties;

        internal Asset(string name, IEnumerable<AssetProperty> properties)
        {
            Name = name;
            m_properties = properties.ToList();
        }

        public string Name { get; }
        public AssetProperty this[string name] { get { return m_properties.FirstOrDefault(p => p.Name == name); } }

        internal Asset Copy(string name)
        {
            return new Asset(name, m_properties.Select(p => (AssetProperty)new AssetPropertyString(p.Name, ((AssetPropertyString)p).Value)));
        }
    }

    public class AssetSet : IEnumerable<Asset>
    {
        private readonly List<Asset> m_assets;

        private AssetSet(IEnumerable<Asset> assets) { m_assets = assets.ToList(); }

        public IEnumerator<Asset> GetEnumerator() { return m_assets.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        // The application's library: the appearance templates, each with its description and category.
        internal static AssetSet Library(AssetType type)
        {
            if (type != AssetType.Appearance) return new AssetSet(new Asset[0]);
            return new AssetSet(new[] { "Generic", "Metal", "Concrete", "Glass", "Wood" }.Select(n => new Asset(n,
                new AssetProperty[] { new AssetPropertyString("description", n), new AssetPropertyString("category", "Default") })));
        }
    }
}
