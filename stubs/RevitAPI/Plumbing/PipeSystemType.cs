// Stand-in for the host program's API (not the real thing): pipe system classification.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType { UndefinedSystemType, SupplyHydronic, ReturnHydronic, Sanitary, DomesticHotWater, DomesticColdWater }
}
