/*
 * Stores an 8-byte pointer value; CopyFrom duplicates its raw bits and Release does nothing, so
 * copies share the same pointer.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct metaTreePtrT
{
	private long pointer;

	public static unsafe void CopyFrom(metaTreePtrT* target, metaTreePtrT* source)
	{
		*(long*)target = *(long*)source;
	}

	public static unsafe void Release(metaTreePtrT* target)
	{
	}
}
