using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// The context a builder works in: the paths of a meta document's family files and its container family
    /// </summary>
    public class StaticBuilderData
    {
        public String TemplateDirectory;
        public String ContainerTemplateName;
        public String ContentTemplateName;
        public String ContainerFileDirectory;
        public String ContainerFileName;
        public String ContainerSymbolName;
        public String ContentFileDirectory;
        public String ContentFileName;
        public String ContentSymbolName;
        public String SATFilePath;

        public Document ContainerDocument;
        /// <summary>
        /// XReference, YReference, ZReference: the reference plane's name, the plane once resolved, and 1 when its normal is inverted
        /// </summary>
        public IDictionary<String, Tuple<String, ReferencePlane, int>> References;
        public ReferencePlane AttachmentPlane;
        public Transform PlacementTransform;
    }
}
