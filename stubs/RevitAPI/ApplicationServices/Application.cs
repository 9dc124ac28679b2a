// Stand-in for the host program's API (not the real thing): the application, its documents and shared parameter file.
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.Utility;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { Unknown = -1, English_USA = 0, German, Spanish, French, Italian, Dutch, Chinese_Simplified, Chinese_Traditional, Japanese, Korean, Russian, Czech, Polish, Hungarian, Brazilian_Portuguese }

    public class Application
    {
        public Application() { }

        public LanguageType Language { get; set; } = LanguageType.German;
        public Creation.Application Create { get; } = new Creation.Application();
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>Opens a family (.rfa) or project (.rvt) file written as the stand-in's XML.</summary>
        public Document OpenDocumentFile(string fileName) => Document.Open(this, fileName);

        /// <summary>A new, unsaved family document from a family template (.rft), which has the family file's form.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            Document template = Document.Open(this, templateFileName);
            if (!template.IsFamilyDocument) throw new Exceptions.InvalidOperationException("Not a family template: " + templateFileName);
            template.PathName = "";
            return template;
        }

        public DefinitionFile OpenSharedParameterFile()
        {
            return File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;
        }

        public AssetSet get_Assets(AssetType assetType) => AssetSet.Library(assetType);
    }

    public class ControlledApplication
    {
        readonly Application m_application;

        public ControlledApplication(Application app) { m_application = app; }

        public LanguageType Language => m_application.Language;
    }
}
