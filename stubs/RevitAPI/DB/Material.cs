// Stand-in for the host program's API (not the real thing): materials, their assets and fill patterns.
using System;
using System.Linq;
using Autodesk.Revit.Utility;

namespace Autodesk.Revit.DB
{
    public enum MaterialAspect { Structural, Thermal }

    public enum ThermalMaterialType { Undefined, Solid, Liquid, Gas }

    public enum StructuralAssetClass { Undefined, Basic, Generic, Metal, Concrete, Wood, Liquid, Gas, Plastic }

    public class Material : Element
    {
        private int m_transparency;

        private Material(Document document, string name) : base(document) { Name = name; }

        public static ElementId Create(Document document, string name)
        {
            if (document.Elements.OfType<Material>().Any(m => m.Name == name)) throw new ArgumentException("A material named " + name + " exists.");
            return new Material(document, name).Id;
        }

        public Color Color { get; set; } = new Color(127, 127, 127);
        public string MaterialClass { get; set; } = "";
        public string MaterialCategory { get; set; } = "";
        public ElementId SurfacePatternId { get; set; } = ElementId.InvalidElementId;
        public ElementId CutPatternId { get; set; } = ElementId.InvalidElementId;
        public ElementId AppearanceAssetId { get; set; } = ElementId.InvalidElementId;
        public ElementId ThermalAssetId { get; private set; } = ElementId.InvalidElementId;
        public ElementId StructuralAssetId { get; private set; } = ElementId.InvalidElementId;

        public int Transparency
        {
            get { return m_transparency; }
            set
            {
                if (value < 0 || value > 100) throw new ArgumentOutOfRangeException("value", "Transparency runs from 0 to 100.");
                m_transparency = value;
            }
        }

        public void SetMaterialAspectByPropertySet(MaterialAspect aspect, ElementId propertySetId)
        {
            PropertySetElement set = Document.GetElement(propertySetId) as PropertySetElement;
            if (aspect == MaterialAspect.Thermal && set?.GetThermalAsset() != null) ThermalAssetId = propertySetId;
            else if (aspect == MaterialAspect.Structural && set?.GetStructuralAsset() != null) StructuralAssetId = propertySetId;
            else throw new ArgumentException("The property set does not hold that aspect.");
        }
    }

    public class ThermalAsset
    {
        public ThermalAsset(string name, ThermalMaterialType type) { Name = name; ThermalMaterialType = type; }

        public string Name { get; set; }
        public ThermalMaterialType ThermalMaterialType { get; }
    }

    public class StructuralAsset
    {
        public StructuralAsset(string name, StructuralAssetClass assetClass) { Name = name; StructuralAssetClass = assetClass; }

        public string Name { get; set; }
        public StructuralAssetClass StructuralAssetClass { get; }
    }

    public class PropertySetElement : Element
    {
        private readonly ThermalAsset m_thermal;
        private readonly StructuralAsset m_structural;

        private PropertySetElement(Document document, string name, ThermalAsset thermal, StructuralAsset structural) : base(document)
        {
            Name = name;
            m_thermal = thermal;
            m_structural = structural;
        }

        public static PropertySetElement Create(Document document, ThermalAsset asset) { return new PropertySetElement(document, asset.Name, asset, null); }
        public static PropertySetElement Create(Document document, StructuralAsset asset) { return new PropertySetElement(document, asset.Name, null, asset); }
        public ThermalAsset GetThermalAsset() { return m_thermal; }
        public StructuralAsset GetStructuralAsset() { return m_structural; }
    }

    public class AppearanceAssetElement : Element
    {
        private readonly Asset m_asset;

        private AppearanceAssetElement(Document document, string name, Asset asset) : base(document)
        {
            Name = name;
            m_asset = asset.Copy(name);
        }

        public static AppearanceAssetElement Create(Document document, string name, Asset asset)
        {
            if (document.Elements.OfType<AppearanceAssetElement>().Any(a => a.Name == name)) throw new ArgumentException("An appearance asset named " + name + " exists.");
            return new AppearanceAssetElement(document, name, asset);
        }

        public Asset GetRenderingAsset() { return m_asset; }
    }

    public class FillPattern
    {
        public FillPattern(string name) { Name = name; }

        public string Name { get; }
    }

    public class FillPatternElement : Element
    {
        private readonly FillPattern m_pattern;

        private FillPatternElement(Document document, FillPattern pattern) : base(document)
        {
            Name = pattern.Name;
            m_pattern = pattern;
        }

        public static FillPatternElement Create(Document document, FillPattern pattern) { return new FillPatternElement(document, pattern); }
        public FillPattern GetFillPattern() { return m_pattern; }
    }
}
