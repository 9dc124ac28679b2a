/*
 * Holds one 16-bit value in a 2-byte fixed-layout struct; copies go through Module1.CopyChar, and
 * the struct has no release step.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct UChar
{
	private short value;

	public static unsafe void CopyFrom(UChar* target, UChar* source)
	{
		Module1.CopyChar(target, source);
	}
}
