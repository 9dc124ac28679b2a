using System.Linq;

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

    }
}
