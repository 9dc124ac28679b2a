using System.Windows;
using System.Runtime.ExceptionServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Rentadex.BelriTia.Revit
{
	/// <summary>
	/// Abstract base class for Model Construction Plugins
	/// </summary>
	public abstract class RevitMetaComModelNet : RevitMetaComNet
	{
		/// <summary>
		/// Initializes a new instance of the RevitMetaComModelNet class.
		/// </summary>
		/// <param name="addin">Add-in</param>
		/// <param name="classKey">Key of the registered meta class</param>
		public RevitMetaComModelNet(RevitPluginNet addin, string classKey) :
			base(addin, classKey)
		{
		}
	}
}
