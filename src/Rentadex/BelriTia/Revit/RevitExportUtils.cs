/*
 * Writes a Revit document to a file in the format named by the caller, with every format chosen
 * case-insensitively in ExportFile. The SAT path puts the document's first 3D view into temporary
 * view-properties mode and sets its detail level and hidden-line visibility from the options. It
 * then exports that one view to a scratch file and moves it to the requested name. The CSV path
 * filters the current family's parameters once and hands that same list to five row writers in a
 * fixed order (names, descriptions, units, values, data types), so each row has the same columns.
 * Export errors are caught and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// utilities for CAD export of a Revit document in different formats.
    /// </summary>
    /// <remarks>
    /// <para>This class handles the export of a Revit document into different CAD formats (SAT / STEP).</para>
    /// </remarks>
    public static partial class RevitExportUtils
    {
        #region IDocumentExportProvider Implementierung

        /// <summary>
        /// Exports the current Revit document to a specified 3D format.
        /// </summary>
        /// <param name="rDocument">Revit Document</param>
        /// <param name="pFormat">The filters of 3D formats e.g. "SAT"</param>
        /// <param name="pFileName">file name of the created file (format depends on the export mode)</param>
        /// <param name="pOptions">Contains format dependent export options (e.g. with STEP LOD)</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportFile(Document rDocument, string pFormat, string pFileName, IDictionary<string, string> pOptions)
        {
            // Stays false for any format name other than the five compared below, so an unknown
            // format returns false and writes nothing.
            bool isExported = false;

            // Case-insensitive, so "sat", "Sat" and "SAT" all reach ExportSAT.
            if (string.Compare(pFormat, "SAT", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                isExported = ExportSAT(rDocument, pFileName, pOptions);
            }
            else if (string.Compare(pFormat, "STL", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                isExported = ExportSTL(rDocument, pFileName, pOptions);
            }
            else if (string.Compare(pFormat, "STEP", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                isExported = ExportSTEP(rDocument, pFileName, pOptions);
            }
            else if (string.Compare(pFormat, "IGES", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                isExported = ExportIGES(rDocument, pFileName, pOptions);
            }
            else if (string.Compare(pFormat, "CSV", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                isExported = ExportCSV(rDocument, pFileName, pOptions);
            }

            return isExported;
        }

        /// <summary>
        /// Exports the current Revit document to an SAT file.
        /// </summary>
        /// <remarks>
        /// All geometry of the current document is exported to SAT. The generated file does not contain any colors,
        /// just the geometry. The exported solid is needed to create a proper StepNC-XML linking file.
        /// </remarks>
        /// <param name="rDocument"></param>
        /// Revit Document
        /// <param name="pFileName">SAT file name</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportSAT(Document rDocument, string pFileName, IDictionary<string, string> pOptions)
        {
            // Declared outside the try so the catch can switch the view's temporary mode off
            // again.
            View3D view3d = null;
            try
            {
                // get a document3D to export
                FilteredElementCollector collector = new FilteredElementCollector(rDocument);
                collector.OfClass(typeof(View3D));
                // The first 3D view the collector yields is the one exported; if the document has
                // none, view3d is null, the next call throws and the method returns false.
                view3d = collector.FirstElement() as View3D;

                // May be null, in which case the hidden-lines option below is ignored.
                Category category_hiddenLines = rDocument.Settings.Categories.get_Item(BuiltInCategory.OST_HiddenLines);

                // configuration of model level of detail (LOD)
                view3d.EnableTemporaryViewPropertiesMode(view3d.Id);

                // Hidden lines are hidden only for the exact value "0"; a missing key or any other
                // value leaves them as the view shows them.
                if (pOptions.ContainsKey("HiddenLines") && pOptions["HiddenLines"] == "0" && category_hiddenLines != null)
                {
                    view3d.HideCategoryTemporary(category_hiddenLines.Id);
                }

                int lod;
                if (pOptions.ContainsKey("Lod"))
                {
                    // A non-numeric value makes Parse throw; the catch then turns temporary mode
                    // off and returns false.
                    lod = Int32.Parse(pOptions["Lod"]);
                }
                else
                {
                    lod = 2;
                }
                // Only 0 and 1 pick coarser levels; 2, the default, and any other number such as 5
                // or -1 all give Fine.
                switch(lod)
                {
                    case (0):
                        // coarse
                        view3d.DetailLevel = ViewDetailLevel.Coarse;
                        break;
                    case (1):
                        view3d.DetailLevel = ViewDetailLevel.Medium;
                        break;
                    default:
                        view3d.DetailLevel = ViewDetailLevel.Fine;
                        break;
                }

                List<ElementId> ids = new List<ElementId>();
                // Only this single view is passed, so the export covers what that view shows at
                // the detail level set above.
                ids.Add(view3d.Id);

                // workaround bug where Revit doesn't export path correctly

                string path = Path.GetDirectoryName(pFileName);
                string tempFileName = "temp.sat";
                rDocument.Export(path, tempFileName, ids, new SATExportOptions());
                // Passing InvalidElementId ends temporary mode so the view's settings revert; this
                // must follow the export, which needs the temporary settings.
                view3d.EnableTemporaryViewPropertiesMode(ElementId.InvalidElementId);

                // The scratch file is written next to the target and then renamed; File.Move
                // throws if pFileName already exists, which yields false.
                File.Move(Path.Combine(path, tempFileName), pFileName);
                File.Delete(Path.Combine(path, tempFileName));

                return true;
            }
            catch (Exception e)
            {
                // view3d is null only when no 3D view was found, so there is no temporary mode to
                // end.
                if (view3d != null)
                    view3d.EnableTemporaryViewPropertiesMode(ElementId.InvalidElementId);
                return false;
            }
        }

        /// <summary>
        /// Exports the current Revit document to an CSV file.
        /// </summary>
        /// <remarks>
        /// Exports all variables of the current family type to any file format that can be
        /// opened by MS Excel.
        /// </remarks>
        /// <param name="rDocument"></param>
        /// Revit Document
        /// <param name="pFileName">CSV file name</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportCSV(Document rDocument, string pFileName, IDictionary<string, string> pOptions)
        {
            // Declared outside the try so the catch can close a writer that was opened before the
            // failure.
            StreamWriter fileToWriteInto = null;

            // Unlike ExportSAT, a missing or unrecognised Lod keeps the text DEFAULT; "0", "1" and
            // "2" become LOW, MED and HI, and "3" stays DEFAULT.
            string exportLevelOfDetail = "DEFAULT";
            // convert LOD into string
            if (pOptions.ContainsKey("Lod"))
            {
                string lod = pOptions["Lod"];
                if (lod == "0") exportLevelOfDetail = "LOW";
                else if (lod == "1") exportLevelOfDetail = "MED";
                else if (lod == "2") exportLevelOfDetail = "HI";
            }

            // The values row is written from this type only, so one export holds a single variant.
            FamilyType familyType = rDocument.FamilyManager.CurrentType;

            try
            {
                // Filter the parameters of the current family
                char[] delimiter = { ',' };
                // The IgnoreAttributes key must be present, or the lookup throws and the method
                // returns false; names are split on commas without trimming, so "A, B" ignores "A"
                // and " B".
                IList<string> ignoreList = new List<string>(pOptions["IgnoreAttributes"].Split(delimiter));
                IList<FamilyParameter> familyParameters = CSVFilterFamilyParameters(rDocument, ignoreList);

                // Create file and write header
                fileToWriteInto = new StreamWriter(pFileName, false, System.Text.Encoding.UTF8);
                // Every row writer iterates the same familyParameters list in the same order,
                // which keeps each parameter in the same column in all five rows.
                CSVWriteVariableNames(fileToWriteInto, rDocument, familyParameters);
                CSVWriteVariableDescriptions(fileToWriteInto, rDocument, familyParameters);
                CSVWriteVariableUnits(fileToWriteInto, rDocument, familyParameters);
                CSVWriteVariableValues(fileToWriteInto, rDocument, familyType, familyParameters, exportLevelOfDetail);
                CSVWriteVariableDataTypes(fileToWriteInto, rDocument, familyParameters);

                // Close the file
                fileToWriteInto.Flush();
                fileToWriteInto.Close();
                // successfully saved
                return true;
            }
            catch (Exception e)
            {
                if (fileToWriteInto != null)
                {
                    fileToWriteInto.Close();
                }

                return false;
            }
        }

        /// <summary>
        /// Keeps parameters in the order GetParameters returns them and drops only exact,
        /// case-sensitive name matches.
        /// </summary>
        private static IList<FamilyParameter> CSVFilterFamilyParameters(Document rDocument, IList<string> pAttributesToIgnore)
        {
            FamilyManager familyManager = rDocument.FamilyManager;
            IList<FamilyParameter> result = new List<FamilyParameter>();

            foreach (FamilyParameter familyParameter in familyManager.GetParameters())
            {
                string parameterName = familyParameter.Definition.Name;

                if (!pAttributesToIgnore.Contains(parameterName))
                {
                    result.Add(familyParameter);
                }
            }

            return result;
        }

        // Writes the names of the variables to the header of the csv file
        private static void CSVWriteVariableNames(StreamWriter pFileWriter, Document rDocument, IList<FamilyParameter> rFamilyParameters)
        {
            // The two leading columns hold the variant name and LOD; each cell, including the
            // last, ends with a semicolon.
            pFileWriter.Write("VARIANTNAME;");
            pFileWriter.Write("VARIANTLOD;");
            foreach (FamilyParameter familyParameter in rFamilyParameters)
            {
                string variableName = familyParameter.Definition.Name;
                pFileWriter.Write(variableName);
                pFileWriter.Write(";");
            }

            pFileWriter.Write("\n");
        }

        // Writes variable descriptions
        // (currently just duplicates the variable names)
        private static void CSVWriteVariableDescriptions(StreamWriter pFileWriter, Document rDocument, IList<FamilyParameter> rFamilyParameters)
        {
            pFileWriter.Write("VARIANTNAME;");
            pFileWriter.Write("VARIANTLOD;");
            foreach (FamilyParameter familyParameter in rFamilyParameters)
            {
                string variableName = familyParameter.Definition.Name;
                pFileWriter.Write(variableName);
                pFileWriter.Write(";");
            }

            pFileWriter.Write("\n");
        }

        // Writes variable units
        private static void CSVWriteVariableUnits(StreamWriter pFileWriter, Document rDocument, IList<FamilyParameter> rFamilyParameters)
        {
            // Empty cells under the variant name and LOD columns.
            pFileWriter.Write(";");
            pFileWriter.Write(";");
            Units units = rDocument.GetUnits();
            FormatValueOptions options = new FormatValueOptions();
            options.AppendUnitSymbol = true;
            foreach (FamilyParameter familyParameter in rFamilyParameters)
            {
                Definition definition = familyParameter.Definition;
                try
                {
                    // Only Double parameters get a unit; integer, string and other parameters
                    // leave the cell empty.
                    if (familyParameter.StorageType == StorageType.Double)
                    {
                        UnitType unitType = definition.UnitType;

                        // print units (ft, in, or other measure)
                        var unit = familyParameter.DisplayUnitType;
                        // Feet-and-fractional-inch and fractional-inch displays are labelled FEET
                        // and INCH directly instead of by formatting.
                        if (unit == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES)
                        {
                            pFileWriter.Write("FEET");
                        }
                        else if (unit == DisplayUnitType.DUT_FRACTIONAL_INCHES)
                        {
                            pFileWriter.Write("INCH");
                        }
                        else
                        {
                            // Formats zero with the unit symbol appended and keeps the text after
                            // the first space; for example "0 mm" gives "mm", and text without a
                            // space writes nothing.
                            string formattedString = UnitFormatUtils.Format(units, unitType, 0, false, false, options);
                            string[] splittedString = formattedString.Split(' ');
                            if (splittedString.Length > 1 && !String.IsNullOrEmpty(splittedString[1]))
                            {
                                pFileWriter.Write(splittedString[1]);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                }

                // Written even when the unit lookup threw, so later columns stay aligned.
                pFileWriter.Write(";");
            }

            pFileWriter.Write("\n");
        }

        // write variable values
        private static void CSVWriteVariableValues(StreamWriter pFileWriter, Document rDocument, FamilyType rFamilyType, IList<FamilyParameter> rFamilyParameters, string pLOD)
        {
            string variantName = rFamilyType.Name;
            // First two cells: the family type name and the LOD text chosen in ExportCSV.
            pFileWriter.Write(variantName); // variant name
            pFileWriter.Write(";");
            pFileWriter.Write(pLOD);
            pFileWriter.Write(";"); // variant LOD
            foreach (FamilyParameter familyParameter in rFamilyParameters)
            {
                StorageType paramType = familyParameter.StorageType;
                switch (paramType)
                {
                    case StorageType.String:
                        string stringValue = rFamilyType.AsString(familyParameter);
                        if (!String.IsNullOrWhiteSpace(stringValue))
                        {
                            // Semicolons become underscores so the value stays in one cell, and
                            // CR/LF become the literal text \r and \n so the row stays on one
                            // line; for example "a;b" plus a newline plus "c" is written as
                            // a_b\nc.
                            pFileWriter.Write(stringValue.Replace(';', '_').Replace("\r", "\\r").Replace("\n", "\\n"));
                        }
                        break;
                    case StorageType.Integer:
                        int? intValue = rFamilyType.AsInteger(familyParameter);
                        if (intValue != null)
                        {
                            // A null integer leaves the cell empty.
                            pFileWriter.Write(rFamilyType.AsInteger(familyParameter));
                        }
                        break;
                    case StorageType.Double:
                        double? doubleValue = rFamilyType.AsDouble(familyParameter);
                        if (doubleValue != null)
                        {
                            try
                            {
                                var unit = familyParameter.DisplayUnitType;
                                // Converts from Revit's internal units to the parameter's display
                                // unit.
                                double convertedValue = UnitUtils.ConvertFromInternalUnits((double)doubleValue, unit);
                                // workaround to export feet and fractional inches with 2 decimals
                                if (unit == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES)
                                {
                                    // Two fixed decimals for this unit, for example 2.5 is written
                                    // as 2.50; invariant culture keeps the decimal point a dot on
                                    // any locale.
                                    pFileWriter.Write(convertedValue.ToString("F2", System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                                }
                                else
                                {
                                    pFileWriter.Write(convertedValue.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                                }
                            }
                            catch (Exception e)
                            {
                                // If conversion fails, the unconverted internal value is written
                                // with four decimals, for example 2.5 gives 2.5000.
                                pFileWriter.Write(((double)doubleValue).ToString("F4", System.Globalization.CultureInfo.InvariantCulture.NumberFormat));    
                            }
                        }
                        break;
                }

                // Storage types other than the three handled above still get an empty cell and
                // separator here, keeping columns aligned.
                pFileWriter.Write(";");
            }
            pFileWriter.Write("\n");
        }

        // Writes the data types at the end of the csv file
        private static void CSVWriteVariableDataTypes(StreamWriter pFileWriter, Document rDocument, IList<FamilyParameter> rFamilyParameters)
        {
            pFileWriter.Write("A;");
            pFileWriter.Write("A;");
            foreach (FamilyParameter familyParameter in rFamilyParameters)
            {
                var type = familyParameter.StorageType;
                switch (type)
                {
                    case StorageType.Integer:
                        pFileWriter.Write("I");
                        break;
                    case StorageType.Double:
                        pFileWriter.Write("F");
                        break;
                    default:
                        pFileWriter.Write("A");
                        break;
                }

                pFileWriter.Write(";");
            }
            pFileWriter.Write("\n");
        }
        #endregion
    }
}
