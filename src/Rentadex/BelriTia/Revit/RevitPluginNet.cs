/*
 * Bridges a native part-description document model and Revit, held as one process-wide instance
 * created by InitInstance and released by Teardown. It turns per-document creation options into
 * the folders, file names and symbol names used to build container and content family files, and
 * creates those folders. It finds named or default reference planes and turns them into a
 * placement transform, then opens, creates, saves and closes family documents and adds or fills
 * their parameters. It imports SAT geometry under a rotation and offset, and batch-converts
 * folders of .rfa files or the active family document through dialogs. It also serves as the
 * failure preprocessor for its own transactions, so Revit warnings are removed and any remaining
 * error rolls the transaction back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Globalization;
using System.Text.RegularExpressions;

using System.Windows.Forms;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Rentadex.BelriTia.Revit
{
    public partial class RevitPluginNet : IFailuresPreprocessor, IDisposable
    {
        /// <summary>
        /// The single shared instance; it is null until InitInstance runs and again after Teardown.
        /// </summary>
        static RevitPluginNet m_instance;
        UIControlledApplication m_app;
        /// <summary>
        /// Non-zero means the GUI is locked. It is volatile so each IsLocked read fetches the
        /// current value instead of a cached one.
        /// </summary>
        volatile int m_guiLocked;
        bool m_batchMode;
        /// <summary>
        /// When non-empty, this path replaces the document's PoolPath option as the container
        /// directory.
        /// </summary>
        string m_targetPath;
        /// <summary>
        /// When non-empty, this name replaces the document's FileName option as the container file
        /// name.
        /// </summary>
        string m_targetFileName;
        unsafe IPSolPlugin* m_nativeHandle;
        unsafe RevitCallback* m_callback;
        Type m_wrapperType;
        /// <summary>
        /// The UI_Application and DB_Application properties, and several methods, read through this
        /// object, so it must be assigned before any of them is used.
        /// </summary>
        RevitScriptingRootNet m_scriptingRoot;
        /// <summary>
        /// Lazily built cache that maps a connector key to a tuple of (part class, second mapping
        /// field, attribute descriptors); see ConnectorTypes.
        /// </summary>
        Dictionary<string, Tuple<string, string, List<Tuple<string, string, string>>>> m_connectorTypes;

        /// <summary>
        /// Creates and initializes the instance only on the first call. Later calls return the
        /// existing instance and ignore the application argument.
        /// </summary>
        public static RevitPluginNet InitInstance(UIControlledApplication application)
        {
            if (m_instance == null)
            {
                m_instance = new RevitPluginNet();
                m_instance.Initialize(application);
            }
            return m_instance;
        }

        /// <summary>
        /// Returns null before InitInstance and after Teardown, so callers must be ready for that.
        /// </summary>
        public static RevitPluginNet Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// Deinitializes and forgets the instance. A later InitInstance therefore builds a fresh
        /// one, and a second Teardown does nothing.
        /// </summary>
        public static void Teardown()
        {
            if (m_instance != null)
            {
                m_instance.Deinitialize();
                m_instance = null;
            }
        }

        /// <summary>
        /// Private, so InitInstance is the only way to get an instance.
        /// </summary>
        unsafe RevitPluginNet()
        {
            m_nativeHandle = null;
            m_callback = null;
            m_batchMode = false;
        }

        /// <summary>
        /// Only clears the native handle field; neither dispose helper calls into native code.
        /// </summary>
        private unsafe void DisposeManaged()
        {
            m_nativeHandle = null;
        }

        private unsafe void DisposeUnmanaged()
        {
            m_nativeHandle = null;
        }

        public UIControlledApplication RevitApplication
        {
            get
            {
                return this.m_app;
            }
        }

        /// <summary>
        /// Reads and writes go through m_scriptingRoot.
        /// </summary>
        public UIApplication UI_Application
        {
            get
            {
                return this.m_scriptingRoot.RevitUIApplication;
            }

            set
            {
                this.m_scriptingRoot.RevitUIApplication = value;
            }
        }

        public Autodesk.Revit.ApplicationServices.Application DB_Application
        {
            get
            {
                return this.m_scriptingRoot.RevitDBApplication;
            }
        }

        public String ExportTargetPath
        {
            set { m_targetPath = value; }
            get { return m_targetPath; }
        }

        public String ExportTargetFileName
        {
            set { m_targetFileName = value; }
            get { return m_targetFileName; }
        }

        /// <summary>
        /// Text of the Revit application's language enum value, as produced by its ToString.
        /// </summary>
        public String Language
        {
            get { return this.m_app.ControlledApplication.Language.ToString(); }
        }

        /// <summary>
        /// The MarshalAs attributes pass the flag across interop as a single byte rather than as a
        /// four-byte BOOL.
        /// </summary>
        public bool BatchMode
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_batchMode = value; }
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_batchMode; }
        }

        /// <summary>
        /// Built on the first read and reused afterwards, so later option changes are not picked
        /// up.
        /// </summary>
        public Dictionary<string, Tuple<string, string, List<Tuple<string, string, string>>>> ConnectorTypes
        {
            get
            {
                if(m_connectorTypes == null)
                {
                    m_connectorTypes = new Dictionary<string, Tuple<string, string, List<Tuple<string, string, string>>>>();

                    // Each key returned for the CPClassMapping section is a part class. Each part
                    // class is also a section name whose keys are attribute names.
                    foreach(var partClass in GetGlobalOptionKeys("CPClassMapping", "CP"))
                    {
                        List<Tuple<string,string,string>> attributeDataTypes = new List<Tuple<string, string, string>>();
                        foreach (var attributeKey in GetGlobalOptionKeys(partClass, ""))
                        {
                            var attributeMapping = this.GetGlobalOption(partClass, attributeKey);

                            // An attribute value split on '|' into exactly two parts carries an
                            // explicit type in its first part. Any other count keeps only the
                            // first segment and uses System.String as the type.
                            var attributeKeyValueLength = attributeMapping.Split('|');
                            if (attributeKeyValueLength.Length == 2)
                            {
                                // Strips the first and last character of the type part. For
                                // example, "<System.Double>|Width" gives (key, "Width",
                                // "System.Double").
                                var attributeMappingData = new Tuple<string, string, string>(attributeKey, attributeKeyValueLength[1], attributeKeyValueLength[0].Substring(1, attributeKeyValueLength[0].Length-2));
                                attributeDataTypes.Add(attributeMappingData);
                            }
                            else
                            {
                                var attributeMappingData = new Tuple<string, string, string>(attributeKey, attributeKeyValueLength[0], "System.String");
                                attributeDataTypes.Add(attributeMappingData);
                            }                            
                        }

                        var classMappingString = this.GetGlobalOption("CPClassMapping", partClass);
                        // The class mapping value is a ';'-separated list of "connectorKey,value"
                        // pairs. Each pair reuses the same attribute list object built above for
                        // this part class.
                        var classMappings = classMappingString.Split(';');
                        for (int classMappingsIter = 0; classMappingsIter < classMappings.Length; ++classMappingsIter)
                        {
                            var cp = classMappings[classMappingsIter];
                            var mapping = cp.Split(',');
                            // Dictionary.Add throws on a connector key that is already present. An
                            // entry without a comma makes mapping[1] throw
                            // IndexOutOfRangeException.
                            m_connectorTypes.Add(mapping[0], new Tuple<string, string, List<Tuple<string, string, string>>>(partClass, mapping[1], attributeDataTypes));
                        }
                    }
                }
                return m_connectorTypes;
            }
        }


        /// <summary>
        /// Gathers every path and name a build needs from the document's creation options and the
        /// export overrides. It then makes sure the three working folders exist.
        /// </summary>
        unsafe StaticBuilderData CreateContextFromMetaDocument(m3dDocumentC* document)
        {
            StaticBuilderData result = new StaticBuilderData();

            result.TemplateDirectory = Environment.ExpandEnvironmentVariables(this.ResolveCreationOption(document, "TemplatePath", ""));
            result.ContainerTemplateName = this.ResolveCreationOption(document, "TemplateName", "");
            result.ContentTemplateName = this.ResolveCreationOption(document, "ContentTemplateName", "");
            result.ContainerFileDirectory = this.ResolveTargetDirectory(document);
            result.ContainerFileName = this.ResolveTargetFileName(document);
            result.ContainerSymbolName = this.ResolveCreationOption(document, "Symbol", "");
            // The content folder and the SAT folder are fixed subfolders, "ContentDocs" and
            // "TempDocs", under the temporary directory.
            result.ContentFileDirectory = Path.Combine(this.ResolveTemporaryDirectory(document), "ContentDocs");
            result.ContentFileName = this.ResolveContentFileName(document);
            result.ContentSymbolName = this.ResolveContentSymbol(document);
            result.SATFilePath = Path.Combine(this.ResolveTemporaryDirectory(document), "TempDocs");

            // CreateDirectory does nothing for an existing folder. It throws ArgumentException for
            // an empty path, which happens when neither ExportTargetPath nor PoolPath yields a
            // directory.
            Directory.CreateDirectory(result.ContainerFileDirectory);
            Directory.CreateDirectory(result.ContentFileDirectory);
            Directory.CreateDirectory(result.SATFilePath);

            return result;
        }

        /// <summary>
        /// Same value as TemplateDirectory in CreateContextFromMetaDocument: the TemplatePath
        /// option with environment variables expanded.
        /// </summary>
        unsafe private String ResolveTemplateDirectory(m3dDocumentC* document)
        {
            return Environment.ExpandEnvironmentVariables(ResolveCreationOption(document, "TemplatePath", ""));
        }

        unsafe private String ResolveTemplateFileName(m3dDocumentC* document)
        {
            return ResolveCreationOption(document, "TemplateName", "");
        }

        unsafe private String ResolveContentTemplateFileName(m3dDocumentC* document)
        {
            return ResolveCreationOption(document, "ContentTemplateName", "");
        }

        /// <summary>
        /// An explicitly set export path wins. Otherwise the PoolPath option is used after
        /// environment variables are expanded.
        /// </summary>
        unsafe private String ResolveTargetDirectory(m3dDocumentC* document)
        {
            if (String.IsNullOrEmpty(m_instance.ExportTargetPath))
            {
                return Environment.ExpandEnvironmentVariables(ResolveCreationOption(document, "PoolPath", ""));
            }
            else
            {
                return this.m_targetPath;
            }
        }

        /// <summary>
        /// An explicitly set export file name wins over the document's FileName option.
        /// </summary>
        unsafe private String ResolveTargetFileName(m3dDocumentC* document)
        {
            if (String.IsNullOrEmpty(m_instance.ExportTargetFileName))
            {
                return ResolveCreationOption(document, "FileName", "");
            }
            else
            {
                return this.m_targetFileName;
            }
        }

        unsafe private String ResolveTargetSymbol(m3dDocumentC* document)
        {
            return ResolveCreationOption(document, "Symbol", "");
        }

        unsafe private String ResolveContentDirectory(m3dDocumentC* document)
        {
            return Path.Combine(this.ResolveTemporaryDirectory(document), "ContentDocs");
        }

        /// <summary>
        /// Uses the ContentFileName option when it is set. Otherwise the name is derived from the
        /// container file name.
        /// </summary>
        unsafe private String ResolveContentFileName(m3dDocumentC* document)
        {
            string contentFileName = ResolveCreationOption(document, "ContentFileName", "");
            if (String.IsNullOrWhiteSpace(contentFileName))
            {
                // Example: a target of "Valve.rfa" loses its extension to "Valve", gains
                // "Content", and ends as "ValveContent.rfa".
                contentFileName = Path.ChangeExtension(Path.ChangeExtension(ResolveTargetFileName(document), null) + "Content", "rfa");
            }
            return contentFileName;
        }

        /// <summary>
        /// Uses the ContentSymbol option when it is set. Otherwise it appends "Content" to the
        /// Symbol option, so "V100" becomes "V100Content", and an empty Symbol gives just
        /// "Content".
        /// </summary>
        unsafe private String ResolveContentSymbol(m3dDocumentC* document)
        {
            string contentSymbol = ResolveCreationOption(document, "ContentSymbol", "");
            if (String.IsNullOrWhiteSpace(contentSymbol))
            {
                contentSymbol = ResolveCreationOption(document, "Symbol", "") + "Content";
            }
            return contentSymbol;
        }

        unsafe private String ResolveSATFileDirectory(m3dDocumentC* document)
        {
            return Path.Combine(ResolveTemporaryDirectory(document), "TempDocs");
        }

        /// <summary>
        /// The TempPath option with environment variables expanded. When it is blank, a folder
        /// under the user's %TEMP% is used instead.
        /// </summary>
        unsafe private String ResolveTemporaryDirectory(m3dDocumentC* document)
        {
            String tempDirectory = Environment.ExpandEnvironmentVariables(ResolveCreationOption(document, "TempPath", ""));
            if (String.IsNullOrWhiteSpace(tempDirectory))
            {
                int revitVersion = 2015;
                // The number is appended directly after "Revit" with no separator, giving a folder
                // such as "<temp>/Rentadex/Revit2015_64".
                tempDirectory = Environment.ExpandEnvironmentVariables("%TEMP%/Rentadex/Revit") + revitVersion.ToString() + "_64";
            }

            return tempDirectory;
        }

        /// <summary>
        /// Picks the plane named by the AttachmentPlane option, which defaults to "ZReference",
        /// from the already resolved references. When no plane is resolved for it, it falls back to
        /// a horizontal plane through the origin.
        /// </summary>
        unsafe private ReferencePlane ResolveAttachmentPlane(StaticBuilderData context, m3dDocumentC* metaDocument)
        {
            bool invertedLocationAxis = false;
            ReferencePlane attachmentPlane = null;

            var attachmentPlaneType = this.ResolveCreationOption(metaDocument, "AttachmentPlane", "ZReference");
            // The References lookup is made with whatever key the option provides. Its Item2 is
            // the plane that ResolveReferencePlanes filled in, and it stays null when no plane of
            // that name was found.
            if (!string.IsNullOrWhiteSpace(attachmentPlaneType) && context.References[attachmentPlaneType].Item2 != null)
            {
                attachmentPlane = context.References[attachmentPlaneType].Item2;
            }
            else
            {
                // The inverted flag computed here is not passed back to the caller; only the plane
                // is returned.
                ResolveDefaultReferencePlane(context.ContainerDocument, ref attachmentPlane, ref invertedLocationAxis);
            }

            return attachmentPlane;
        }

        /// <summary>
        /// Returns the first reference plane whose normal is parallel to Z and which passes through
        /// the model origin. bInverted tells whether that normal points down. When none matches, it
        /// returns false and leaves both ref arguments unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ResolveDefaultReferencePlane(Document familyDocument, ref ReferencePlane pOutPlane, ref Boolean bInverted)
        {
            IList<Element> referencePlanesCollection = new FilteredElementCollector(familyDocument).WherePasses(new ElementClassFilter(typeof(ReferencePlane))).ToElements();

            XYZ locationAxis;
            ReferencePlane locationPlane;
            XYZ zAxis = XYZ.BasisZ;
            XYZ zeroOrigin = XYZ.Zero;
            foreach (var item in referencePlanesCollection)
            {
                locationPlane = (ReferencePlane)item;
                locationAxis = locationPlane.Plane.Normal;
                XYZ otherOrigin = locationPlane.Plane.Origin;
                // |n·Z| near 1 means the plane is horizontal. (0 − origin)·n is the signed
                // distance from the model origin to the plane, so near 0 means the plane passes
                // through the origin.
                double zeroNormalVec = zAxis.DotProduct(locationAxis);
                double zeroOriginPlane = (zeroOrigin - otherOrigin).DotProduct(locationAxis);
                if (Math.Abs(zeroNormalVec) >= 0.99999999
                 && Math.Abs(zeroOriginPlane) <= 0.00000001)
                {
                    pOutPlane = locationPlane;
                    // A downward normal, for example (0,0,−1), still passes the parallel test, so
                    // its direction is reported separately.
                    if (locationAxis.DotProduct(XYZ.BasisZ) < 0) 
                    { 
                        bInverted = true; 
                    }
                    else 
                    { 
                        bInverted = false; 
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a frame from the X, Y and Z reference planes. BasisX, BasisY and BasisZ are their
        /// (possibly flipped) normals, and Origin is the point where the three planes meet.
        /// </summary>
        private Transform CalculateRevitPlacementTransform(Document familyDocument, IDictionary<string, Tuple<string, ReferencePlane, int>> pReferences)
        {
            var attachmentL = pReferences["XReference"].Item2;
            var attachmentW = pReferences["YReference"].Item2;
            var attachmentH = pReferences["ZReference"].Item2;

            // A flag of 0 keeps a plane's normal; any other value reverses it.
            int xflip = -1;
            if (pReferences["XReference"].Item3 == 0)
            {
                xflip = -xflip;
            }
            int yflip = -1;
            if (pReferences["YReference"].Item3 == 0)
            {
                yflip = -yflip;
            }
            int zflip = -1;
            if (pReferences["ZReference"].Item3 == 0)
            {
                zflip = -zflip;
            }

            XYZ vvec_prime;
            XYZ pprime;

            XYZ uvec;
            XYZ vvec;
            XYZ wvec;
            XYZ p;

            // When one plane is missing, its axis is the cross product of the other two normals
            // and its origin is taken as zero, so both of the other planes must be present.
            if (attachmentL == null)
            { 
                p = new XYZ(0, 0, 0);
                wvec = attachmentW.Plane.Normal.CrossProduct(attachmentH.Plane.Normal) * yflip * zflip;
            }
            else
            {
                wvec = attachmentL.Plane.Normal * xflip;
                p = attachmentL.Plane.Origin;
            }
            if (attachmentW == null)
            {
                pprime = new XYZ(0, 0, 0);
                uvec = attachmentH.Plane.Normal.CrossProduct(attachmentL.Plane.Normal) * zflip * xflip;
            }
            else
            {
                uvec = attachmentW.Plane.Normal * yflip;
                pprime = attachmentW.Plane.Origin;
            }
            if (attachmentH == null)
            {
                vvec_prime = new XYZ(0, 0, 0);
                vvec = attachmentL.Plane.Normal.CrossProduct(attachmentW.Plane.Normal) * xflip * yflip;
            }
            else
            {
                vvec = attachmentH.Plane.Normal * zflip;
                vvec_prime = attachmentH.Plane.Origin;
            }
            
            // Each value is −(n·p) for one plane, the negated plane constant, because a plane with
            // normal n through point p satisfies n·x = n·p.
            double pprimewvec = -p.DotProduct(wvec);
            double pprimeuvec = -pprime.DotProduct(uvec);
            double pprimevvec = -vvec_prime.DotProduct(vvec);
            
            XYZ vterm = pprimewvec * vvec.CrossProduct(uvec);
            XYZ wterm = pprimeuvec * wvec.CrossProduct(vvec);
            XYZ uterm = pprimevvec * uvec.CrossProduct(wvec);

            // The triple product w·(u×v) is zero when the normals are coplanar. The planes then
            // have no single meeting point, so the identity transform is returned.
            double denom = wvec.DotProduct(uvec.CrossProduct(vvec));

            if (denom == 0.0)
            {
                return Transform.Identity;
            }

            // Standard three-plane intersection. With X plane normal (1,0,0) through (2,0,0), Y
            // plane normal (0,1,0) through (0,3,0), Z plane normal (0,0,1) through (0,0,5) and all
            // flags 0, vterm is (2,0,0), wterm is (0,3,0), uterm is (0,0,5) and the denominator is
            // 1, so the origin is (2,3,5).
            XYZ upwp_prime_prime = (vterm + wterm + uterm) / denom;

            Autodesk.Revit.DB.Transform result = Autodesk.Revit.DB.Transform.Identity;

            // The X-reference normal becomes BasisX, Y becomes BasisY and Z becomes BasisZ,
            // despite the w/u/v variable names.
            result.BasisX = wvec;
            result.BasisY = uvec;
            result.BasisZ = vvec;
            result.Origin = upwp_prime_prime;

            return result;
        }

        /// <summary>
        /// For each entry, whose Item1 holds a plane name, finds reference planes with that name,
        /// ignoring case, and replaces the entry with a tuple that carries the found plane and
        /// keeps the flag. It returns true when at least two matches were counted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ResolveReferencePlanes(Document familyDocument, IDictionary<string, Tuple<string, ReferencePlane, int>> pReferences)
        {
            IList<Element> referencePlanesCollection = new FilteredElementCollector(familyDocument).WherePasses(new ElementClassFilter(typeof(ReferencePlane))).ToElements();

            int count = 0;
            ReferencePlane locationPlane;
            String targetReferencePlane;
            Tuple<String, ReferencePlane, int> referenceData;
            List<String> referenceKeys = new List<String>();
            // The keys are copied first because the loop assigns into pReferences, and changing a
            // dictionary while enumerating its own Keys throws.
            referenceKeys.AddRange(pReferences.Keys);
            foreach (var refKey in referenceKeys)
            {
                referenceData = pReferences[refKey];
                targetReferencePlane = referenceData.Item1;

                foreach (var item in referencePlanesCollection)
                {
                    locationPlane = (ReferencePlane)item;
                    // Every plane with a matching name is counted and overwrites the entry, so the
                    // last match wins. Two planes sharing one name add two to the count.
                    if (locationPlane.Name.ToLowerInvariant() == targetReferencePlane.ToLowerInvariant())
                    {
                        count++;
                        pReferences[refKey] = new Tuple<String, ReferencePlane, int>(targetReferencePlane, locationPlane, referenceData.Item3);
                    }
                }
            }
            return count >= 2;
        }

        /// <summary>
        /// True when the file exists at the combined path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool CheckFamilyDocumentExisting(String docDir, String docName)
        {
            return File.Exists(Path.Combine(docDir, docName));
        }

        /// <summary>
        /// Opens the family file when it already exists. Otherwise it creates a new family from the
        /// template, ignoring docDir and docName.
        /// </summary>
        internal Document OpenOrCreateFamilyDocument(String docDir, String docName, String templateDir, String templateName)
        {
            if (File.Exists(Path.Combine(docDir, docName)))
            {
                return this.OpenFamilyDocument(docDir, docName);
            }
            else
            {
                return this.CreateFamilyDocument(templateDir, templateName);
            }
        }

        internal Document OpenFamilyDocument(String docDir, String docName)
        {
            String fullPath = Path.Combine(docDir, docName);

            try
            {
                // An InvalidOperationException while opening yields null, so callers must check
                // for null. Other exception types still propagate.
                return this.DB_Application.OpenDocumentFile(fullPath);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Any failure to create the family from the template returns null instead of throwing.
        /// </summary>
        internal Document CreateFamilyDocument(String templateDir, String templateName)
        {
            try
            {
                var familyTemplate = Path.Combine(templateDir, templateName);
                return this.DB_Application.NewFamilyDocument(familyTemplate);
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A factor of 25.4, within 1e-6, switches length display to decimal inches. Any other
        /// value uses millimetres. Both use an accuracy of 0.01.
        /// </summary>
        internal void SetDocumentLengthUnits(Document rFamilyDocument, Double lengthToMMFactor)
        {
            Autodesk.Revit.DB.Transaction trans = new Autodesk.Revit.DB.Transaction(rFamilyDocument, "SetDocumentLengthUnits");
            try
            {
                trans.Start();

                Units units = rFamilyDocument.GetUnits();
                FormatOptions feetOptions = units.GetFormatOptions(UnitType.UT_Length);
                if (Math.Abs(lengthToMMFactor - 25.4) < 0.000001)
                {
                    feetOptions.DisplayUnits = DisplayUnitType.DUT_DECIMAL_INCHES;
                    feetOptions.UnitSymbol = UnitSymbolType.UST_INCH_DOUBLE_QUOTE;
                    feetOptions.Accuracy = 0.01;
                }
                else
                {
                    feetOptions.DisplayUnits = DisplayUnitType.DUT_MILLIMETERS;
                    feetOptions.UnitSymbol = UnitSymbolType.UST_MM;
                    feetOptions.Accuracy = 0.01;
                }
                units.SetFormatOptions(UnitType.UT_Length, feetOptions);
                rFamilyDocument.SetUnits(units);
                // The change is committed only after both the format options and the units are
                // set. On any failure the transaction is rolled back and the exception rethrown.
                trans.Commit();
            }
            catch (Exception)
            {
                trans.RollBack();
                throw;
            }
        }



        /// <summary>
        /// Returns an existing type with exactly this name, compared case-sensitively, without
        /// opening a transaction. Only a new type needs one.
        /// </summary>
        public FamilyType AddFamilyType(Document familyDocument, String familyTypeName)
        {
            Transaction familyTypeTransaction = new Transaction(familyDocument, "AddFamilyType");
            try
            {
                FamilyManager familyManager = familyDocument.FamilyManager;

                var familyTypes = familyManager.Types;

                foreach (FamilyType ft in familyTypes)
                {
                    if (ft.Name == familyTypeName)
                    {
                        return ft;
                    }
                }

                familyTypeTransaction.Start();
                FamilyType newFamilyType = familyManager.NewType(familyTypeName);
                familyTypeTransaction.Commit();

                return newFamilyType;
            }
            catch (Exception)
            {
                // The status check prevents a rollback call when the failure happened before
                // Start.
                if (familyTypeTransaction.GetStatus() == TransactionStatus.Started)
                    familyTypeTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Makes familyType the current type, opening a transaction only when the current type is
        /// missing or has a different name.
        /// </summary>
        public void ActivateFamilyType(Document familyDocument, FamilyType familyType)
        {
            Transaction activateTypeTransaction = new Transaction(familyDocument, "SetActiveFamilyType");
            try
            {
                FamilyManager familyManager = familyDocument.FamilyManager;
                FamilyType currentFamilyType = familyManager.CurrentType;
                if (currentFamilyType == null || currentFamilyType.Name != familyType.Name)
                {
                    activateTypeTransaction.Start();
                    familyManager.CurrentType = familyType;
                    activateTypeTransaction.Commit();
                }
            }
            catch (Exception)
            {
                activateTypeTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Adds the "MIdent" text parameter to the Data group as a type parameter, because the last
        /// argument is false.
        /// </summary>
        public FamilyParameter AddMIdentParameter(Document rFamilyDocument)
        {
            var mIdentName = "MIdent";
            var mIdentDescription = "MIdent";

            var mIdentType = "TEXT";
            var mIdentGroup = "PG_DATA";
            return RevitParameterUtils.AddFamilyParameter(rFamilyDocument, rFamilyDocument.OwnerFamily, mIdentName, mIdentType, mIdentGroup, mIdentDescription, false);
        }

        /// <summary>
        /// Returns the family parameter that already has the name derived from the native
        /// attribute. Only when none exists is a new one created from the attribute's type, group
        /// and description. An existing parameter keeps its own settings and bPerInstance is then
        /// not applied.
        /// </summary>
        public unsafe FamilyParameter AddFamilyParameter(Document rFamilyDocument, mExtAttrBaseC* mParameter, [MarshalAs(UnmanagedType.U1)] bool bPerInstance)
        {
            FamilyParameter newParameter;

            String parameterName = RevitMetaDocumentUtils.GetFamilyParameterName(mParameter);
            newParameter = RevitParameterUtils.GetFamilyParameter(rFamilyDocument, rFamilyDocument.OwnerFamily, parameterName);
            if (newParameter == null)
            {
                String parameterTypeName = RevitMetaDocumentUtils.GetFamilyParameterParameterTypeName(mParameter);
                String parameterGroup = RevitMetaDocumentUtils.GetFamilyParameterGroupName(mParameter);
                String parameterDescription = RevitMetaDocumentUtils.GetFamilyParameterDescription(mParameter);

                newParameter = RevitParameterUtils.AddFamilyParameter(rFamilyDocument, rFamilyDocument.OwnerFamily, parameterName, parameterTypeName, parameterGroup, parameterDescription, bPerInstance);
            }

            return newParameter;
        }

        public void SetMIdentParameter(Document rFamilyDocument, FamilyType rFamilyType, String pValue)
        {
            RevitParameterUtils.SetFamilyParameter(rFamilyDocument, rFamilyType, "MIdent", pValue);
        }

        /// <summary>
        /// Reads the value and unit id from the native attribute and hands the type conversion to
        /// RevitParameterUtils.
        /// </summary>
        public unsafe void SetFamilyParameter(Document rFamilyDocument, FamilyType rFamilyType, String pParameterName, mExtAttrBaseC* mParameterData)
        {
            String parameterValue = RevitMetaDocumentUtils.GetFamilyParameterValue(mParameterData);
            String unitTypeId = RevitMetaDocumentUtils.GetFamilyParameterUnits(mParameterData);
            RevitParameterUtils.SetFamilyParameterWithTypeConvert(rFamilyDocument, rFamilyType, pParameterName, parameterValue, unitTypeId);
        }

        /// <summary>
        /// Temporarily points the application at pSharedParameterFile. Each shared attribute of the
        /// document is then either added as a new shared type parameter or created by sharing the
        /// existing family parameter named in its Source.
        /// </summary>
        public unsafe void ShareFamilyParameters(m3dDocumentC* mDocument, Document rFamilyDocument, Family rFamily, String pSharedParameterFile, mDocClassifyIdInfoC* mClassification)
        {
            String originalSharedParameterFileName = string.Empty;
            try
            {
                // The shared attributes are processed only when switching the file succeeded. The
                // call also captures the previously active file name for the restore below.
                if (RevitParameterUtils.SetSharedParameterFile(this.DB_Application, pSharedParameterFile, ref originalSharedParameterFileName))
                {
                    IDictionary<String, RevitSharedAttribute> sharedAttributes = RevitMetaDocumentUtils.GetSharedAttributes(mDocument, mClassification);
                    foreach (String paramName in sharedAttributes.Keys)
                    {
                        String parameterSource = sharedAttributes[paramName].Source;
                        // A blank Source means there is no existing family parameter to convert,
                        // so a fresh shared parameter named paramName is added.
                        if (string.IsNullOrWhiteSpace(parameterSource))
                        {
                            RevitParameterUtils.AddSharedFamilyParameter(this.DB_Application, rFamilyDocument, rFamily, paramName, false);
                        }
                        else
                        {
                            RevitParameterUtils.ShareFamilyParameter(this.DB_Application, rFamilyDocument, rFamily, parameterSource, paramName);
                        }
                    }
                }
            }
            finally
            {
                // Runs even when an exception escapes, so the earlier shared parameter file
                // setting is put back whether or not the switch worked.
                String emptyFileName = string.Empty;
                RevitParameterUtils.SetSharedParameterFile(this.m_scriptingRoot.RevitDBApplication, originalSharedParameterFileName, ref emptyFileName);
            }
        }

        /// <summary>
        /// Writes the value and units of each shared attribute into the given family type, letting
        /// RevitParameterUtils convert the text to the parameter's storage type.
        /// </summary>
        public unsafe void SetSharedParameters(m3dDocumentC* mDocument, Document rFamilyDocument, FamilyType rFamilyType, mDocClassifyIdInfoC* mClassification)
        {
            IDictionary<String, RevitSharedAttribute> sharedAttributes = RevitMetaDocumentUtils.GetSharedAttributes(mDocument, mClassification);
            foreach (String paramName in sharedAttributes.Keys)
            {
                RevitSharedAttribute attribute = sharedAttributes[paramName];
                String parameterValue = attribute.Value;
                String unitTypeId = attribute.Units;
                RevitParameterUtils.SetSharedParameterWithTypeConvert(rFamilyDocument, rFamilyType, paramName, parameterValue, unitTypeId);
            }
        }

        /// <summary>
        /// Sets one built-in parameter of owner from text. parameterKey names a BuiltInParameter
        /// member and parameterValueTypeName selects how the text is parsed. A missing or read-only
        /// parameter is left alone, and any failure while setting is rolled back without being
        /// reported.
        /// </summary>
        public void SetBuiltInParameterValue(Element owner, String parameterKey, String parameterValueTypeName, String parameterValueString)
        {
            Parameter rBuiltInParameter;
            Type parameterType;

            Transaction txn = new Transaction(owner.Document, "AdjustConnector");
            FailureHandlingOptions txn_opts = txn.GetFailureHandlingOptions();
            txn_opts.SetFailuresPreprocessor(this);
            txn.SetFailureHandlingOptions(txn_opts);
            // Enum.Parse runs outside the try, so an unknown parameter name throws
            // ArgumentException to the caller.
            BuiltInParameter rBuiltInParameterType = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), parameterKey);
            rBuiltInParameter = owner.get_Parameter(rBuiltInParameterType);
            // Type.GetType resolves core types such as "System.Double". Names of Revit API types,
            // for example its enums, are looked up in the assembly that defines BuiltInParameter.
            parameterType = Type.GetType(parameterValueTypeName) ?? typeof(BuiltInParameter).Assembly.GetType(parameterValueTypeName);

            if (rBuiltInParameter != null && !rBuiltInParameter.IsReadOnly)
            {
                try
                {
                    txn.Start();

                    // Enum values are stored as their underlying integer: the member name is
                    // parsed, then converted with Convert.ToInt32.
                    if (parameterType.IsEnum)
                    {
                        int paramValue = Convert.ToInt32(Enum.Parse(parameterType, parameterValueString));
                        rBuiltInParameter.Set(paramValue);
                    }
                    else if (parameterType == typeof(Double))
                    {
                        var paramValue = Double.Parse(parameterValueString, CultureInfo.InvariantCulture);
                        if (rBuiltInParameter.Definition.UnitType == UnitType.UT_Length)
                        {
                            // Revit stores lengths internally in feet, so a millimetre input is
                            // divided by about 304.8. For example, "304.8" is stored as 1.0.
                            paramValue = paramValue / 304.79999999999995;
                        }
                        else if(rBuiltInParameter.Definition.UnitType == UnitType.UT_Angle)
                        {
                            // Angles arrive in degrees and are stored in radians, so "90" becomes
                            // about 1.5708.
                            paramValue = paramValue * (Math.PI / 180);
                        }
                        rBuiltInParameter.Set(paramValue);
                        
                    }
                    else if (parameterType == typeof(String))
                    {
                        rBuiltInParameter.Set(parameterValueString);
                    }
                    else if (parameterType == typeof(Boolean))
                    {
                        bool paramValue = Boolean.Parse(parameterValueString);
                        // Booleans are stored as the integer 1 or 0.
                        rBuiltInParameter.Set(paramValue ? 1 : 0);
                    }
                    else if (parameterType == typeof(int))
                    {
                        var paramValue = int.Parse(parameterValueString, CultureInfo.InvariantCulture);
                        rBuiltInParameter.Set(paramValue);
                    }

                    // A type that matches none of the branches still reaches Commit with the
                    // parameter unchanged.
                    txn.Commit();
                }
                catch(Exception)
                {
                    txn.RollBack();
                }
            }
        }

        /// <summary>
        /// Imports a SAT file into document, rotates the new element by the rotation part of
        /// position, and then moves it by position's origin. All of this happens in one transaction
        /// that rolls back and rethrows on failure.
        /// </summary>
        public unsafe Element ImportSATFile(Document document, Transform position, String sourceFile)
        {
            // Half the antisymmetric part of the rotation matrix, equal to sinθ times the rotation
            // axis. For a 90° turn about Z, BasisX=(0,1,0) and BasisY=(−1,0,0) give k=(0,0,1).
            double kx = (position.BasisY.Z - position.BasisZ.Y) * 0.5;
            double ky = (position.BasisZ.X - position.BasisX.Z) * 0.5;
            double kz = (position.BasisX.Y - position.BasisY.X) * 0.5;
            XYZ kaxis;
            Transform krotation;
            Transaction txn = new Transaction(document, "SATImport");
            try
            {
                FailureHandlingOptions txn_opts = txn.GetFailureHandlingOptions();
                txn_opts.SetFailuresPreprocessor(this);
                txn_opts.SetClearAfterRollback(true);
                txn.SetFailureHandlingOptions(txn_opts);

                txn.Start();

                View3D defaultTemplate = new FilteredElementCollector(document).OfClass(typeof(View3D)).FirstElement() as View3D;
                SATImportOptions importOptions = new SATImportOptions();

                // The import uses the first 3D view found by the collector in the document.
                ElementId geom_id = document.Import(sourceFile, importOptions, defaultTemplate);
                Element geom_element = document.GetElement(geom_id);
                // The imported element is unpinned so its location can be rotated and moved below.
                geom_element.Pinned = false;
                // k near zero means the angle is 0 or 180°. The inner check separates the
                // identity, which needs no rotation, from a half turn.
                if (Math.Abs(kx) < 1e-6 && Math.Abs(ky) < 1e-6 && Math.Abs(kz) < 1e-6)
                {
                    // At least one diagonal entry differs from 1, so this is a 180° rotation whose
                    // axis must be recovered from the symmetric part of the matrix.
                    if (Math.Abs(position.BasisX.X - 1.0) >= 1e-6
                     || Math.Abs(position.BasisY.Y - 1.0) >= 1e-6
                     || Math.Abs(position.BasisZ.Z - 1.0) >= 1e-6)
                    {
                        Line kaxisline;
                        double theta = Math.PI;
                        double d = 0.5;
                        // For a half turn R = 2aaᵀ − I, so x, y and z are the squared axis
                        // components and d1, d2 and d3 are the products ax·ay, ax·az and ay·az.
                        double x = (position.BasisX.X + 1.0) * d;
                        double y = (position.BasisY.Y + 1.0) * d;
                        double z = (position.BasisZ.Z + 1.0) * d;
                        // Example: a half turn about X has diagonal (1,−1,−1), giving x=1 and
                        // y=z=0, so kx=1, ky=d1/1=0, kz=0 and the axis is (1,0,0).
                        double d1 = (position.BasisX.Y + position.BasisY.X) * d * d;
                        double d2 = (position.BasisX.Z + position.BasisZ.X) * d * d;
                        double d3 = (position.BasisY.Z + position.BasisZ.Y) * d * d;

                        // Roughly 1/√2, so an axis such as (0,k,k) has unit length. It is used
                        // when the largest squared component is itself near zero.
                        double kscale = 0.7071;
                        // The largest squared component is used as the divisor, which avoids
                        // dividing by a value near zero.
                        if (x > y && x > z)
                        {
                            if (x < 1e-6)
                            {
                                kx = 0.0;
                                ky = kscale;
                                kz = kscale;
                            }
                            else
                            {
                                kx = Math.Sqrt(x);
                                ky = d1 / kx;
                                kz = d2 / kx;
                            }
                        }
                        else if (y > z)
                        {
                            if (y < 1e-6)
                            {
                                kx = kscale;
                                ky = 0.0;
                                kz = kscale;
                            }
                            else
                            {
                                ky = Math.Sqrt(y);
                                kx = d1 / ky;
                                kz = d3 / ky;
                            }
                        }
                        else
                        {
                            if (z < 1e-6)
                            {
                                kx = kscale;
                                ky = kscale;
                                kz = 0.0;
                            }
                            else
                            {
                                kz = Math.Sqrt(z);
                                kx = d2 / kz;
                                ky = d3 / kz;
                            }
                        }
                        kaxis = new XYZ(kx, ky, kz);
                        kaxis = kaxis.Normalize();
                        krotation = Transform.CreateRotation(kaxis, theta);
                        kaxisline = Line.CreateUnbound(new XYZ(0.0, 0.0, 0.0), kaxis);
                        // Rotation is about an axis through the model origin, before the move, so
                        // the element turns in place rather than swinging around the origin after
                        // it has been translated.
                        geom_element.Location.Rotate(kaxisline, theta);
                    }
                }
                else
                {
                    double d1 = position.BasisY.Y + position.BasisX.X;
                    // The trace equals 1 + 2cosθ, so θ = acos((trace − 1)/2). For the 90° Z
                    // example the trace is 1, which gives θ = π/2.
                    double theta = Math.Acos((position.BasisZ.Z + d1 - 1) * 0.5);
                    kaxis = new XYZ(kx, ky, kz);
                    kaxis = kaxis.Normalize();
                    krotation = Transform.CreateRotation(kaxis, theta);
                    var kaxisline = Line.CreateUnbound(new XYZ(0, 0, 0), kaxis);
                    geom_element.Location.Rotate(kaxisline, theta);
                }

                // Only the translation is applied here; the basis vectors were already handled by
                // the rotation above.
                geom_element.Location.Move(position.Origin);
                txn.Commit();
                return geom_element;
            }
            catch(Exception exception)
            {
                txn.RollBack();
                throw exception;
            }
        }

        /// <summary>
        /// Always returns null; unitBase is not read.
        /// </summary>
        public Document CreatePartLibraryDocument(double unitBase)
        {
            return null;
        }

        /// <summary>
        /// Saves under the target name, then closes the document. Passing false to Close means the
        /// document is not saved a second time.
        /// </summary>
        public void SaveAndCloseDocument(Document document, String targetDir, String targetName)
        {
            this.SaveDocument(document, targetDir, targetName);
            document.Close(false);
            document?.Dispose();
        }

        /// <summary>
        /// Creates the target folder when needed and overwrites any existing file at the combined
        /// path.
        /// </summary>
        public void SaveDocument(Document document, String targetDir, String targetName)
        {
            String filePath = Path.Combine(targetDir, targetName);

            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            Autodesk.Revit.DB.SaveAsOptions saveOptions = new Autodesk.Revit.DB.SaveAsOptions();
            saveOptions.OverwriteExistingFile = true;

            document.SaveAs(filePath, saveOptions);
        }

        public void CloseDocument(Document document)
        {
            document.Close(false);
            document?.Dispose();
        }

        /// <summary>
        /// Exports the active document to a SAT file at fileName, split into folder and name, using
        /// the first 3D view the collector returns.
        /// </summary>
        public void GeoSearch(string fileName)
        {
            string directoryName = Path.GetDirectoryName(fileName);
            string RevitSATFileName = Path.GetFileName(fileName);
            SATExportOptions satoptions = new SATExportOptions();
            Autodesk.Revit.UI.UIDocument rUIDocument = this.m_scriptingRoot.RevitUIApplication.ActiveUIDocument;
            Autodesk.Revit.DB.Document rDocument = rUIDocument.Document;
            // The iterator is reset and advanced once to reach the first element. With no 3D view,
            // activeView is null and reading its Id throws.
            FilteredElementIterator iter = new FilteredElementCollector(rDocument).OfClass(typeof(View3D)).GetElementIterator();
            iter.Reset();
            iter.MoveNext();
            Autodesk.Revit.DB.View3D activeView = iter.Current as Autodesk.Revit.DB.View3D;
            List<ElementId> viewIds = new List<ElementId>();
            viewIds.Add(activeView.Id);
            rDocument.Export(directoryName, RevitSATFileName, viewIds, satoptions);
        }

        /// <summary>
        /// Asks for source and target folders and conversion settings, then converts every .rfa
        /// file below the source folder to SAT. Results are collected in the caller's results
        /// dictionary.
        /// </summary>
        internal void BimObjectsDirectoryConvert(String targetDirectory, IDictionary<String, String[]> results)
        {
            DirectoryConvertDialog dialog = new DirectoryConvertDialog();
            dialog.TargetDirectory = targetDirectory;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                String tDir, sDir;
                sDir = dialog.SourceDirectory;
                tDir = dialog.TargetDirectory;
                var dirExt = dialog.DirectoryWithExtension;
                var lod = dialog.LevelOfDetail;
                var hiddenLines = dialog.HiddenLines;
                var renderingColors = dialog.RenderingColors;

                // All options are passed as strings, with flags written as "1" or "0".
                // PreviewFormat comes from the BatchConvert global options.
                IDictionary<String, String> options = new Dictionary<String, String>();
                options["Lod"] = lod.ToString();
                options["HiddenLines"] = (hiddenLines ? 1 : 0).ToString();
                options["DirExt"] = (dirExt ? 1 : 0).ToString();
                options["PreviewFormat"] = this.GetGlobalOption("BatchConvert", "PreviewFormat");
                options["RenderingColors"] = (renderingColors ? 1 : 0).ToString();

                DirectoryConvertRecurse(tDir, sDir, "sat", results, options);
            }
        }

        /// <summary>
        /// Converts the active family document to SAT after the dialog is confirmed. Every
        /// exception is swallowed, so a failure leaves results as they are without any message.
        /// </summary>
        internal void BimObjectsSessionConvert(String targetDirectory, IDictionary<String, String[]> results)
        {
            try
            {
                Document document;
                UIDocument activeDocument = this.UI_Application.ActiveUIDocument;
                if (activeDocument != null)
                {
                    document = activeDocument.Document;
                    // Only family documents are converted. Any other document gets a message, and
                    // no active document at all does nothing.
                    if (document.IsFamilyDocument)
                    {
                        SessionConvertDialog dialog = new SessionConvertDialog();
                        dialog.TargetDirectory = targetDirectory;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            IDictionary<String, String> options = new Dictionary<String, String>();

                            String tDir;
                            tDir = dialog.TargetDirectory;
                            var lod = dialog.LevelOfDetail;
                            var hiddenLines = dialog.HiddenLines;
                            var renderingColors = dialog.RenderingColors;
                            options["Lod"] = lod.ToString();
                            options["HiddenLines"] = (hiddenLines ? 1 : 0).ToString();
                            options["DirExt"] = "0";
                            options["PreviewFormat"] = this.GetGlobalOption("BatchConvert", "PreviewFormat");
                            options["RenderingColors"] = (renderingColors ? 1 : 0).ToString();
                            FamilyDocumentConvert(tDir, "sat", document, results, options);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Upload wird aktuell nur in Revit-Familiendokumenten unterstützt.");
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same flow as BimObjectsDirectoryConvert but targets "partjava" and sets no PreviewFormat
        /// or RenderingColors options.
        /// </summary>
        internal void PartCloudDirectoryConvert(String targetDirectory, IDictionary<String, String[]> results)
        {
            DirectoryConvertDialog dialog = new DirectoryConvertDialog();
            dialog.Text = "PARTcloud";
            dialog.TargetDirectory = targetDirectory;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                String tDir, sDir;
                sDir = dialog.SourceDirectory;
                tDir = dialog.TargetDirectory;
                var dirExt = dialog.DirectoryWithExtension;
                var lod = dialog.LevelOfDetail;
                var hiddenLines = dialog.HiddenLines;

                IDictionary<String, String> options = new Dictionary<String, String>();
                options["Lod"] = lod.ToString();
                options["HiddenLines"] = (hiddenLines ? 1 : 0).ToString();
                options["DirExt"] = (dirExt ? 1 : 0).ToString();

                DirectoryConvertRecurse(tDir, sDir, "partjava", results, options);
            }
        }

        /// <summary>
        /// Same flow as BimObjectsSessionConvert but targets "partjava" and sets only the Lod,
        /// HiddenLines and DirExt options.
        /// </summary>
        internal void PartCloudSessionConvert(String targetDirectory, IDictionary<String, String[]> results)
        {
            try
            {
                Document document;
                UIDocument activeDocument = this.UI_Application.ActiveUIDocument;
                if (activeDocument != null)
                {
                    document = activeDocument.Document;
                    if (document.IsFamilyDocument)
                    {
                        SessionConvertDialog dialog = new SessionConvertDialog();
                        dialog.Text = "PARTcloud";
                        dialog.TargetDirectory = targetDirectory;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            IDictionary<String, String> options = new Dictionary<String, String>();

                            String tDir;
                            tDir = dialog.TargetDirectory;
                            var lod = dialog.LevelOfDetail;
                            var hiddenLines = dialog.HiddenLines;
                            options["Lod"] = lod.ToString();
                            options["HiddenLines"] = (hiddenLines ? 1 : 0).ToString();
                            options["DirExt"] = "0";
                            FamilyDocumentConvert(tDir, "partjava", document, results, options);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Upload wird aktuell nur in Revit-Familiendokumenten unterstützt.");
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Converts each .rfa file directly in sourceDirectory, then recurses into each subfolder
        /// with a mirrored target subfolder. A file or folder that fails is skipped and the rest
        /// continue.
        /// </summary>
        internal void DirectoryConvertRecurse(String targetDirectory, String sourceDirectory, String targetFormat, IDictionary<String, String[]> results, IDictionary<String, String> options)
        {
            Document familyDocument = null;

            foreach (var srcFile in Directory.GetFiles(sourceDirectory, "*.rfa"))
            {
                try
                {
                    String srcFileName;
                    // DirExt "0" names the per-file target folder without the extension, so
                    // Pump.rfa gets a folder "Pump". Any other value keeps it, giving "Pump.rfa".
                    if (options["DirExt"] != "0")
                    {
                        srcFileName = Path.GetFileName(srcFile);
                    }
                    else
                    {
                        srcFileName = Path.GetFileNameWithoutExtension(srcFile);
                    }
                    string tgtDirectory = Path.Combine(targetDirectory, srcFileName);
                    // The copied file name is lower-cased and every character other than letters,
                    // digits and '.' is replaced by '_'. "My Valve-1.rfa" becomes
                    // "my_valve_1.rfa".
                    string tgtFile = Path.Combine(tgtDirectory, Regex.Replace(Path.GetFileName(srcFile), "[^0-9a-zA-Z.]", "_").ToLowerInvariant());

                    Directory.CreateDirectory(tgtDirectory);
                    // The copy is overwritten if present, and only the copy is opened, so the
                    // source file itself is never modified.
                    File.Copy(srcFile, tgtFile, true);

                    // OpenFamilyDocument may return null. Conversion then throws and that file is
                    // skipped.
                    familyDocument = this.OpenFamilyDocument(Path.GetDirectoryName(tgtFile), Path.GetFileName(tgtFile));
                    FamilyDocumentConvert(tgtDirectory, targetFormat, familyDocument, results, options);
                }
                catch (Exception)
                {
                    continue;
                }
                finally
                {
                    // The document is closed even when conversion threw. The forced collection
                    // after each file releases memory between files.
                    if (familyDocument != null)
                    {
                        this.CloseDocument(familyDocument);
                        familyDocument = null;
                    }
                    GC.Collect();
                }
            }

            // Each subfolder's name is reused under targetDirectory before descending, so the
            // output tree matches the input tree.
            foreach (var directoryToSearch in Directory.GetDirectories(sourceDirectory))
            {
                try
                {
                    var directory = Path.GetFileName(directoryToSearch);
                    String tgtDirectory = Path.Combine(targetDirectory, directory);
                    Directory.CreateDirectory(tgtDirectory);
                    DirectoryConvertRecurse(tgtDirectory, directoryToSearch, targetFormat, results, options);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Converts each family type of the document, skipping any that throws. It then restores
        /// the type that was current before the loop, because the per-type conversion may change
        /// it.
        /// </summary>
        internal void FamilyDocumentConvert(String targetDirectory, String targetFormat, Document familyDocument, IDictionary<String, String[]> results, IDictionary<String, String> options)
        {
            Transaction txn;
            FailureHandlingOptions txn_opts;
            FamilyManager familyManager = familyDocument.FamilyManager;
            FamilyTypeSet familyTypeSet = familyManager.Types;
            FamilyType activeFamilyType = familyManager.CurrentType;
            foreach (FamilyType familyType in familyTypeSet)
            {
                try
                {
                    this.FamilyTypeConvert(targetDirectory, targetFormat, familyDocument, familyType, results, options);
                }
                catch (Exception)
                {

                }
            }
            
            // The restore runs in its own transaction with this object as failure preprocessor. A
            // failure rolls it back and is not reported.
            txn = new Transaction(familyDocument, "BatchConvert");
            txn_opts = txn.GetFailureHandlingOptions();
            txn_opts.SetFailuresPreprocessor(this);
            txn_opts.SetClearAfterRollback(true);
            txn.SetFailureHandlingOptions(txn_opts);
            try
            {
                txn.Start();
                familyManager.CurrentType = activeFamilyType;
                txn.Commit();
            }
            catch (Exception)
            {
                txn.RollBack();
            }
        }

        /// <summary>
        /// Maps the export's success flag to 1 and failure to 0.
        /// </summary>
        internal int FamilyToSatConvert(Document pDocument, String pSatFilePath, IDictionary<String, String> options)
        {
            return RevitExportUtils.ExportSAT(pDocument, pSatFilePath, options) ? 1 : 0;
        }

        /// <summary>
        /// Returns 1 on success and 0 on any exception.
        /// </summary>
        internal int FamilyToCsvConvert(Document pDocument, String pCSVFilePath, IDictionary<String, String> options)
        {
            try
            {
                // Writes IgnoreAttributes into the caller's options dictionary, so the entry is
                // still there when the same dictionary is used afterwards.
                options["IgnoreAttributes"] = this.GetGlobalOption("BatchConvert", "IgnoreAttributes");
                RevitExportUtils.ExportCSV(pDocument, pCSVFilePath, options);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Used by transactions in this class that register this object. All warnings are deleted,
        /// and the transaction continues only when no failure message is left. Any remaining
        /// message, which can then only be an error, forces a rollback.
        /// </summary>
        public virtual FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
        {
            accessor.DeleteAllWarnings();

            return accessor.GetFailureMessages().Count <= 0 ? FailureProcessingResult.Continue : FailureProcessingResult.ProceedWithRollBack;
        }

        /// <summary>
        /// Returns the constant 1 and has no other effect; Test2 and Test3 do the same.
        /// </summary>
        public int Test()
        {
            return 1;
        }

        public int Test2()
        {
            return 1;
        }

        public int Test3()
        {
            return 1;
        }

        /// <summary>
        /// True after LockGui and false after UnlockGui or before either is called.
        /// </summary>
        public bool IsLocked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_guiLocked != 0;
            }
        }

        public void LockGui()
        {
            this.m_guiLocked = 1;
        }

        public void UnlockGui()
        {
            this.m_guiLocked = 0;
        }

        /// <summary>
        /// disposing true clears the handle through DisposeManaged and returns. Otherwise
        /// DisposeUnmanaged runs, so exactly one helper runs per call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
                return;
            }
            this.DisposeUnmanaged();
        }

        /// <summary>
        /// Disposes the managed side and tells the runtime not to run a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
