// Stand-in for the host program's API (not the real thing): the UI application and its documents.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The instance constructed last becomes Current, which ExternalEvent.Raise passes to every
    /// handler it runs.
    /// </summary>
    public class UIApplication
    {
        internal static UIApplication Current { get; private set; }

        public UIApplication(Application application)
        {
            Application = application;
            Current = this;
        }

        public Application Application { get; }

        public UIDocument ActiveUIDocument { get; private set; }

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));
            return ActiveUIDocument;
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
