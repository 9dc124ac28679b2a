/*
 * Holds three native pointers and releases them through FreeAll. The explicit Dispose and the
 * finalizer both end up there, and the disposing flag only decides whether FreeAll is reached
 * through free.
 */
using System;
using System.Runtime.ExceptionServices; 

namespace Rentadex.BelriTia.Revit
{
	public partial class StaticConnectorData : IDisposable
	{

		unsafe public mDocClassifyListC * classification = null;
		unsafe public m3dConnectionsC * connectionPoints = null;
		unsafe public m3dAnnotationSetC * annotationSet = null;
		
		#region IDisposable-Implementation

		~ StaticConnectorData()
		{
			this.Dispose(false);
		}

		void free()
		{
			FreeAll();
		}

		// http://msdn.microsoft.com/en-us/library/system.runtime.exceptionservices.handleprocesscorruptedstateexceptionsattribute.aspx
		// http://msdn.microsoft.com/en-us/vstudio/ms233486.aspx
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				free();
			else
			{
				// Destructor called by garbage collector
				FreeAll();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// This stops the finalizer from calling FreeAll a second time after an explicit
			// Dispose.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
