using System;
using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
	/// <summary>
	/// Abstract base class of the meta classes the add-in runs by their key
	/// </summary>
	public abstract class RevitMetaComNet : IFailuresPreprocessor
	{
		/// <summary>
		/// Initializes a new instance of the RevitMetaComNet class and registers it with the add-in.
		/// </summary>
		/// <param name="addin">Add-in</param>
		/// <param name="classKey">Key of the registered meta class</param>
		public RevitMetaComNet(RevitPluginNet addin, string classKey)
		{
			addin.RegisterMetaClass(classKey, this);
		}

		/// <summary>
		/// Runs the meta class on a meta document and its Revit document.
		/// </summary>
		public abstract unsafe int Execute(m3dDocumentC* mDocument, Document rDocument);

		public virtual FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
		{
			accessor.DeleteAllWarnings();

			return accessor.GetFailureMessages().Count <= 0 ? FailureProcessingResult.Continue : FailureProcessingResult.ProceedWithRollBack;
		}
	}
}
