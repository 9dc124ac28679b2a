/*
 * Releases the native list containers held in classification, connectionPoints and annotationSet
 * through Module1.ReleaseListContainer, and sets each field to null after its release so that a
 * repeated call skips it.
 */
namespace Rentadex.BelriTia.Revit
{
	public partial class StaticConnectorData
	{
		/// <summary>
		/// Releases the records this object holds.
		/// </summary>
		public unsafe void FreeAll()
		{
			if (classification != null)
			{
				Module1.ReleaseListContainer((metaObjListContainerC*)classification);
				classification = null;
			}
			if (connectionPoints != null)
			{
				Module1.ReleaseListContainer((metaObjListContainerC*)connectionPoints);
				connectionPoints = null;
			}
			if (annotationSet != null)
			{
				Module1.ReleaseListContainer((metaObjListContainerC*)annotationSet);
				annotationSet = null;
			}
		}
	}
}
