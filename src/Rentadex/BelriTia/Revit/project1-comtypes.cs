/*
 * Declares contracts for reaching Revit's application objects, for a material's common, physical
 * and thermal data, and for converting and setting string values, plus an abstract base for
 * selection query callbacks. The callback base hands its scripting root's Helper to ContextObject
 * and keeps the root for subclasses.
 */
namespace Rentadex.BelriTia.Revit
{
    public interface IContextObject {
        Autodesk.Revit.UI.UIControlledApplication RevitUIControlledApplication {
            get;
            set;
        }
        Autodesk.Revit.ApplicationServices.ControlledApplication RevitControlledApplication {
            get;
        }
        Autodesk.Revit.UI.UIApplication RevitUIApplication {
            get;
            set;
        }
        Autodesk.Revit.ApplicationServices.Application RevitDBApplication {
            get;
        }
    }
    public interface IMaterialContext {
        Autodesk.Revit.DB.Material Common {
            get;
        }
        Autodesk.Revit.DB.PropertySetElement Physical {
            get;
        }
        Autodesk.Revit.DB.PropertySetElement Thermal {
            get;
        }
    }
    public interface IValueConverter {
        string Convert(Autodesk.Revit.DB.Document rDocument, string orgValue);
    }
    public interface IValueSetter {
        /// <summary>
        /// The bool result is marshalled as a one-byte value for native callers.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetValue(IMaterialContext rMaterial, string value);
    }
    public abstract class RevitSelectionQueryCallbackNet : ContextObject {
        protected RevitScriptingRootNet pScriptingRoot;
        protected RevitSelectionQueryCallbackNet(RevitScriptingRootNet scriptingRoot) : base(scriptingRoot.Helper) {
            pScriptingRoot = scriptingRoot;
        }
        /// <summary>
        /// Subclasses get the query and user data only as raw pointers and return their result as a
        /// string.
        /// </summary>
        public abstract string Execute(System.IntPtr pQuery, System.IntPtr pUserData);
    }
}
