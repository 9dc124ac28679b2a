// Stand-in for the host program's API (not the real thing): electrical system classification.
namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType { UndefinedSystemType, Data, PowerCircuit, Telephone, Security, FireAlarm }
}
