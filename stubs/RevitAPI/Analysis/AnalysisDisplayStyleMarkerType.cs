// Stand-in for the host program's API (not the real thing): the project only names this namespace in a using.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleMarkerType { Square, Circle, Triangle }
}
