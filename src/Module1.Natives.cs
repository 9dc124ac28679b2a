/*
 * Bridges eight-byte value slots to managed objects, where each slot holds either zero or a
 * GCHandle pointer. CopySlot gives the destination its own new handle to the source's target, and
 * FreeSlot frees one handle and zeros the slot; the typed Copy and Release methods forward to
 * these two. The class also wraps unmanaged heap allocation and runs callbacks when the process
 * exits. It keeps one lazily allocated proxy member description list until OnModuleExit frees it.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  private static unsafe proxyMemberDescListS* s_proxyMemberDescList;

  /// <summary>
  /// The copy gets its own handle, so source and destination must each be freed once. Writing d
  /// does not free any handle d held before.
  /// </summary>
  private static unsafe void CopySlot(void* d, void* r)
  {
    long source = *(long*) r;
    *(long*) d = source == 0L ? 0L : (long) GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(new IntPtr(source)).Target));
  }

  private static unsafe void FreeSlot(void* d)
  {
    // Zeroing after Free turns a second call on the same slot into a no-op instead of a second
    // Free.
    if (*(long*) d != 0L)
    {
      GCHandle.FromIntPtr(new IntPtr(*(long*) d)).Free();
      *(long*) d = 0L;
    }
  }

  internal static unsafe void* PSolMemAlloc(uint size) => (void*) Marshal.AllocHGlobal((IntPtr) size);

  internal static unsafe void PSolMemFree(void* p) => Marshal.FreeHGlobal((IntPtr) p);

  internal static unsafe void AssignDispatch(mzIDispatchC* d, mzIDispatchC* source)
  {
    // Release comes first because CopySlot overwrites d, and a handle already in d would otherwise
    // never be freed.
    Module1.ReleaseDispatch(d);
    Module1.CopySlot(d, source);
  }

  internal static unsafe void ReleaseDispatch(mzIDispatchC* d) => Module1.FreeSlot(d);

  /// <summary>
  /// Copies one two-byte character unit; no handle is involved.
  /// </summary>
  internal static unsafe void CopyChar(UChar* d, UChar* source)
  {
    *(short*) d = *(short*) source;
  }

  internal static unsafe void CopyString(mzComStringC* d, mzComStringC* source) => Module1.CopySlot(d, source);

  internal static unsafe void ReleaseString(mzComStringC* d) => Module1.FreeSlot(d);

  internal static unsafe void CopyVariant(mzComVariantC* d, mzComVariantC* source) => Module1.CopySlot(d, source);

  internal static unsafe void ReleaseVariant(mzComVariantC* d) => Module1.FreeSlot(d);

  internal static unsafe void CopyVariantArray(mzComVariantArrayC* d, mzComVariantArrayC* source) => Module1.CopySlot(d, source);

  internal static unsafe void ReleaseVariantArray(mzComVariantArrayC* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseComPointer(mzComPtrC* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseMetaObject(metaObjectC* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseListContainer(metaObjListContainerC* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseKeyContainer(metaObjKeyContainerC* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleasePageGroupRecord(NativePageGroupRecord* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseMapRecord(NativeMapRecord* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseBlockRecord(NativeBlockRecord* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseCursorRecord(NativeCursorRecord* d) => Module1.FreeSlot(d);

  internal static unsafe void ReleaseWindowRecord(NativeWindowRecord* d) => Module1.FreeSlot(d);

  internal static unsafe void TidyBuffer(OpaqueBuffer* d, bool built, ulong newSize) => Module1.FreeSlot(d);

  internal static unsafe void _atexit_m(delegate*<void> function)
  {
    AppDomain.CurrentDomain.ProcessExit += (sender, e) => function();
  }

  internal static unsafe proxyMemberDescListS* GetProxyMemberDescriptions()
  {
    if (s_proxyMemberDescList == null)
    {
      s_proxyMemberDescList = (proxyMemberDescListS*) Module1.AllocateMemory((ulong) sizeof(proxyMemberDescListS));
      *(long*) s_proxyMemberDescList = 0L;
    }
    return s_proxyMemberDescList;
  }

  internal static unsafe void OnModuleExit()
  {
    if (s_proxyMemberDescList != null)
    {
      Module1.FreeMemory(s_proxyMemberDescList);
      // Nulling lets a later GetProxyMemberDescriptions allocate anew and makes repeated exit
      // calls harmless.
      s_proxyMemberDescList = null;
    }
  }
}
