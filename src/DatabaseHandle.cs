/*
 * Wraps one 8-byte handle in a fixed-layout struct; copying and releasing are both passed by
 * pointer to Module1 routines.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DatabaseHandle
{
	private long handle;

	public static unsafe void CopyFrom(DatabaseHandle* target, DatabaseHandle* source)
	{
		Module1.CopyGcHandle(target, source);
	}

	public static unsafe void Release(DatabaseHandle* target)
	{
		Module1.FreeGcHandle(target);
	}
}
