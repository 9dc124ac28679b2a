// Stand-in for the host program's API (not the real thing): built-in categories, parameters and parameter groups.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        /// <summary>
        /// Values count up from 0 here, while Revit gives each built-in category a fixed negative
        /// value, so stored integers differ from the host's.
        /// </summary>
        INVALID = -1, OST_GenericModel = 0, OST_HiddenLines, OST_MechanicalEquipment, OST_PlumbingFixtures, OST_PipeFitting, OST_PipeAccessory,
        OST_DuctFitting, OST_DuctAccessory, OST_DuctTerminal, OST_ElectricalEquipment, OST_ElectricalFixtures, OST_LightingFixtures,
        OST_CableTrayFitting, OST_ConduitFitting, OST_SpecialityEquipment, OST_Furniture, OST_Casework, OST_Doors, OST_Windows,
        OST_StructuralFraming, OST_StructuralColumns, OST_Materials
    }

    public enum BuiltInParameter
    {
        INVALID = -1, FAMILY_CATEGORY = 0, OMNICLASS_CODE, STRUCTURAL_MATERIAL_PARAM,
        CONNECTOR_RADIUS, CONNECTOR_WIDTH, CONNECTOR_HEIGHT, CONNECTOR_UTILITY_PARAM, RBS_CONNECTOR_DESCRIPTION,
        RBS_DUCT_FLOW_DIRECTION_PARAM, RBS_DUCT_SYSTEM_TYPE_PARAM, RBS_PIPE_FLOW_DIRECTION_PARAM, RBS_PIPE_SYSTEM_TYPE_PARAM,
        RBS_ELEC_CIRCUIT_TYPE, RBS_ELEC_NUMBER_OF_POLES, RBS_ELEC_VOLTAGE
    }

    public enum BuiltInParameterGroup
    {
        INVALID = -1, PG_DATA = 0, PG_GEOMETRY, PG_CONSTRAINTS, PG_IDENTITY_DATA, PG_MATERIALS, PG_GENERAL, PG_TEXT, PG_GRAPHICS,
        PG_MECHANICAL, PG_PLUMBING, PG_ELECTRICAL, PG_STRUCTURAL, PG_CONSTRUCTION, PG_ENERGY_ANALYSIS
    }
}
