using System;
using System.Globalization;

using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public static partial class RevitParameterUtils
    {
        #region Typed Parameter Values

        public static bool SetFamilyParameterWithTypeConvert(Document rDocument, FamilyType rFamilyType, string pParameterName, string value, string pUnits)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            object typedValue = RevitParameterUtils.ToStorageValue(rParameter, value, pUnits);
            if (typedValue is double) return RevitParameterUtils.SetFamilyParameter(rDocument, rFamilyType, pParameterName, (double)typedValue);
            if (typedValue is int) return RevitParameterUtils.SetFamilyParameter(rDocument, rFamilyType, pParameterName, (int)typedValue);
            if (typedValue is string) return RevitParameterUtils.SetFamilyParameter(rDocument, rFamilyType, pParameterName, (string)typedValue);
            return false;
        }

        public static bool SetSharedParameterWithTypeConvert(Document rDocument, FamilyType rFamilyType, string pParameterName, string value, string pUnits)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetSharedParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            object typedValue = RevitParameterUtils.ToStorageValue(rParameter, value, pUnits);
            if (typedValue is double) return RevitParameterUtils.SetSharedParameter(rDocument, rFamilyType, pParameterName, (double)typedValue);
            if (typedValue is int) return RevitParameterUtils.SetSharedParameter(rDocument, rFamilyType, pParameterName, (int)typedValue);
            if (typedValue is string) return RevitParameterUtils.SetSharedParameter(rDocument, rFamilyType, pParameterName, (string)typedValue);
            return false;
        }

        // The value parsed for the parameter's storage type (a double in internal units when units are given), null when it does not parse
        private static object ToStorageValue(FamilyParameter rParameter, string value, string pUnits)
        {
            switch (rParameter.StorageType)
            {
                case StorageType.Double:
                    double dValue;
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)) return null;
                    return String.IsNullOrEmpty(pUnits) ? dValue : RevitUnitUtils.ConvertToInternalUnits(pUnits, dValue);
                case StorageType.Integer:
                    int iValue;
                    if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue)) return null;
                    return iValue;
                case StorageType.String:
                    return value;
                default:
                    return null;
            }
        }

        #endregion Typed Parameter Values
    }
}
