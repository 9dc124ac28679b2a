/*
 * Holds an 8-byte handle in a public fixed-layout struct, sending copies to Module1.CopyVariant
 * and releases to Module1.ReleaseVariant through pointers.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct mzComVariantC
{
	private long handle;

	public static unsafe void CopyFrom(mzComVariantC* target, mzComVariantC* source)
	{
		Module1.CopyVariant(target, source);
	}

	public static unsafe void Release(mzComVariantC* target)
	{
		Module1.ReleaseVariant(target);
	}
}
