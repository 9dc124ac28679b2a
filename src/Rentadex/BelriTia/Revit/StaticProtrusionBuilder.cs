using System.Windows;
using System.Runtime.ExceptionServices; // http://msdn.microsoft.com/en-us/library/system.runtime.exceptionservices.handleprocesscorruptedstateexceptionsattribute.aspx
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Rentadex.BelriTia.Revit
{
	/// <summary>
	/// Abstract base class for Protrusion Construction Plugins
	/// </summary>
	public abstract class StaticProtrusionBuilder : RevitMetaComNet
	{

		/// <summary>
		/// Initializes a new instance of the StaticProtrusionBuilder class.
		/// </summary>
		/// <param name="addin">Add-in</param>
		/// <param name="classKey">Key of the registered meta class</param>
		public StaticProtrusionBuilder(RevitPluginNet addin, string classKey) :
			base(addin, classKey)
		{
		}
	}
}
