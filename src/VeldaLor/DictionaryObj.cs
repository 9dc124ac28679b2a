/*
 * Keeps an 8-byte handle in a public fixed-layout struct in the VeldaLor namespace; copy and
 * release calls pass their pointers on to Module1's dictionary routines.
 */
using System.Runtime.InteropServices;

//Revit Plugin API
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace VeldaLor
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct DictionaryObj
	{
		private long handle;

		public static unsafe void CopyFrom(DictionaryObj* target, DictionaryObj* source)
		{
			Module1.AssignDictionaryObj(target, source);
		}

		public static unsafe void Release(DictionaryObj* target)
		{
			Module1.ReleaseDictionaryObj(target);
		}
	}
}
