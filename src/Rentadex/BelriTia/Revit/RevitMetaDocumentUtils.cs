using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// Utility class for dealing with meta-attributes of a RevitDocumentProxy
    /// </summary>
    public static class RevitMetaDocumentUtils
    {
        /// <summary>
        /// Returns the material classification configuration of a variable from the global options
        /// </summary>
        /// <param name="mDocument"></param>
        /// <param name="variableName"></param>
        /// <returns></returns>
        public static unsafe string GetMaterialClassificationVariableConfiguration(m3dDocumentC* mDocument, string variableName)
        {
            // The value is read from the "MatMap" section of the plug-in's global options, keyed
            // by the variable name.
            return RevitPluginNet.Instance().GetGlobalOption("MatMap", variableName);
        }

        /// <summary>
        /// Returns the object a native record's slot holds a handle to (null for an empty slot)
        /// </summary>
        internal static unsafe object GetRecordTarget(void* record)
        {
            long slot = *(long*)record;
            return slot == 0 ? null : GCHandle.FromIntPtr(new IntPtr(slot)).Target;
        }

        private static unsafe RevitMetaAttribute GetAttribute(mExtAttrBaseC* mParameter)
        {
            return (RevitMetaAttribute)GetRecordTarget(mParameter);
        }

        public static unsafe string GetFamilyParameterName(mExtAttrBaseC* mParameter)
        {
            return GetAttribute(mParameter).Name;
        }

        public static unsafe string GetFamilyParameterDescription(mExtAttrBaseC* mParameter)
        {
            return GetAttribute(mParameter).Description;
        }

        public static unsafe string GetFamilyParameterValue(mExtAttrBaseC* mParameter)
        {
            return GetAttribute(mParameter).Value;
        }

        /// <summary>
        /// Returns the group of an attribute; without one, or where it names no BuiltInParameterGroup, INVALID (Other)
        /// </summary>
        public static unsafe string GetFamilyParameterGroupName(mExtAttrBaseC* mParameter)
        {
            string group = GetAttribute(mParameter).Group;
            BuiltInParameterGroup parameterGroup;
            return Enum.TryParse(group, true, out parameterGroup) ? group : BuiltInParameterGroup.INVALID.ToString();
        }

        public static unsafe string GetFamilyParameterUnits(mExtAttrBaseC* mParameter)
        {
            return GetAttribute(mParameter).Units;
        }

        /// <summary>
        /// Returns the parameter type of an attribute; without one, the type matching its units
        /// </summary>
        public static unsafe string GetFamilyParameterParameterTypeName(mExtAttrBaseC* mParameter)
        {
            RevitMetaAttribute attribute = GetAttribute(mParameter);
            return String.IsNullOrEmpty(attribute.ParameterType) ? RevitUnitUtils.GetMatchingParameterType(attribute.Units ?? "") : attribute.ParameterType;
        }

        /// <summary>
        /// Returns the shared attributes of a classification, keyed by the shared parameter's GUID
        /// </summary>
        public static unsafe IDictionary<string, RevitSharedAttribute> GetSharedAttributes(m3dDocumentC* mDocument, mDocClassifyIdInfoC* mClassification)
        {
            return (IDictionary<string, RevitSharedAttribute>)GetRecordTarget(mClassification);
        }

    }
}
