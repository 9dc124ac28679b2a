// Stand-in for the host program's API (not the real thing): the project only names this namespace in a using.
namespace Autodesk.Revit.DB.Events
{
    public enum RevitAPIEventStatus { Cancelled = -1, Succeeded = 0, Failed = 1 }
}
