using Autodesk.Revit.UI;

namespace Rentadex.BelriTia.Revit
{
    ///<summary>
    ///The scripting root: the Revit context of the add-in, reached through its own InvokeHelper.
    ///</summary>
    public class RevitScriptingRootNet : ContextObject
    {
        public RevitScriptingRootNet(UIControlledApplication application)
            : base(application)
        {
        }
    }
}
