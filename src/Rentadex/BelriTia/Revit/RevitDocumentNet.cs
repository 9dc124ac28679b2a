/*
 * Wraps a Revit Document for a scripting root, passing the root's Helper to the ContextObject base
 * and keeping the document for derived classes.
 */
using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    ///<summary>
    ///Represents a document within RevitScripting root.
    ///</summary>
    public class RevitDocumentNet : ContextObject
    {
        protected Document pDocument;

        public RevitDocumentNet(RevitScriptingRootNet pScriptingRoot, Document pDocument)
            : base(pScriptingRoot.Helper)
        {
            this.pDocument = pDocument;
        }
    }
}
