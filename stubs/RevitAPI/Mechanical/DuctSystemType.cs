// Stand-in for the host program's API (not the real thing): duct system classification.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType { UndefinedSystemType, SupplyAir, ReturnAir, ExhaustAir }
}
