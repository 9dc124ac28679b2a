using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// Converts a value with a unit (or a plain number in the configured unit) into Revit's internal units
    /// </summary>
    public class RevitUnitValueConverter : IValueConverter
    {
        private string m_unitSymbol;

        public RevitUnitValueConverter(string pUnitSymbol)
        {
            m_unitSymbol = pUnitSymbol;
        }

        public string Convert(Document rDocument, string orgValue)
        {
            string unit = RevitUnitUtils.ExtractUnitFromString(orgValue);
            string number = RevitUnitUtils.ExtractValueFromString(orgValue);
            if (unit.Length == 0)
            {
                unit = m_unitSymbol;
            }

            double value;
            if (unit.Length == 0 || !Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return orgValue;
            }
            return RevitUnitUtils.ConvertToInternalUnits(unit, value).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Sets a value on the material property the setter was configured with
    /// </summary>
    public class RevitMaterialPropertySetter : IValueSetter
    {
        private string m_propertyName;

        public RevitMaterialPropertySetter(string pPropertyName)
        {
            m_propertyName = pPropertyName;
        }

        public bool SetValue(IMaterialContext rMaterial, string value)
        {
            return RevitMaterialUtils.SetMaterialProperty(rMaterial.Common, m_propertyName, value);
        }
    }
}
