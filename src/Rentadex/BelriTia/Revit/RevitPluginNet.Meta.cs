using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public partial class RevitPluginNet
    {
        readonly Dictionary<String, RevitMetaComNet> m_metaClasses = new Dictionary<String, RevitMetaComNet>();

        /// <summary>
        /// The document's creation option, else the one of the global options, else the default
        /// </summary>
        public unsafe String ResolveCreationOption(m3dDocumentC* document, String key, String defaultValue)
        {
            String value;
            IDictionary<String, String> creationOptions = document == null ? null : (IDictionary<String, String>)RevitMetaDocumentUtils.GetRecordTarget(document);
            if (creationOptions != null && creationOptions.TryGetValue(key, out value))
            {
                return value;
            }

            value = this.GetGlobalOption("CreationOptions", key);
            return String.IsNullOrEmpty(value) ? defaultValue : value;
        }

        internal void RegisterMetaClass(String classKey, RevitMetaComNet metaClass)
        {
            m_metaClasses[classKey] = metaClass;
        }

        public unsafe int ExecuteCallback(String name, m3dDocumentC* mDocument, Document rDocument)
        {
            RevitMetaComNet metaClass;
            if (!m_metaClasses.TryGetValue(name, out metaClass))
            {
                return 0;
            }
            return metaClass.Execute(mDocument, rDocument);
        }

        /// <summary>
        /// The builder context of a meta document: its paths, its container family document, the reference planes named
        /// by its creation options, the attachment plane and the placement transform (identity when fewer than two planes resolve)
        /// </summary>
        public unsafe StaticBuilderData CreateBuilderData(m3dDocumentC* document)
        {
            StaticBuilderData context = this.CreateContextFromMetaDocument(document);
            context.ContainerDocument = this.OpenOrCreateFamilyDocument(context.ContainerFileDirectory, context.ContainerFileName, context.TemplateDirectory, context.ContainerTemplateName);
            if (context.ContainerDocument == null)
            {
                return null;
            }

            context.References = new Dictionary<String, Tuple<String, ReferencePlane, int>>();
            foreach (String referenceKey in new String[] { "XReference", "YReference", "ZReference" })
            {
                context.References[referenceKey] = new Tuple<String, ReferencePlane, int>(this.ResolveCreationOption(document, referenceKey, ""), null, 0);
            }
            bool resolved = this.ResolveReferencePlanes(context.ContainerDocument, context.References);

            context.AttachmentPlane = this.ResolveAttachmentPlane(context, document);
            context.PlacementTransform = resolved ? this.CalculateRevitPlacementTransform(context.ContainerDocument, context.References) : Transform.Identity;
            return context;
        }
    }
}
