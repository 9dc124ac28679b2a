/*
 * Holds a Revit material together with its physical and thermal property-set elements. The
 * constructor stores them once and three read-only properties expose them. No argument is checked,
 * so a null passed in comes back as null.
 */
using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public class MaterialContext : IMaterialContext
    {
        private Material m_common;
        private PropertySetElement m_physical;
        private PropertySetElement m_thermal;

        public MaterialContext(Material rMaterial, PropertySetElement rPhysical, PropertySetElement rThermal)
        {
            m_common = rMaterial;
            m_physical = rPhysical;
            m_thermal = rThermal;
        }

        public Material Common
        {
            get { return m_common; }
        }

        public PropertySetElement Physical
        {
            get { return m_physical; }
        }

        public PropertySetElement Thermal
        {
            get { return m_thermal; }
        }
    }
}
