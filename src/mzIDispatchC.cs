/*
 * Holds an 8-byte handle in an internal fixed-layout struct; CopyFrom goes to
 * Module1.AssignDispatch and Release goes to Module1.ReleaseDispatch, each by pointer.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mzIDispatchC
{
	private long handle;

	public static unsafe void CopyFrom(mzIDispatchC* target, mzIDispatchC* source)
	{
		Module1.AssignDispatch(target, source);
	}

	public static unsafe void Release(mzIDispatchC* target)
	{
		Module1.ReleaseDispatch(target);
	}
}
