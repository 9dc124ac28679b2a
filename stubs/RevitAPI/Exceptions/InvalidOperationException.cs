// Stand-in for the host program's API (not the real thing): the exception the host throws for an operation it refuses.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
        public InvalidOperationException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
