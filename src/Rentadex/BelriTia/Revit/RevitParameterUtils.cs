/*
 * Wraps Revit API parameter access in static helpers that parse enum names, read and write element
 * parameters, and add, find, set and remove family and shared parameters in a family document.
 * Every write opens its own Transaction and commits it or rolls it back, and all but the
 * add-parameter helper install RevitParameterUtilsFailuresPreprocessor on that transaction first.
 * Lookups scan FamilyManager.GetParameters() in enumeration order and return the first match:
 * family parameters by case-insensitive name, shared ones by the string form of their GUID. The
 * setters for family and shared parameters first make the given FamilyType current and then write
 * the value.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Rentadex.BelriTia.Revit
{
    public static partial class RevitParameterUtils
    {
        #region Parameter Utils

        /// <summary>
        /// Parses ignoring case, so "pg_geometry" resolves to PG_GEOMETRY. An unknown name throws
        /// ArgumentException. A numeric string such as "5" is accepted by Enum.Parse and cast even
        /// when no member has that value.
        /// </summary>
        public static BuiltInParameterGroup ToParameterGroupEnum(string pGroupName)
        {
            return (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), pGroupName, true);
        }

        /// <summary>
        /// Same case-insensitive parse as ToParameterGroupEnum. AddFamilyParameter uses it to turn
        /// the caller's type name, for example "Length", into the enum.
        /// </summary>
        public static ParameterType ToParameterTypeEnum(string pParameterType)
        {
            return (ParameterType)Enum.Parse(typeof(ParameterType), pParameterType, true);
        }

        /// <summary>
        /// Maps integer attribute codes onto Revit storage types. Codes 1, 2 and 3 all collapse to
        /// Integer. For example, 4 gives Double and 5 gives String, while 6 or -1 falls to the
        /// default branch and throws.
        /// </summary>
        public static StorageType ToStorageTypeEnum(int iAttributeType)
        {
            switch (iAttributeType)
            {
                case 0: return StorageType.None;
                case 1:
                case 2:
                case 3: return StorageType.Integer;
                case 4: return StorageType.Double;
                case 5: return StorageType.String;
                default: throw new Exception("Unsupported Attribute Type");
            }
        }

        /// <summary>
        /// Reads the raw stored integer through AsInteger. The document argument takes no part in
        /// the read.
        /// </summary>
        public static int GetIntParameterValue(Document rDocument, Parameter rParameter)
        {
            return rParameter.AsInteger();
        }

        /// <summary>
        /// Returns AsDouble, which is the value in Revit's internal units, not the display units.
        /// </summary>
        public static double GetDoubleParameterValue(Document rDocument, Parameter rParameter)
        {
            return rParameter.AsDouble();
        }

        /// <summary>
        /// Returns the stored text through AsString, with no unit formatting applied.
        /// </summary>
        public static string GetStringParameterValue(Document rDocument, Parameter rParameter)
        {
            return rParameter.AsString();
        }

        /// <summary>
        /// AsValueString gives the value formatted as Revit displays it, units included.
        /// SetTypedParameterValue is the write-side counterpart.
        /// </summary>
        public static string GetTypedParameterValue(Document rDocument, Parameter rParameter)
        {
            return rParameter.AsValueString();
        }

        /// <summary>
        /// Writes need an open transaction, so this opens one named "SetParameterValue" and routes
        /// its failures through RevitParameterUtilsFailuresPreprocessor. The preprocessor is
        /// attached before Start so that it applies when Commit runs.
        /// </summary>
        public static void SetIntParameterValue(Document rDocument, Parameter rParameter, int value)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetParameterValue");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();
                rParameter.Set(value);
                rTransaction.Commit();
            }
            catch (Exception)
            {
                // Rolling back discards the partial change. The rethrow then passes the original
                // exception to the caller, so unlike the FamilyManager setters this method does
                // not report failure as a return value.
                rTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Same transaction pattern as SetIntParameterValue. The value is taken in Revit internal
        /// units and is not converted.
        /// </summary>
        public static void SetDoubleParameterValue(Document rDocument, Parameter rParameter, double value)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetParameterValue");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();
                rParameter.Set(value);
                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Same transaction pattern. The string is stored as is through Parameter.Set(string), with
        /// no unit parsing.
        /// </summary>
        public static void SetStringParameterValue(Document rDocument, Parameter rParameter, string value)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetParameterValue");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();
                rParameter.Set(value);
                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Stores an enum through its underlying numeric value, since the parameter holds integers.
        /// </summary>
        public static void SetEnumParameterValue(Document rDocument, Parameter rParameter, Enum value)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetParameterValue");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();
                // The conversion runs inside the try block, so an enum value outside the int range
                // throws OverflowException, rolls back and is rethrown.
                int iValue = Convert.ToInt32(value);
                rParameter.Set(iValue);
                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// SetValueString parses text the way Revit parses user input, with units, whereas
        /// SetStringParameterValue stores the text raw.
        /// </summary>
        public static void SetTypedParameterValue(Document rDocument, Parameter rParameter, string value)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetParameterValue");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();
                rParameter.SetValueString(value);
                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Picks one of three write paths based on the built-in parameter's name. The name
        /// comparisons are case-sensitive, and so are the Enum.Parse calls because no ignoreCase
        /// flag is passed.
        /// </summary>
        public static void SetBuiltInParameterValueString(Document rDocument, Family rFamily, string pBuiltInParameterName, string pBuiltInParameterValue)
        {
            Transaction rTransaction = new Transaction(rDocument, "SetBuiltInParameterValueString");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();
                // The family category is not set through a parameter. The value must name a
                // BuiltInCategory member exactly, for example "OST_Doors", and the matching
                // Category from the document settings is assigned to the family.
                if (pBuiltInParameterName == "FAMILY_CATEGORY")
                {
                    BuiltInCategory bic = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), pBuiltInParameterValue);
                    Category c = rDocument.Settings.Categories.get_Item(bic);
                    rFamily.FamilyCategory = c;
                }
                else if (pBuiltInParameterName == "OMNICLASS_CODE")
                {
                    // The OmniClass code is written as raw text through Set rather than parsed
                    // with SetValueString.
                    BuiltInParameter eBuiltInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), pBuiltInParameterName);
                    rFamily.get_Parameter(eBuiltInParameter).Set(pBuiltInParameterValue);
                }
                else
                {
                    // Any other name must match a BuiltInParameter member exactly. If
                    // get_Parameter returns null for this family, the chained call throws; the
                    // exception lands in the catch block and is rethrown after rollback.
                    BuiltInParameter eBuiltInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), pBuiltInParameterName);
                    rFamily.get_Parameter(eBuiltInParameter).SetValueString(pBuiltInParameterValue);
                }
                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }
        }

        #endregion Parameter Utils

        #region Family Parameters

        /// <summary>
        /// The guard checks rFamily, but the names come from rDocument's FamilyManager. The two are
        /// expected to belong to the same family document.
        /// </summary>
        public static IList<string> GetFamilyParameterNames(Document rDocument, Family rFamily)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            IList<string> pParameterNames = new List<string>();

            // The using block disposes the enumerator even if reading a Definition throws. A
            // family with no parameters yields an empty list, not null.
            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    FamilyParameter rParameter = rEnumerator.Current;
                    pParameterNames.Add(rParameter.Definition.Name);
                }
            }

            return pParameterNames;
        }

        /// <summary>
        /// Matches case-insensitively by lowercasing both sides with the invariant culture, so
        /// "Width" matches "WIDTH". It returns at the first hit. A null pParameterName throws
        /// NullReferenceException on the first comparison.
        /// </summary>
        public static bool HasFamilyParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    if (rEnumerator.Current.Definition.Name.ToLowerInvariant() == pParameterName.ToLowerInvariant()) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first parameter whose name matches case-insensitively in enumeration order,
        /// or null. The setters, RemoveFamilyParameter and ShareFamilyParameter all rely on it.
        /// </summary>
        public static FamilyParameter GetFamilyParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    FamilyParameter rParameter = rEnumerator.Current;

                    if (rParameter.Definition.Name.ToLowerInvariant() == pParameterName.ToLowerInvariant()) return rParameter;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a non-shared family parameter from string names for its type and group, then
        /// sets its description. Unlike the setters, it attaches no failures preprocessor to its
        /// transaction.
        /// </summary>
        public static FamilyParameter AddFamilyParameter(Document rDocument, Family rFamily, string pParameterName, string pParameterType, string pGroupName, string pParameterDescription, bool bPerInstance)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            FamilyParameter rFamilyParameter = null;

            Transaction rTransaction = new Transaction(rDocument, "AddIntFamilyTypeParameter");
            try
            {
                rTransaction.Start();

                // Both parses run after Start, so a bad group or type name throws inside the try
                // block, rolls back and is rethrown.
                BuiltInParameterGroup eGroup = RevitParameterUtils.ToParameterGroupEnum(pGroupName);
                ParameterType eType = RevitParameterUtils.ToParameterTypeEnum(pParameterType);
                FamilyManager rFamilyManager = rDocument.FamilyManager;

                // AddParameter returns the new parameter, and SetDescription applies to it within
                // the same transaction. If the description step fails, the parameter's creation is
                // rolled back too.
                rFamilyParameter = rFamilyManager.AddParameter(pParameterName, eGroup, eType, bPerInstance);
                rFamilyManager.SetDescription(rFamilyParameter, pParameterDescription);

                rTransaction.Commit();
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                throw;
            }

            return rFamilyParameter;
        }

        /// <summary>
        /// Looks up the parameter in the document's owner family. The lookup runs before the try
        /// block, so its owner-family exception propagates, while a missing name returns false.
        /// </summary>
        public static bool SetFamilyParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, string value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                // FamilyManager.Set writes to whichever type is current, so the target type must
                // be made current first. After commit it stays the current type.
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                // Here a failed write is swallowed after rollback and reported as false, whereas
                // the Parameter setters above rethrow.
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Same flow as the string overload. The double is taken in Revit internal units.
        /// </summary>
        public static bool SetFamilyParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, double value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Same flow as the string overload, for integer-valued parameters.
        /// </summary>
        public static bool SetFamilyParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, int value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Uses SetValueString so the text is parsed with units like user input, rather than stored
        /// raw as the string overload of SetFamilyParameter stores it.
        /// </summary>
        public static bool SetFamilyParameterValueString(Document rDocument, FamilyType rFamilyType, string pParameterName, string valueAsString)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.SetValueString(rParameter, valueAsString);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// The owner-family guard checks rFamily, but the lookup uses rDocument.OwnerFamily. The
        /// method returns false when no parameter matches the name or when removal fails and is
        /// rolled back.
        /// </summary>
        public static bool RemoveFamilyParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            FamilyParameter rFamilyParameter = RevitParameterUtils.GetFamilyParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rFamilyParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "RemoveFamilyTypeParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.RemoveParameter(rFamilyParameter);

                rTransaction.Commit();

                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        #endregion Family Parameters

        #region Shared Parameters

        /// <summary>
        /// Captures the current shared-parameter file path into pOutOldFilePath before replacing
        /// it, so the caller can restore it later.
        /// </summary>
        public static bool SetSharedParameterFile(Application rApplication, string pFilePath, ref string pOutOldFilePath)
        {
            try
            {
                pOutOldFilePath = rApplication.SharedParametersFilename;
                rApplication.SharedParametersFilename = pFilePath;
                return true;
            }
            catch (Exception)
            {
                // If the assignment throws, false is returned, but pOutOldFilePath already holds
                // the old path. If the getter throws, the ref value is left as the caller passed
                // it.
                return false;
            }
        }

        /// <summary>
        /// Searches every group of the application's shared parameter file for a definition whose
        /// GUID string equals pSharedParameterName. It returns null when no file can be opened or
        /// nothing matches.
        /// </summary>
        public static ExternalDefinition GetSharedParameterDefinition(Application rApplication, string pSharedParameterName)
        {
            DefinitionFile rDefinitionFile = rApplication.OpenSharedParameterFile();
            if (rDefinitionFile == null) return null;
            using (IEnumerator<DefinitionGroup> rGroupEnumerator = rDefinitionFile.Groups.GetEnumerator())
            {
                while (rGroupEnumerator.MoveNext())
                {
                    using (IEnumerator<Definition> rDefinitionEnumerator = rGroupEnumerator.Current.Definitions.GetEnumerator())
                    {
                        while (rDefinitionEnumerator.MoveNext())
                        {
                            ExternalDefinition rDefinition = (ExternalDefinition)rDefinitionEnumerator.Current;
                            Guid sGUID = rDefinition.GUID;
                            // Guid.ToString() gives lowercase hex in 8-4-4-4-12 form without
                            // braces. An uppercase or brace-wrapped argument therefore never
                            // matches.
                            if (sGUID.ToString() == pSharedParameterName)
                            {
                                return rDefinition;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Despite returning strings, this lists GUIDs rather than names, and only for shared
        /// parameters. The format matches what HasSharedParameter and GetSharedParameter compare
        /// against, so the results can be passed straight back to them.
        /// </summary>
        public static IList<string> GetSharedParameterNames(Document rDocument, Family rFamily)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            IList<string> pParameterNames = new List<string>();

            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    FamilyParameter rParameter = rEnumerator.Current;
                    if (rParameter.IsShared)
                    {
                        Guid sGUID = rParameter.GUID;
                        pParameterNames.Add(sGUID.ToString());
                    }
                }
            }

            return pParameterNames;
        }

        /// <summary>
        /// Skips non-shared parameters before reading GUID, then compares the GUID string exactly,
        /// which makes the match case-sensitive.
        /// </summary>
        public static bool HasSharedParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    FamilyParameter rParameter = rEnumerator.Current;
                    if (rParameter.IsShared)
                    {
                        Guid sGUID = rParameter.GUID;
                        if (sGUID.ToString() == pParameterName)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as HasSharedParameter, but returns the first matching FamilyParameter, or
        /// null.
        /// </summary>
        public static FamilyParameter GetSharedParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            using (IEnumerator<FamilyParameter> rEnumerator = rDocument.FamilyManager.GetParameters().GetEnumerator())
            {
                while (rEnumerator.MoveNext())
                {
                    FamilyParameter rParameter = rEnumerator.Current;
                    if (rParameter.IsShared)
                    {
                        Guid sGUID = rParameter.GUID;
                        if (sGUID.ToString() == pParameterName)
                        {
                            return rParameter;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces an existing family parameter with a shared one from the shared parameter file.
        /// It returns the new parameter, or null if either lookup fails or the transaction fails.
        /// An owner-family exception from GetFamilyParameter occurs before the try block and
        /// propagates.
        /// </summary>
        public static FamilyParameter ShareFamilyParameter(Application rApplication, Document rFamilyDocument, Family rFamily, string pFamilyParameterName, string pSharedParameterName)
        {
            FamilyManager rFamilyManager = rFamilyDocument.FamilyManager;

            FamilyParameter rFamilyParameter = RevitParameterUtils.GetFamilyParameter(rFamilyDocument, rFamily, pFamilyParameterName);
            ExternalDefinition rSharedDefinition = RevitParameterUtils.GetSharedParameterDefinition(rApplication, pSharedParameterName);
            if (rFamilyParameter != null && rSharedDefinition != null)
            {
                Transaction rTransaction = new Transaction(rFamilyDocument, "ShareFamilyParameter");
                FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
                rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
                rTransaction.SetFailureHandlingOptions(rOptions);
                try
                {
                    rTransaction.Start();

                    // The group and the instance flag are read before removal so that the shared
                    // replacement keeps the same placement and the same instance or type binding.
                    BuiltInParameterGroup eGroup = rFamilyParameter.Definition.ParameterGroup;
                    bool bInstance = rFamilyParameter.IsInstance;

                    // Removal and addition share one transaction, so if AddParameter fails the
                    // rollback restores the removed parameter.
                    rFamilyManager.RemoveParameter(rFamilyParameter);
                    FamilyParameter rNewParameter = rFamilyManager.AddParameter(rSharedDefinition, eGroup, bInstance);
                    rTransaction.Commit();
                    return rNewParameter;
                }
                catch (Exception)
                {
                    rTransaction.RollBack();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a shared parameter to the family using the group stored in its shared definition.
        /// It returns null when the definition is not found or when adding fails and is rolled
        /// back.
        /// </summary>
        public static FamilyParameter AddSharedFamilyParameter(Application rApplication, Document rFamilyDocument, Family rFamily, string pSharedParameterName, bool bIsInstance)
        {
            FamilyManager rFamilyManager = rFamilyDocument.FamilyManager;

            ExternalDefinition rSharedDefinition = RevitParameterUtils.GetSharedParameterDefinition(rApplication, pSharedParameterName);
            if (rSharedDefinition == null)
            {
                return null;
            }

            Transaction rTransaction = new Transaction(rFamilyDocument, "ShareFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();
                FamilyParameter rNewParameter = rFamilyManager.AddParameter(rSharedDefinition, rSharedDefinition.ParameterGroup, bIsInstance);
                rTransaction.Commit();
                return rNewParameter;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return null;
            }
        }

        /// <summary>
        /// Same flow as SetFamilyParameter, but the parameter is found by GUID string through
        /// GetSharedParameter instead of by name.
        /// </summary>
        public static bool SetSharedParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, string value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetSharedParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Double overload of the shared setter. The value is taken in Revit internal units.
        /// </summary>
        public static bool SetSharedParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, double value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetSharedParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);

            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Integer overload of the shared setter, with the same lookup and the same
        /// false-on-failure behaviour.
        /// </summary>
        public static bool SetSharedParameter(Document rDocument, FamilyType rFamilyType, string pParameterName, int value)
        {
            FamilyParameter rParameter = RevitParameterUtils.GetSharedParameter(rDocument, rDocument.OwnerFamily, pParameterName);
            if (rParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "SetFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);


            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.CurrentType = rFamilyType;
                rFamilyManager.Set(rParameter, value);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Looks up by GUID string in rFamily and returns false when nothing matches. Removal
        /// failures are rolled back and also reported as false.
        /// </summary>
        public static bool RemoveSharedParameter(Document rDocument, Family rFamily, string pParameterName)
        {
            if (!rFamily.IsOwnerFamily) throw new Exception("Only Allowed On Owner Families");

            FamilyParameter rFamilyParameter = RevitParameterUtils.GetSharedParameter(rDocument, rFamily, pParameterName);
            if (rFamilyParameter == null) return false;

            Transaction rTransaction = new Transaction(rDocument, "ShareFamilyParameter");
            FailureHandlingOptions rOptions = rTransaction.GetFailureHandlingOptions();
            rOptions.SetFailuresPreprocessor(new RevitParameterUtilsFailuresPreprocessor());
            rTransaction.SetFailureHandlingOptions(rOptions);
            try
            {
                rTransaction.Start();

                FamilyManager rFamilyManager = rDocument.FamilyManager;
                rFamilyManager.RemoveParameter(rFamilyParameter);

                rTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                rTransaction.RollBack();
                return false;
            }
        }

        #endregion Shared Parameters

    }
}
