// Stand-in for the host program's API (not the real thing): connector elements placed on faces.
using System;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType { Invalid, Round, Rectangular, Oval }

    public enum FlowDirectionType { Bidirectional, In, Out }

    // Placed on a planar face; points along its normal.
    public class ConnectorElement : Element
    {
        private XYZ m_direction;

        /// <summary>
        /// Creating a connector here needs no open transaction, whereas Revit throws
        /// ModificationOutsideTransactionException when an element is created outside one.
        /// </summary>
        private ConnectorElement(Document document, Reference face) : base(document)
        {
            PlanarFace planarFace = face?.Face as PlanarFace;
            if (planarFace == null) throw new ArgumentException("The reference is not a planar face.");
            m_direction = planarFace.Normal;
            AddBuiltInParameter(BuiltInParameter.RBS_CONNECTOR_DESCRIPTION, StorageType.String, UnitType.UT_Undefined);
            AddBuiltInParameter(BuiltInParameter.CONNECTOR_UTILITY_PARAM, StorageType.Integer, UnitType.UT_Undefined);
        }

        public void FlipDirection() { m_direction = m_direction.Negate(); }

        private ConnectorElement Round()
        {
            AddBuiltInParameter(BuiltInParameter.CONNECTOR_RADIUS, StorageType.Double, UnitType.UT_Length);
            return this;
        }

        private ConnectorElement Rectangular()
        {
            AddBuiltInParameter(BuiltInParameter.CONNECTOR_WIDTH, StorageType.Double, UnitType.UT_Length);
            AddBuiltInParameter(BuiltInParameter.CONNECTOR_HEIGHT, StorageType.Double, UnitType.UT_Length);
            return this;
        }

        public static ConnectorElement CreateDuctConnector(Document document, DuctSystemType systemType, ConnectorProfileType profileType, Reference face)
        {
            ConnectorElement c = new ConnectorElement(document, face);
            c.AddBuiltInParameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM, StorageType.Integer, UnitType.UT_Undefined);
            c.AddBuiltInParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM, StorageType.Integer, UnitType.UT_Undefined).Set((int)systemType);
            return profileType == ConnectorProfileType.Round ? c.Round() : c.Rectangular();
        }

        public static ConnectorElement CreatePipeConnector(Document document, PipeSystemType systemType, Reference face)
        {
            ConnectorElement c = new ConnectorElement(document, face);
            c.AddBuiltInParameter(BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM, StorageType.Integer, UnitType.UT_Undefined);
            c.AddBuiltInParameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM, StorageType.Integer, UnitType.UT_Undefined).Set((int)systemType);
            return c.Round();
        }

        public static ConnectorElement CreateElectricalConnector(Document document, ElectricalSystemType systemType, Reference face)
        {
            ConnectorElement c = new ConnectorElement(document, face);
            c.AddBuiltInParameter(BuiltInParameter.RBS_ELEC_VOLTAGE, StorageType.Double, UnitType.UT_Electrical_Potential);
            c.AddBuiltInParameter(BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES, StorageType.Integer, UnitType.UT_Undefined);
            c.AddBuiltInParameter(BuiltInParameter.RBS_ELEC_CIRCUIT_TYPE, StorageType.Integer, UnitType.UT_Undefined).Set((int)systemType);
            return c;
        }

        public static ConnectorElement CreateConduitConnector(Document document, Reference face)
        {
            return new ConnectorElement(document, face).Round();
        }

        public static ConnectorElement CreateCableTrayConnector(Document document, Reference face)
        {
            return new ConnectorElement(document, face).Rectangular();
        }
    }
}
