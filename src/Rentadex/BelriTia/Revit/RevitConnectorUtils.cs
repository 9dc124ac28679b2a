/*
 * Creates and adjusts MEP connectors in a Revit family document. It can create a connector on a
 * reference face, set the connector's built-in parameters from string values, build a tiny void
 * box to host a connector, flip a connector and lock a host's faces to a reference plane with
 * dimensions. Each model change runs in a Transaction of its own that routes failures through
 * RevitConnectorUtilsFailuresPreprocessor. An exception inside that transaction is rolled back and
 * reported as null or false rather than rethrown. Because every method starts its own transaction,
 * callers must not have another transaction open on the document when they call in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using ElectricalSystemType = Autodesk.Revit.DB.Electrical.ElectricalSystemType;

namespace Rentadex.BelriTia.Revit
{
    public static class RevitConnectorUtils
    {
        //*********************************************************************
        //*                         CreateConnector
        //*********************************************************************
        /// <summary>
        /// Connetor erzeugen
        /// </summary>
        /// <param name="rDocument">Revit TOT</param>
        /// <param name="pConnectorType">Typ: "CPConduit", "CPDuct", "CPElectrical", "CPPipe" oder "CPCableTray"</param>
        /// <param name="rReferenceFace">Referenz auf das System definierende Geometrieobjekt</param>
        /// <returns>erstellter Connector</returns>
        public static ConnectorElement CreateConnector (Document rDocument, string pConnectorType, Reference rReferenceFace)
        {
          // The transaction is named after the running method, and failures raised while it
          // commits pass through RevitConnectorUtilsFailuresPreprocessor.
          Transaction lTransaction = new Transaction (rDocument, System.Reflection.MethodBase.GetCurrentMethod ().Name);
          FailureHandlingOptions lFailureHandlingOptions = lTransaction.GetFailureHandlingOptions ();
          lFailureHandlingOptions.SetFailuresPreprocessor (new RevitConnectorUtilsFailuresPreprocessor ());
          lTransaction.SetFailureHandlingOptions (lFailureHandlingOptions);

          try
          {
            lTransaction.Start ();

            ConnectorElement lConnector = null;

            // Type names are compared exactly and case-sensitively. An unknown name creates
            // nothing, the empty transaction still commits and null is returned. Duct, electrical
            // and pipe connectors start with an undefined system type, and duct connectors also
            // get a round profile.
            if (pConnectorType == "CPConduit")
              lConnector = Autodesk.Revit.DB.ConnectorElement.CreateConduitConnector (rDocument, rReferenceFace);
            else if (pConnectorType == "CPDuct")
              lConnector = Autodesk.Revit.DB.ConnectorElement.CreateDuctConnector (rDocument, Autodesk.Revit.DB.Mechanical.DuctSystemType.UndefinedSystemType, ConnectorProfileType.Round, rReferenceFace);
            else if (pConnectorType == "CPElectrical")
              lConnector = Autodesk.Revit.DB.ConnectorElement.CreateElectricalConnector (rDocument, Autodesk.Revit.DB.Electrical.ElectricalSystemType.UndefinedSystemType, rReferenceFace);
            else if (pConnectorType == "CPPipe")
              lConnector = Autodesk.Revit.DB.ConnectorElement.CreatePipeConnector (rDocument, Autodesk.Revit.DB.Plumbing.PipeSystemType.UndefinedSystemType, rReferenceFace);
            else if (pConnectorType == "CPCableTray")
              lConnector = Autodesk.Revit.DB.ConnectorElement.CreateCableTrayConnector (rDocument, rReferenceFace);

            lTransaction.Commit ();

            return lConnector;
          }
          catch (Exception lException)
          {
            // A failure in the create call or in the commit undoes the transaction and is reported
            // to the caller as null.
            lTransaction.RollBack ();
            return null;
          }
        }

        //*********************************************************************
        //*                          SetConnectorParameter
        //*********************************************************************
        /// <summary>
        /// Connector-Parameter setzen
        /// </summary>
        /// <param name="rDocument">Revit TOT</param>
        /// <param name="rConnector">Connector</param>
        /// <param name="pParameterName">Builtin Parameter</param>
        /// <param name="pParameterValueType">Wertetyp: "System.Double", "System.Boolean", "System.Int32", "System.String" oder Name des Enumerationstyps</param>
        /// <param name="pParameterValue">Parameterwert zugewiesen; Strings folgen einer Konventioin, Zuordnung siehe Funktion</param>
        /// <param name="pParameterUnits">benutzte Einheiten: siehe RevitUnitUtils.cs</param>
        /// <returns>true wenn setzen erfolgreich, sonst false</returns>
        public static bool SetConnectorParameter (Document rDocument, ConnectorElement rConnector, string pParameterName, string pParameterValueType, string pParameterValue, string pParameterUnits)
        {
            Transaction lTransaction = new Transaction (rDocument, System.Reflection.MethodBase.GetCurrentMethod ().Name);
            FailureHandlingOptions lFailureHandlingOptions = lTransaction.GetFailureHandlingOptions ();
            lFailureHandlingOptions.SetFailuresPreprocessor (new RevitConnectorUtilsFailuresPreprocessor ());
            lTransaction.SetFailureHandlingOptions (lFailureHandlingOptions);

            bool lRetVal = false;

            try
            {
                lTransaction.Start ();

                // pParameterName must be the exact BuiltInParameter member name, otherwise
                // Enum.Parse throws and the method ends in rollback and false.
                BuiltInParameter lBuiltInParameter = (BuiltInParameter)Enum.Parse (typeof (BuiltInParameter), pParameterName);
                Parameter lParam = rConnector.get_Parameter (lBuiltInParameter);
                // Framework names such as System.Double resolve through Type.GetType. Revit API
                // enum names, e.g. Autodesk.Revit.DB.Mechanical.DuctSystemType, are looked up in
                // the assembly that defines BuiltInParameter. A name found in neither leaves
                // lParamType null, and using it below throws into the catch block.
                Type lParamType = Type.GetType (pParameterValueType) ?? typeof (BuiltInParameter).Assembly.GetType (pParameterValueType);

                // A missing or read-only parameter is skipped without error, so an empty
                // transaction commits and the method still returns true.
                if (lParam != null && !lParam.IsReadOnly)
                {
                  // Branches on the declared value type. Any type not matched below, including
                  // System.String, gets the raw string value.
                  if (lParamType.IsEnum)
                  {
                    // Spaces are stripped and case is ignored, so "supply air" parses as
                    // SupplyAir. The parameter stores the enum's integer value.
                    int lValue = Convert.ToInt32(Enum.Parse(lParamType, pParameterValue.Replace(" ", ""), true));
                    lParam.Set(lValue);
                  }
                  else if (lParamType == typeof(double))
                  {
                    // The invariant culture expects a dot as the decimal separator, whatever the
                    // machine's locale.
                    double lValue = double.Parse(pParameterValue, CultureInfo.InvariantCulture);
                    // Explicit units take priority. Without them, length parameters are read as
                    // millimetres and angle parameters as degrees, and any other unit type is
                    // stored unconverted.
                    if (!string.IsNullOrWhiteSpace(pParameterUnits))
                      lValue = RevitUnitUtils.ConvertToInternalUnits(pParameterUnits, lValue);
                    else
                    {
                      // Zahlenwert in Inches | Grad umrechnen und setzen
                      if (lParam.Definition.UnitType == UnitType.UT_Length) // Länge
                        lValue = RevitUnitUtils.ConvertToInternalUnits("mm", lValue); // Standard ist mm
                      else if (lParam.Definition.UnitType == UnitType.UT_Angle) // Winkel
                        lValue = RevitUnitUtils.ConvertToInternalUnits("deg", lValue); // Standard ist Grad
                    }

                    lParam.Set(lValue);
                  }
                  else if (lParamType == typeof(bool))
                  {
                    // Only "true" or "false" in any case parse, and the value is stored as the
                    // integer 1 or 0.
                    bool lValue = Boolean.Parse(pParameterValue);
                    lParam.Set(lValue ? 1 : 0);
                  }
                  else if (lParamType == typeof(int))
                  {
                    int lValue = int.Parse(pParameterValue);
                    lParam.Set(lValue);
                  }

                  else
                    lParam.Set(pParameterValue);
                }

              lTransaction.Commit ();

                lRetVal = true;
            }
            catch (Exception lException)
            {
                lTransaction.RollBack ();
            }

            return lRetVal;
        }

        //*********************************************************************
        //*                          CreateConnectorHost
        //*********************************************************************
        /// <summary>
        /// Host für Connector erzeugen
        /// </summary>
        /// <param name="rDocument">Revit TOT</param>
        /// <param name="rAttachmentPoint">Ankoppelpunkt mit Connector</param>
        /// <param name="rConnectorDirection">Orientierung des Connectors (Richtung kann geflippt sein)</param>
        /// <param name="rAlignmentDirection">frei wählbar (senkrecht auf rConnectorDirection)</param>
        /// <returns>erstellter Connectorhost</returns>
        public static Extrusion CreateConnectorHost (Document rDocument, XYZ rAttachmentPoint, XYZ rConnectorDirection, XYZ rAlignmentDirection)
        {
          Transaction lTransaction = new Transaction (rDocument, System.Reflection.MethodBase.GetCurrentMethod ().Name);
          FailureHandlingOptions lFailureHandlingOptions = lTransaction.GetFailureHandlingOptions ();
          lFailureHandlingOptions.SetFailuresPreprocessor (new RevitConnectorUtilsFailuresPreprocessor ());
          lTransaction.SetFailureHandlingOptions (lFailureHandlingOptions);

          try
          {
            lTransaction.Start ();

            SketchPlane lSketchPlane;
            Plane lPlane;
            // lVector1, the cross product of the negated connector direction and the alignment,
            // lies in the face. For unit, perpendicular inputs, the plane spanned by the alignment
            // and lVector1 has normal −rConnectorDirection and passes through the attachment
            // point.
            XYZ lVector2 = -rConnectorDirection;
            XYZ lVector1 = lVector2.CrossProduct (rAlignmentDirection);
            lPlane = rDocument.Application.Create.NewPlane (rAlignmentDirection, lVector1, rAttachmentPoint);
            lSketchPlane = SketchPlane.Create (rDocument, lPlane);

            CurveArrArray lCurveArrArray = new CurveArrArray ();
            CurveArray lCurveArray = new CurveArray ();

            // Dividing by 304.8 turns one millimetre into Revit's internal feet. With unit-length
            // inputs each offset is 1 mm, giving a 2 mm by 2 mm square centred on the attachment
            // point.
            XYZ lVectorX = rAlignmentDirection.Divide (304.8);
            XYZ lVectorZ = lVector1.Divide (304.8);

            // The four lines run (−X−Z) to (+X−Z) to (+X+Z) to (−X+Z) and back, so each line ends
            // where the next starts, forming the closed profile loop that NewExtrusion takes.
            lCurveArray.Append (Autodesk.Revit.DB.Line.CreateBound (rAttachmentPoint.Subtract (lVectorX).Subtract (lVectorZ), rAttachmentPoint.Add (lVectorX).Subtract (lVectorZ)));
            lCurveArray.Append (Autodesk.Revit.DB.Line.CreateBound (rAttachmentPoint.Add (lVectorX).Subtract (lVectorZ), rAttachmentPoint.Add (lVectorX).Add (lVectorZ)));
            lCurveArray.Append (Autodesk.Revit.DB.Line.CreateBound (rAttachmentPoint.Add (lVectorX).Add (lVectorZ), rAttachmentPoint.Subtract (lVectorX).Add (lVectorZ)));
            lCurveArray.Append (Autodesk.Revit.DB.Line.CreateBound (rAttachmentPoint.Subtract (lVectorX).Add (lVectorZ), rAttachmentPoint.Subtract (lVectorX).Subtract (lVectorZ)));

            lCurveArrArray.Insert (lCurveArray, 0);
            // The false argument makes a void rather than a solid form. The end offset 2/304.8
            // gives a depth of 2 mm along the sketch plane normal.
            Autodesk.Revit.DB.Extrusion lExtrusion = rDocument.FamilyCreate.NewExtrusion (false, lCurveArrArray, lSketchPlane, 2.0 / 304.8);

            lTransaction.Commit ();

            return lExtrusion;
          }
          catch (Exception lException)
          {
            lTransaction.RollBack ();
            return null;
          }
        }

        //*********************************************************************
        //*                          ChangeConnectorDirection
        //*********************************************************************
        /// <summary>
        /// Geometrische Connectorausrichtung invertieren
        /// </summary>
        /// <param name="rDocument">Revit TOT</param>
        /// <param name="rConnector">Connector</param>
        /// <returns>geänderter Connector</returns>
        public static ConnectorElement ChangeConnectorDirection (Document rDocument, ConnectorElement rConnector)
        {
          Transaction lTransaction = new Transaction (rDocument, System.Reflection.MethodBase.GetCurrentMethod ().Name);
          FailureHandlingOptions lFailureHandlingOptions = lTransaction.GetFailureHandlingOptions ();
          lFailureHandlingOptions.SetFailuresPreprocessor (new RevitConnectorUtilsFailuresPreprocessor ());
          lTransaction.SetFailureHandlingOptions (lFailureHandlingOptions);

          try
          {
            lTransaction.Start ();

            // FlipDirection reverses the connector in place. The method returns the same instance
            // as rConnector, or null if the flip or commit failed.
            rConnector.FlipDirection ();

            lTransaction.Commit ();

            return rConnector;
          }
          catch (Exception lException)
          {
            lTransaction.RollBack ();
            return null;
          }
        }

        //*********************************************************************
        //*                          FixConnectorHostToPlane
        //*********************************************************************
        /// <summary>
        /// Connectorhost an Referenzebene befestigen
        /// </summary>
        /// <param name="rDocument">Revit TOT</param>
        /// <param name="rConnectorHost">Connectorhost</param>
        /// <param name="rPlane">Referenzebene für Befestigung</param>
        /// <returns>true wenn setzen erfolgreich, sonst false</returns>
        public static bool FixConnectorHostToPlane (Document rDocument, Extrusion rConnectorHost, ReferencePlane rPlane)
        {
            // 3D-View zum Bestimmen des Mittelpunktes
            Autodesk.Revit.DB.View3D lView3d = (Autodesk.Revit.DB.View3D)new FilteredElementCollector(rDocument)
                                                                             .WherePasses (new ElementClassFilter (typeof (Autodesk.Revit.DB.View3D)))
                                                                             .ToElements ()[0];

            // The first View3D found serves only as the view for the bounding box. If the document
            // has none, indexing the empty list throws, and because this runs before the try block
            // that exception reaches the caller.
            BoundingBoxXYZ lViewBBox = rConnectorHost.get_BoundingBox (lView3d);
            XYZ lMidPoint = (lViewBBox.Max + lViewBBox.Min) * 0.5;

            XYZ lPlaneOrigin = rPlane.Plane.Origin;
            XYZ lPlaneNormal = rPlane.Plane.Normal;

            // passende Flächen finden
            var lFaceList = new List<PlanarFace>();
            Options lOptions = new Options ();
            lOptions.ComputeReferences = true;

            // ComputeReferences must be on so that each face carries a Reference the dimension can
            // use. Every geometry object is cast to Solid and every face to PlanarFace, so other
            // shapes throw before any transaction starts.
            foreach (GeometryObject lGeometryObj in rConnectorHost.get_Geometry (lOptions))
            {
              foreach (Object lObj in ((Solid)lGeometryObj).Faces)
              {
                // The test keeps faces whose normal is parallel or antiparallel to the plane
                // normal. An absolute dot product above 0.9999 allows about 0.8 degrees of
                // deviation.
                PlanarFace lFace = (PlanarFace)lObj;

                // Extrusion hat 2 Flächen orthogonal zur Ausrichtung
                if (Math.Abs (lFace.Normal.DotProduct (lPlaneNormal)) > 0.9999)
                  lFaceList.Add (lFace);
              }
            }

            // aktiven Grundriss finden
            Autodesk.Revit.DB.View lViewFloor = null;
            // Takes the first view whose direction is perpendicular to the plane normal (absolute
            // dot below 0.000001), where the reference plane is seen edge-on and can be
            // dimensioned. If no view qualifies, lViewFloor stays null.
            foreach (Element lSheet in new FilteredElementCollector(rDocument).WherePasses (new ElementClassFilter (typeof (Autodesk.Revit.DB.View))).ToElements ())
            {
              Autodesk.Revit.DB.View lView = (Autodesk.Revit.DB.View)lSheet;

              if (Math.Abs (lView.ViewDirection.DotProduct (lPlaneNormal)) < 0.000001)
              {
                lViewFloor = lView;
                break;
              }
            }

            Transaction lTransaction = new Transaction (rDocument, System.Reflection.MethodBase.GetCurrentMethod ().Name);
            FailureHandlingOptions lFailureHandlingOptions = lTransaction.GetFailureHandlingOptions ();
            lFailureHandlingOptions.SetFailuresPreprocessor (new RevitConnectorUtilsFailuresPreprocessor ());
            lTransaction.SetFailureHandlingOptions (lFailureHandlingOptions);

            try
            {
              lTransaction.Start ();

              // Verknüpfungen für alle Flächen erstellen
              foreach (PlanarFace lFace in lFaceList)
              {
                // Maße für Verknüpfung berechnen
                XYZ lPoint1 = lPlaneOrigin + lPlaneNormal;
                // The dimension line runs from one to two internal units out along the plane
                // normal, so it lies parallel to the distance being measured between plane and
                // face.
                XYZ lPoint2 = lPlaneOrigin + (lPlaneNormal * 2);
                Autodesk.Revit.DB.Line lLine = Autodesk.Revit.DB.Line.CreateBound (lPoint1, lPoint2);

              // erstellen der vertikalen Verknüpfung
              ReferenceArray lReferenceArrayRef = new ReferenceArray ();
              // Each dimension references the reference plane first and one face second. Locking
              // it holds that distance fixed, which is what binds the host to the plane.
              lReferenceArrayRef.Append (rPlane.Reference);
              lReferenceArrayRef.Append (lFace.Reference);
              Dimension lDimension = rDocument.FamilyCreate.NewLinearDimension (lViewFloor, lLine, lReferenceArrayRef);
              lDimension.IsLocked = true;
            }

              lTransaction.Commit ();

              return true;
            }
            catch (Exception lException)
            {
              // A failure on any face rolls back every dimension made so far, so the faces are
              // either all locked or none are.
              lTransaction.RollBack ();
              return false;
            }
            }
    }
}
