using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Rentadex.BelriTia.Revit
{
    ///<summary>
    ///Represents a project document within RevitScripting root.
    ///</summary>
    public class RevitProjectDocumentNet : RevitDocumentNet
    {
        /// <summary>
        /// constructor
        /// </summary>
        public RevitProjectDocumentNet(RevitScriptingRootNet pScriptingRoot, Autodesk.Revit.DB.Document pDocument)
            : base(pScriptingRoot, pDocument)
        {
            
        }

    }
}
