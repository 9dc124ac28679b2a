/*
 * Wraps an 8-byte handle in a fixed-layout struct whose copy and release steps are handed, by
 * pointer, to Module1.CopyString and Module1.ReleaseString.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct mzComStringC
{
	private long handle;

	public static unsafe void CopyFrom(mzComStringC* target, mzComStringC* source)
	{
		Module1.CopyString(target, source);
	}

	public static unsafe void Release(mzComStringC* target)
	{
		Module1.ReleaseString(target);
	}
}
