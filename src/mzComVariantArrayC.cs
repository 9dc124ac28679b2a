/*
 * Keeps an 8-byte handle in an internal fixed-layout struct; copying calls
 * Module1.CopyVariantArray and releasing calls Module1.ReleaseVariantArray, both with raw
 * pointers.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mzComVariantArrayC
{
	private long handle;

	public static unsafe void CopyFrom(mzComVariantArrayC* target, mzComVariantArrayC* source)
	{
		Module1.CopyVariantArray(target, source);
	}

	public static unsafe void Release(mzComVariantArrayC* target)
	{
		Module1.ReleaseVariantArray(target);
	}
}
