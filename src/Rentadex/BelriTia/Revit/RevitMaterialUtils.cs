/*
 * Static helpers that find, create and edit Revit materials, fill patterns and material assets in
 * a Document, and assign materials to elements. Lookups walk a FilteredElementCollector and return
 * the first element whose name matches exactly and case-sensitively, or InvalidElementId or null
 * when none does; each Has* method only tests that result. Each method that changes the document
 * opens, commits or rolls back its own Transaction. Revit allows only one open transaction per
 * document, so these methods must be called while no other transaction is open on it. Most
 * failures come back as false, null or an empty string, but CreateMaterial throws. Reflection
 * turns material properties to and from strings, and configuration strings name the converter and
 * setter types to build.
 */
using System;
using System.Collections.Generic;

namespace Rentadex.BelriTia.Revit
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.Utility;
    


    public static class RevitMaterialUtils
    {
        public static bool HasSurfacePattern( Document rDocument, string name )
        {
            return GetSurfacePattern(rDocument, name) != ElementId.InvalidElementId;
        }

        /// <summary>
        /// Scans every FillPatternElement and returns the Id of the first one whose element name
        /// equals name, without checking whether the pattern is a drafting or a model pattern.
        /// </summary>
        public static ElementId GetSurfacePattern( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            collector = collector.OfClass(typeof(FillPatternElement)); 
            foreach (FillPatternElement pElement in collector.ToElements())
            {
                if (pElement.Name == name)
                {
                    return pElement.Id;
                }
            }
            return ElementId.InvalidElementId;
        }

        public static bool HasCutPattern( Document rDocument, string name )
        {
            return GetCutPattern(rDocument, name) != ElementId.InvalidElementId;
        }

        /// <summary>
        /// Runs the same lookup as GetSurfacePattern, so both return the same id for a given name.
        /// </summary>
        public static ElementId GetCutPattern( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            collector = collector.OfClass(typeof(FillPatternElement));
            foreach (FillPatternElement pElement in collector.ToElements())
            {
                if (pElement.Name == name)
                {
                    return pElement.Id;
                }
            }
            return ElementId.InvalidElementId;
        }

        public static bool HasMaterial( Document rDocument, string name )
        {
            return GetMaterial(rDocument, name) != null;
        }

        /// <summary>
        /// ElementClassFilter here gives the same element set as OfClass(typeof(Material)); the
        /// first material in collector order whose Name matches is returned.
        /// </summary>
        public static Material GetMaterial( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Material));
            collector = collector.WherePasses(classFilter);
            foreach (Material pMaterial in collector.ToElements())
            {
                if (pMaterial.Name == name)
                {
                    return pMaterial;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an existing material with this name unchanged, so color and transparency apply
        /// only when a new material is made; for example, asking for "Steel" in red when "Steel"
        /// exists returns the existing material with its own color.
        /// </summary>
        public static Material CreateMaterial( Document rDocument, string name, Color color, Double transparency )
        {
            Material pMaterial = GetMaterial(rDocument, name);
            if (pMaterial == null)
            {
                Transaction pTransaction = new Transaction(rDocument, "CreateMaterial");
                try
                {
                    pTransaction.Start();
                    // Material.Create returns an ElementId, so the element is fetched back from
                    // the document to set its properties in the same transaction.
                    pMaterial = (Material) rDocument.GetElement(Material.Create(rDocument, name));
                    pMaterial.Color = color;
                    // The cast truncates toward zero, so a transparency of 37.9 is stored as 37.
                    pMaterial.Transparency = (Int32) transparency;
                    pTransaction.Commit();
                }
                catch (Exception)
                {
                    // The transaction is rolled back so no half-made material stays in the
                    // document, and the original exception is replaced by one that carries only
                    // the material name.
                    pTransaction.RollBack();
                    throw new Exception("Error Creating Material " + name);
                }
            }
            List<String> pNames = new List<String>();
            foreach (Parameter item in pMaterial.Parameters)
            {
                InternalDefinition pInternalDefinition = item.Definition as InternalDefinition;
                pNames.Add(pInternalDefinition.BuiltInParameter.ToString());
            }
            return pMaterial;
        }

        /// <summary>
        /// Uses mid grey (128,128,128) with transparency 0 as the defaults.
        /// </summary>
        public static Material CreateMaterial( Document rDocument, string name )
        {
            return CreateMaterial(rDocument, name, new Color(0x80, 0x80, 0x80), 0);
        }

        /// <summary>
        /// Finds a public property of Material by name through reflection and formats its value as
        /// text: strings are returned as they are, a Color as "R,G,B" (for example "128,128,128"),
        /// and an ElementId as its integer value; any other property type gives an empty string.
        /// </summary>
        public static string GetMaterialProperty( Material rMaterial, string pPropertyName )
        {
            System.Type _Type = null;
            System.Reflection.PropertyInfo _PropertyInfo = null;
            Type _PropertyType = null;
            string _String = null;
            Color _Color = null;
            ElementId pElementId = null;
            
            try
            {
                //Get PropertyInfo
                _Type = typeof(Material);
                // An unknown property name makes GetProperty return null, so the next line throws
                // and the catch returns an empty string; a null Color or ElementId value fails the
                // same way.
                _PropertyInfo = _Type.GetProperty(pPropertyName);
                _PropertyType = _PropertyInfo.PropertyType;

                //Material Property Value
                if (_PropertyType == typeof(string))
                {
                    _String = _PropertyInfo.GetValue(rMaterial, null) as String;
                    return _String;
                }
                if (_PropertyType == typeof(Color))
                {
                    _Color = _PropertyInfo.GetValue(rMaterial, null) as Color;
                    return _Color.Red + "," + _Color.Green + "," + _Color.Blue;
                }
                if (_PropertyType == typeof(ElementId))
                {
                    pElementId = _PropertyInfo.GetValue(rMaterial, null) as ElementId;
                    return pElementId.IntegerValue.ToString();
                }
                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Writes a Material property by name from text in the same formats GetMaterialProperty
        /// produces, inside its own transaction, and returns true only when the commit succeeds.
        /// </summary>
        public static bool SetMaterialProperty( Material rMaterial, string pPropertyName, string pPropertyValue )
        {
            System.Reflection.PropertyInfo _PropertyInfo = null;
            Type _PropertyType = null;
            string[] _Value = new string[0];

            Transaction pTransaction = new Transaction(rMaterial.Document, "SetMaterialParameter");
            try
            {
            pTransaction.Start();
            _PropertyInfo = typeof(Material).GetProperty(pPropertyName);
            _PropertyType = _PropertyInfo.PropertyType;

                if( _PropertyType == typeof(string))
                {
                    _PropertyInfo.SetValue(rMaterial, pPropertyValue, null);
                }
                else if (_PropertyType == typeof(Color))
			    {
				    // The Color form needs at least three comma-separated parts, each parsed as a
				    // byte; "300,0,0" overflows a byte and "10,20" has too few parts, so both end
				    // in the catch and return false, while parts after the third are ignored.
				    _Value = pPropertyValue.Split(new Char[]{','});
			        Color _Color = new Color(Byte.Parse(_Value[0]), Byte.Parse(_Value[1]), Byte.Parse(_Value[2]));
				    _PropertyInfo.SetValue(rMaterial, _Color, null);
			    }
			    else if (_PropertyType == typeof(ElementId))
			    {
				    // ElementId values are read as a 32-bit integer, the inverse of the
				    // IntegerValue text GetMaterialProperty returns.
				    ElementId _ElementId = new ElementId(Int32.Parse(pPropertyValue));
				    _PropertyInfo.SetValue(rMaterial, _ElementId, null);
			    }
			    else
			    {
				    // Every other property type goes through Convert.ChangeType with the invariant
				    // culture, so "0.5" parses as a double the same way whatever the machine
				    // locale.
				    _PropertyInfo.SetValue(rMaterial, Convert.ChangeType(pPropertyValue, _PropertyType, System.Globalization.CultureInfo.InvariantCulture), null);
			    }
            pTransaction.Commit();
 			return true;
            }
            catch (Exception)
            {
                // The status check matters because Start or Commit may have failed, and RollBack
                // may only be called on a transaction that is still started.
                if (pTransaction.GetStatus() == TransactionStatus.Started)
                    pTransaction.RollBack();
                return false;
            }
        }

        public static bool HasFillPattern( Document rDocument, string name )
        {
            return GetFillPattern(rDocument, name) != null;
        }

        /// <summary>
        /// Unlike GetSurfacePattern, this compares the name of the FillPattern held by each element
        /// rather than the element's own name.
        /// </summary>
        public static FillPatternElement GetFillPattern( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FillPatternElement));
            collector = collector.WherePasses(classFilter);
            foreach (FillPatternElement pMaterial in collector.ToElements())
            {
                if (pMaterial.GetFillPattern().Name == name)
                {
                    return pMaterial;
                }
            }
            return null;
        }

        public static AppearanceAssetElement GetAppearanceAssetElement( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(AppearanceAssetElement));
            collector = collector.WherePasses(classFilter);
            foreach (AppearanceAssetElement pAppearanceAssetElement in collector.ToElements())
            {
                if (pAppearanceAssetElement.Name == name)
                {
                    return pAppearanceAssetElement;
                }
            }
            return null;
        }

        /// <summary>
        /// An invalid id means no appearance asset is assigned; the `as` cast also returns null if
        /// the id refers to an element of some other class.
        /// </summary>
        public static AppearanceAssetElement GetAppearanceAssetElement( Material rMaterial )
        {
        
            ElementId pElementId = rMaterial.AppearanceAssetId;
            if (pElementId != ElementId.InvalidElementId)
            {
                return rMaterial.Document.GetElement(pElementId) as AppearanceAssetElement;
            }
            return null;
        }

        /// <summary>
        /// Assigns the asset by id; a null rAsset throws after Start and is reported as false after
        /// rollback.
        /// </summary>
        public static bool SetAppearanceAssetElement( Material rMaterial, AppearanceAssetElement rAsset )
        {
            Transaction pTransaction = new Transaction(rMaterial.Document, "SetAppearanceAssetElement");
            try
            {
                pTransaction.Start();
                rMaterial.AppearanceAssetId = rAsset.Id;
                pTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// PropertySetElement holds both thermal and structural assets, so only elements with a
        /// thermal asset are considered; a structural set with the same name is never returned
        /// here.
        /// </summary>
        public static PropertySetElement GetThermalAssetElement( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(PropertySetElement));
            collector = collector.WherePasses(classFilter);
            foreach (PropertySetElement pAssetElement in collector.ToElements())
            {
                if (pAssetElement.GetThermalAsset() != null)
                {
                    if (pAssetElement.Name == name)
                    {
                        return pAssetElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the material's thermal asset id and resolves it the same way
        /// GetAppearanceAssetElement does for appearance assets.
        /// </summary>
        public static PropertySetElement GetThermalAssetElement( Material rMaterial )
        {
            ElementId pElementId = rMaterial.ThermalAssetId;
            if (pElementId != ElementId.InvalidElementId)
            {
                return rMaterial.Document.GetElement(pElementId) as PropertySetElement;
            }
            return null;
        }

        public static bool SetThermalAssetElement( Material rMaterial, PropertySetElement rAsset )
        {
            Transaction pTransaction = new Transaction(rMaterial.Document, "SetThermalAssetElement");
            try
            {
                pTransaction.Start();
                // The thermal aspect is set through SetMaterialAspectByPropertySet rather than by
                // writing ThermalAssetId directly.
                rMaterial.SetMaterialAspectByPropertySet(MaterialAspect.Thermal, rAsset.Id);
                pTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Mirrors GetThermalAssetElement but keeps only property sets that carry a structural
        /// asset.
        /// </summary>
        public static PropertySetElement GetStructuralAssetElement( Document rDocument, string name )
        {
            FilteredElementCollector collector = new FilteredElementCollector(rDocument);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(PropertySetElement));
            collector = collector.WherePasses(classFilter);
            foreach (PropertySetElement pAssetElement in collector.ToElements())
            {
                if (pAssetElement.GetStructuralAsset() != null)
                {
                    if (pAssetElement.Name == name)
                    {
                        return pAssetElement;
                        
                    }
                }
            }
            return null;
        }

        public static PropertySetElement GetStructuralAssetElement( Material rMaterial )
        {
            ElementId pElementId = rMaterial.StructuralAssetId;
            if (pElementId != ElementId.InvalidElementId)
            {
                return rMaterial.Document.GetElement(pElementId) as PropertySetElement;
            }
            return null;
        }

        public static bool SetStructuralAssetElement( Material rMaterial, PropertySetElement rAsset )
        {
            Transaction pTransaction = new Transaction(rMaterial.Document, "SetStructuralAssetElement");
            try
            {
                pTransaction.Start();
                // The structural aspect is set through SetMaterialAspectByPropertySet, just as the
                // thermal one is.
                rMaterial.SetMaterialAspectByPropertySet(MaterialAspect.Structural, rAsset.Id);
                pTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return false;
            }
            
        }

        public static bool HasAppearanceAssetElement( Document rDocument, string name )
        {
            return GetAppearanceAssetElement(rDocument, name) != null;
        }

        /// <summary>
        /// Looks up templateName among the application's appearance assets and returns null before
        /// opening any transaction if no asset has that name; otherwise it creates a new
        /// AppearanceAssetElement called name from that asset.
        /// </summary>
        public static AppearanceAssetElement CreateAppearanceAssetElement( Document rDocument, string name, string templateName )
        {
            // get_Assets reads the application's library assets, not the assets already in the
            // document, so the template need not be in use in this document.
            AssetSet assetset = rDocument.Application.get_Assets( AssetType.Appearance);
            Asset pRenderingAsset = null;
            foreach (Asset item in assetset)
            {
                if (item.Name == templateName)
                {
                    pRenderingAsset = item;
                    break;
                }
            }
            if (pRenderingAsset == null)
            {
                return null;
            }
            Transaction pTransaction = new Transaction(rDocument, "CreateAppearanceAsset");
            try
            {
                pTransaction.Start();
                AppearanceAssetElement pAssetElement = AppearanceAssetElement.Create(rDocument, name, pRenderingAsset);
                pTransaction.Commit();
                return pAssetElement;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return null;
            }
        }

        public static bool HasThermalAssetElement( Document rDocument, string name )
        {
            return GetThermalAssetElement(rDocument, name) != null;
        }

        /// <summary>
        /// templateName must be the name of a ThermalMaterialType member; an unknown name makes
        /// Enum.Parse throw, and the method then rolls back and returns null.
        /// </summary>
        public static PropertySetElement CreateThermalAssetElement( Document rDocument, string name, string templateName )
        {
            Transaction pTransaction = new Transaction(rDocument, "CreateThermalAssetElement");
            try
            {
                pTransaction.Start();
                // Enum.Parse is case-sensitive here and also accepts a numeric string, which it
                // casts without checking that the value is a defined member.
                ThermalMaterialType pThermalMaterialType = (ThermalMaterialType) Enum.Parse(typeof(ThermalMaterialType), templateName);
                ThermalAsset pThermalAsset = new ThermalAsset(name, pThermalMaterialType);
                PropertySetElement pPropertySetElement = PropertySetElement.Create(rDocument, pThermalAsset);
                // The element's Name is set to name explicitly, which keeps it findable by
                // GetThermalAssetElement's name match.
                pPropertySetElement.Name = name;
                pTransaction.Commit();
                return pPropertySetElement;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return null;
            }
        }

        public static bool HasStructuralAssetElement( Document rDocument, string name )
        {
            return GetStructuralAssetElement(rDocument, name) != null;
        }

        /// <summary>
        /// Same steps as CreateThermalAssetElement, but templateName must name a
        /// StructuralAssetClass member.
        /// </summary>
        public static PropertySetElement CreateStructuralAssetElement( Document rDocument, string name, string templateName )
        {
            Transaction pTransaction = new Transaction(rDocument, "CreateStructuralAssetElement");
            try
            {
                pTransaction.Start();
                StructuralAssetClass pStructuralAssetClass = (StructuralAssetClass) Enum.Parse(typeof(StructuralAssetClass), templateName);
                StructuralAsset pStructuralAsset = new StructuralAsset(name, pStructuralAssetClass);
                PropertySetElement pPropertySetElement = PropertySetElement.Create(rDocument, pStructuralAsset);
                pPropertySetElement.Name = name;
                pTransaction.Commit();
                return pPropertySetElement;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return null;
            }
        }

        /// <summary>
        /// Reads one named property from the element's rendering asset and returns its text only
        /// when it is a string property; other property types, a missing property or any exception
        /// give an empty string.
        /// </summary>
        public static string GetAssetParameter( AppearanceAssetElement rAssetElement, string name )
        {
            Autodesk.Revit.Utility.Asset _Asset = null;
			Autodesk.Revit.Utility.AssetProperty _Property = null;

			try
			{
				_Asset = rAssetElement.GetRenderingAsset();
				// If the asset has no property with this name, _Property is null and reading its
				// Type throws, which the catch turns into an empty string.
				_Property = _Asset[name];
				if( _Property.Type!=Autodesk.Revit.Utility.AssetPropertyType.APT_String)
				{
					return String.Empty;
				}
				return (_Property as Autodesk.Revit.Utility.AssetPropertyString).Value;
			}
			catch (Exception)
			{
				return String.Empty;
			}
        }

        /// <summary>
        /// Paints one face of an element with a material; the failures preprocessor is attached
        /// before Start so that failures raised during Commit go through it.
        /// </summary>
        public static bool SetMaterial( Document rDocument, Element rElement, Face rFace, Material rMaterial )
        {
            Transaction pTransaction = new Transaction(rDocument, "SetFaceColor");
            FailureHandlingOptions options = pTransaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(new RevitMaterialUtilsFailuresPreprocessor());
            // SetClearAfterRollback(true) clears the failures gathered in this transaction once it
            // is rolled back.
            options.SetClearAfterRollback(true);
            pTransaction.SetFailureHandlingOptions(options);
            try
            {
                pTransaction.Start();
                rDocument.Paint(rElement.Id, rFace, rMaterial.Id);
                pTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Assigns the material through the element's structural material parameter; an element
        /// without that parameter makes get_Parameter return null, so Set throws and the method
        /// returns false after rollback.
        /// </summary>
        public static bool SetMaterial( Document rDocument, Element rElement, Material rMaterial )
        {
            Transaction pTransaction = new Transaction(rDocument, "SetFaceColor");
            FailureHandlingOptions options = pTransaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(new RevitMaterialUtilsFailuresPreprocessor());
            options.SetClearAfterRollback(true);
            pTransaction.SetFailureHandlingOptions(options);
            try
            {
                pTransaction.Start();
                rElement.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(rMaterial.Id);
                pTransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                pTransaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Bundles a material with its physical and thermal property sets in a new MaterialContext,
        /// returned through the IMaterialContext interface.
        /// </summary>
        public static IMaterialContext CreateMaterialContext( Material rMaterial, PropertySetElement rPhysical, PropertySetElement rThermal )
        {
            return new MaterialContext(rMaterial, rPhysical, rThermal);
        }

        /// <summary>
        /// The configuration has the form "TypeName(arg);TypeName(arg)"; the converter comes from
        /// the first segment. For "A.B(x);C.D(y)" the type name is "A.B" and the argument is "x",
        /// passed to A.B's constructor that takes one string.
        /// </summary>
        public static IValueConverter CreateMaterialValueConverter( string pMaterialValueConfiguration )
        {
            try
            {
                string _Config = pMaterialValueConfiguration.Split(new Char[] { ';' })[0];
                // Only the text between the first "(" and the first ")" becomes the argument; a
                // segment with no "(" makes IndexOf return -1, so Substring throws and the method
                // returns null.
                string _TypeName = _Config.Substring(0, _Config.IndexOf("("));
                string _Value = _Config.Substring(_Config.IndexOf("(") + 1, _Config.IndexOf(")") - _Config.IndexOf("(") - 1);
                // Type.GetType finds a type from its namespace-qualified name only in the calling
                // assembly or the core library; a type in any other assembly needs an
                // assembly-qualified name, or the result is null.
                Type _Type = Type.GetType(_TypeName);
                System.Reflection.ConstructorInfo _ConstructorInfo = _Type.GetConstructor(new Type[] { typeof(string) });
                object[] _Args = new object[] { _Value };
                // The `as` cast gives null when the built object does not implement
                // IValueConverter; a missing type or a missing string constructor throws and also
                // ends in null.
                return _ConstructorInfo.Invoke(_Args) as IValueConverter;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the configuration the same way as CreateMaterialValueConverter but uses the
        /// segment after the first ';'; a configuration with no ';' makes the index out of range
        /// and the method returns null.
        /// </summary>
        public static IValueSetter CreateMaterialValueSetter( string pMaterialValueConfiguration )
        {
            try
            {
                string _Config = pMaterialValueConfiguration.Split(new Char[] { ';' })[1];
                string _TypeName = _Config.Substring(0, _Config.IndexOf("("));
                string _Value = _Config.Substring(_Config.IndexOf("(") + 1, _Config.IndexOf(")") - _Config.IndexOf("(") - 1);
                Type _Type = Type.GetType(_TypeName);
                System.Reflection.ConstructorInfo _ConstructorInfo = _Type.GetConstructor(new Type[] { typeof(string) });
                object[] _Args = new object[] { _Value };
                return _ConstructorInfo.Invoke(_Args) as IValueSetter;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
