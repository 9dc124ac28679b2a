/*
 * Loads a family, or one named symbol of a family, from a file into a Revit document, each inside
 * its own transaction that commits on success and returns the loaded object.
 */
using System;

using Autodesk.Revit.DB;
using System.Windows.Forms;

namespace Rentadex.BelriTia.Revit {
    public static class RevitFamilyLoadUtils {
        public static Family LoadFamily(Document pRevitDocument, string fileName) {
            Transaction trans = new Transaction(pRevitDocument, "Load Family");

            try {
                trans.Start();
                Family returnFamily = null;
                pRevitDocument.LoadFamily(fileName, new RevitFamilyLoadOptions(), out returnFamily);
                trans.Commit();
                return returnFamily;
            }
            catch (Exception e) {
                // Any exception rolls back the transaction and returns null, so callers test the
                // result for null instead of catching.
                trans.RollBack();
                return null;
            }
        }

        /// <summary>
        /// Same pattern as LoadFamily, except that only the symbol named symbolName is loaded from
        /// the file.
        /// </summary>
        public static FamilySymbol LoadFamilySymbol(Document pRevitDocument, string fileName, string symbolName) {
            Transaction trans = new Transaction(pRevitDocument, "Load Family Symbol");

            try {
                trans.Start();
                FamilySymbol returnSymbol = null;
                pRevitDocument.LoadFamilySymbol(fileName, symbolName, new RevitFamilyLoadOptions(), out returnSymbol);
                trans.Commit();
                return returnSymbol;
            }
            catch (Exception e) {
                trans.RollBack();
                return null;
            }
        }
    }
}
