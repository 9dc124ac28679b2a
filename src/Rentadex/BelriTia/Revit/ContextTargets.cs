/*
 * Declares five public classes with no members, which carry no state or behaviour and serve only
 * as distinct types.
 */
namespace Rentadex.BelriTia.Revit
{
    public class ParametricContext
    {
    }

    public class RevitApplicationWindowNet
    {
    }

    public class RevitDocumentWindowNet
    {
    }

    public class RevitModelRepresentationNet
    {
    }

    public class RevitModelDefinitionNet
    {
    }
}
