/*
 * Connects native structures to managed objects through two kinds of static helpers. The first
 * kind covers memory and release: native blocks are allocated and freed, and each typed native
 * object pointer is cast to a shared base type (meta object, list container, key container,
 * dispatch or others) and passed to that base type's release routine. The second kind stores a
 * GCHandle value in the first 8 bytes of a native handle struct, so that native code can hold a
 * reference to a managed object. The helpers for each such struct create a handle in the slot,
 * copy it, retarget it, read it back and free it. A slot must hold a live handle before it is
 * retargeted, read or freed. Freeing writes zero back into the slot.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Rentadex.BelriTia.Revit;

internal partial class Module1
{
  /// <summary>
  /// Allocates a native block through PSolMemAlloc. The result should be released with FreeMemory
  /// or FreeMemoryBlock, which both pass the pointer to PSolMemFree.
  /// </summary>
  internal static unsafe void* AllocateMemory(ulong size)
  {
    // The unchecked cast keeps only the low 32 bits of size. For example, 4,294,967,312 (2^32 +
    // 16) reaches PSolMemAlloc as 16.
    return Module1.PSolMemAlloc(unchecked ((uint) size));
  }

  internal static unsafe void FreeMemory(void* p) => Module1.PSolMemFree(p);

  /// <summary>
  /// Reinterprets the record pointer as mzComPtrC* and calls the ReleaseComPointer overload for
  /// that type. The record must begin with the layout that overload expects.
  /// </summary>
  internal static unsafe void ReleaseComPointer(NativeRefRecord* d) => Module1.ReleaseComPointer((mzComPtrC*) d);

  [SpecialName]
  internal static unsafe VeldaLor.DictionaryObj* AssignDictionaryObj(VeldaLor.DictionaryObj* d, VeldaLor.DictionaryObj* source)
  {
    Module1.AssignDispatch((mzIDispatchC*) d, (mzIDispatchC*) source);
    return d;
  }

  /// <summary>
  /// Clears the first 8 bytes of the tree pointer, which leaves it null, and returns the same
  /// pointer so the call can be chained.
  /// </summary>
  internal static unsafe metaTreePtrT* ResetTreePointer(metaTreePtrT* d)
  {
    *(long*) d = 0L;
    return d;
  }

  /// <summary>
  /// Has an empty body, so disposing a tree pointer neither releases nor clears anything.
  /// </summary>
  internal static unsafe void DisposeTreePointer(metaTreePtrT* d)
  {
  }

  /// <summary>
  /// Releases through the common meta object routine. This relies on metaObjStrC starting with the
  /// metaObjectC layout, because the cast does not convert the pointer, it only reinterprets it.
  /// </summary>
  internal static unsafe void ReleaseStringObject(metaObjStrC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseBinaryDataObject(metaObjBinDataC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  /// <summary>
  /// String and object list containers share the list container release routine.
  /// </summary>
  internal static unsafe void ReleaseStringListContainer(metaObjListStrContainerC* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseObjectListContainer(metaObjListObjectContainerC* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseListContainerHandle(NativePoolRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  /// <summary>
  /// Point objects and matrices (see ReleasePoint2dObject and ReleaseMatrix4x4Object) go through
  /// the list container routine, not ReleaseMetaObject.
  /// </summary>
  internal static unsafe void ReleasePoint3dObject(metaObjPoint3dC* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleasePoint2dObject(metaObjPoint2dC* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseKeyContainerHandle(NativeHandleRecord* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  /// <summary>
  /// Point list containers go through the key container routine, not the list container routine.
  /// The choice of routine follows each type's base layout, not its name.
  /// </summary>
  internal static unsafe void ReleasePoint2dListContainer(metaObjListPoint2dContainerC* d)
  {
    Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);
  }

  internal static unsafe void ReleaseKeyContainerPointHandle(NativeCacheRecord* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleasePoint3dListContainer(metaObjListPoint3dContainerC* d)
  {
    Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);
  }

  internal static unsafe void ReleaseMatrix4x4Object(metaObjMatrix4x4C* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  /// <summary>
  /// Two-dimensional shapes release as meta objects, while the shape list handle and the shape
  /// collection below release as list containers.
  /// </summary>
  internal static unsafe void ReleaseBaseShape2d(mBaseShape2dC* d) => Module1.ReleaseMetaObject((metaObjectC*) d);

  internal static unsafe void ReleaseShapeListHandle(NativeRegistryRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseBaseShapes2d(mBaseShapes2dC* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseExtAttributeBase(mExtAttrBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseObjectListHandle(NativeTableRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  /// <summary>
  /// Each KeyContainer*Handle wrapper in this class reinterprets its handle as
  /// metaObjKeyContainerC* and releases it through the same routine.
  /// </summary>
  internal static unsafe void ReleaseKeyContainerSHandle(KeyContainerSHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseKeyContainerTHandle(KeyContainerTHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseDocumentPrefs(mDocumentPrefsC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseChannelRecord(NativeChannelRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseM3dBaseObject(m3dBaseObjC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseGeomOpBase(m3dGeomOpBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseBufferRecord(NativeBufferRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseKeyContainerBHandle(KeyContainerBHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseKeyContainerCHandle(KeyContainerCHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseFeatureGen(m3dFeatGenC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseContextRecord(NativeContextRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseShapeBase(m3dShapeBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseSketchBase(m3dSketchBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseKeyContainerEHandle(KeyContainerEHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseFeaturePatternSketch(m3dFeatPatternSketchC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseSlotRecord(NativeSlotRecord* d) => Module1.ReleaseListContainer((metaObjListContainerC*) d);

  internal static unsafe void ReleaseDocPrefs(m3dDocPrefsC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseKeyContainerGHandle(KeyContainerGHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseKeyContainerIHandle(KeyContainerIHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseKeyContainerKHandle(KeyContainerKHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseQueueRecord(NativeQueueRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseRcBase(mRCBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseRcClassPropertyBase(mRCClassPropertyBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseRcInstanceProperty(mRCClassInstancePropertyC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseMarshalRecord(NativeMarshalRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  /// <summary>
  /// Creates a normal GCHandle with no target and stores its pointer value in the slot.
  /// SetGcHandleTarget fills in the object later, so GetRevitPlugin returns null until that
  /// happens. A normal handle keeps its target reachable until FreeGcHandle is called.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe DatabaseHandle* AllocateGcHandle(DatabaseHandle* d)
  {
    IntPtr handle = (IntPtr) GCHandle.Alloc(null);
    *(long*) d = (long) handle.ToPointer();
    return d;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(DatabaseHandle* d)
  {
    // Rebuilds the GCHandle from the 64-bit value stored in the slot. The slot must hold a value
    // written by one of the allocating helpers.
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    // Frees the handle, after which the target is no longer kept alive by it. The slot is then
    // zeroed so that it no longer refers to the freed handle.
    handle.Free();
    *(long*) d = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe DatabaseHandle* SetGcHandleTarget(DatabaseHandle* d, RevitPluginNet target)
  {
    // Changes the target of the existing handle in place, so no new handle is allocated. Handles
    // made from this slot by CopyGcHandle are separate handles and keep their old target.
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitPluginNet GetRevitPlugin(DatabaseHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitPluginNet) handle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitPluginNet GetRevitPluginHandle(DatabaseHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitPluginNet) handle.Target;
  }

  /// <summary>
  /// Registers OnModuleExit with _atexit_m by passing an unmanaged function pointer to the static
  /// method.
  /// </summary>
  internal static unsafe void RegisterExitHandler() => Module1._atexit_m((delegate*<void>) &Module1.OnModuleExit);

  internal static unsafe void ReleaseAnnotation(m3dAnnotationC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseSessionRecord(NativeSessionRecord* d)
  {
    Module1.ReleaseListContainer((metaObjListContainerC*) d);
  }

  internal static unsafe void ReleaseAnnotationPoint(m3dAnnotationPointC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseDocumentContainer(m3dDocumentContainerC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseMember(m3dMemberC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseRcStringProperty(mRCClassInstanceStringPropertyC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseMesh3dBase(mMesh3dBaseC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  /// <summary>
  /// These single-line wrappers route each record type to the release routine of the record layout
  /// it is cast to, such as key container, page group, map, block or cursor.
  /// </summary>
  internal static unsafe void ReleaseStateRecord(NativeStateRecord* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseEntryRecord(NativeEntryRecord* d) => Module1.ReleasePageGroupRecord((NativePageGroupRecord*) d);

  internal static unsafe void ReleaseSegmentRecord(NativeSegmentRecord* d) => Module1.ReleaseMapRecord((NativeMapRecord*) d);

  internal static unsafe void ReleaseNodeRecord(NativeNodeRecord* d) => Module1.ReleaseBlockRecord((NativeBlockRecord*) d);

  internal static unsafe void ReleaseLinkRecord(NativeLinkRecord* d) => Module1.ReleaseCursorRecord((NativeCursorRecord*) d);

  /// <summary>
  /// Calls TidyBuffer with true and 0 as its fixed arguments; the meaning of those arguments
  /// depends on TidyBuffer.
  /// </summary>
  internal static unsafe void ReleaseStdObject(OpaqueBuffer* d) => Module1.TidyBuffer(d, true, 0UL);

  [SpecialName]
  internal static unsafe DatabaseHandle* CopyGcHandle(DatabaseHandle* d, DatabaseHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeStaticBuilderHandle(StaticBuilderHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe StaticBuilderHandle* SetStaticBuilderTarget(StaticBuilderHandle* d, StaticBuilderData target)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeRevitMetaComHandle(RevitMetaComHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe RevitMetaComHandle* SetRevitMetaComTarget(RevitMetaComHandle* d, RevitMetaComNet target)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitMetaComNet GetRevitMetaCom(RevitMetaComHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitMetaComNet) handle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitMetaComNet GetRevitMetaComHandle(RevitMetaComHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitMetaComNet) handle.Target;
  }

  internal static unsafe void ReleaseKeyContainerUHandle(KeyContainerUHandle* d) => Module1.ReleaseKeyContainer((metaObjKeyContainerC*) d);

  internal static unsafe void ReleaseGeomRepresentation(mGeomRepresentationC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseAnnotationFace(m3dAnnotationFaceC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseRcDoubleProperty(mRCClassInstanceDoublePropertyC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  /// <summary>
  /// The document, like most m-prefixed and m3d-prefixed types here, releases through
  /// ReleaseMetaObject.
  /// </summary>
  internal static unsafe void ReleaseDocument(mDocumentC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  [SecuritySafeCritical]
  internal static unsafe StaticBuilderData GetStaticBuilderData(StaticBuilderHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (StaticBuilderData) handle.Target;
  }

  internal static unsafe void ReleaseBaseCircle2d(mBaseCircle2dC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseFeatureBody(m3dFeatBodyC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  /// <summary>
  /// The base, rotate, extrude and cut features all forward to ReleaseFeatureBody, which in turn
  /// calls ReleaseMetaObject. The sweep and foreign features call ReleaseMetaObject directly.
  /// </summary>
  internal static unsafe void ReleaseFeatureBase(m3dFeatBaseC* d) => Module1.ReleaseFeatureBody((m3dFeatBodyC*) d);

  internal static unsafe void ReleaseFeatureRotate(m3dFeatRotateC* d) => Module1.ReleaseFeatureBody((m3dFeatBodyC*) d);

  internal static unsafe void ReleaseFeatureExtrude(m3dFeatExtrudeC* d) => Module1.ReleaseFeatureBody((m3dFeatBodyC*) d);

  internal static unsafe void ReleaseFeatureCut(m3dFeatCutC* d) => Module1.ReleaseFeatureBody((m3dFeatBodyC*) d);

  internal static unsafe void ReleaseFeatureSweep(m3dFeatSweepC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseFeatureForeign(m3dFeatForeignC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseParamEntity(m3dParamEntityC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseParamModel(m3dParamModelC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeParametricContextHandle(ParametricContextHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe ParametricContextHandle* SetParametricContextTarget(ParametricContextHandle* d, ParametricContext target)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  internal static unsafe void ReleaseParamModelInstance(m3dParamModelInstanceC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseParamFeature(m3dParamFeatureC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  [SecuritySafeCritical]
  internal static unsafe ParametricContext GetParametricContext(ParametricContextHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (ParametricContext) handle.Target;
  }

  internal static unsafe void ReleaseParamFeatureInstance(m3dParamFeatureInstanceC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseParamLocation(m3dParamLocationC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  internal static unsafe void ReleaseParamFeatureVector(m3dParamFeatureVectorC* d)
  {
    Module1.ReleaseMetaObject((metaObjectC*) d);
  }

  /// <summary>
  /// Containers and dictionary objects are dispatch objects, so they are released through
  /// ReleaseDispatch, not the meta object routines.
  /// </summary>
  internal static unsafe void ReleaseContainer(VeldaLor.Container* d)
  {
    Module1.ReleaseDispatch((mzIDispatchC*) d);
  }

  internal static unsafe void ReleaseDictionaryObj(VeldaLor.DictionaryObj* d)
  {
    Module1.ReleaseDispatch((mzIDispatchC*) d);
  }

  internal static unsafe void FreeMemoryBlock(void* p) => Module1.PSolMemFree(p);

  /// <summary>
  /// Returns the constant 2 without reading d.
  /// </summary>
  internal static unsafe int GetScriptingVersion(RevitScriptingRoot* d) => 2;

  /// <summary>
  /// Releases the dispatch that was passed in and returns 1. The properties are not stored, so the
  /// caller must not use pEnhProperties after this call.
  /// </summary>
  internal static unsafe int ApplyEnhancedProperties(RevitScriptingRoot* d, mzIDispatchC* pEnhProperties)
  {
    Module1.ReleaseDispatch(pEnhProperties);
    return 1;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsModelType(RevitScriptingRoot* d, int modelType) => modelType == 1;

  internal static unsafe void ReleaseHeaderRecord(NativeHeaderRecord* d) => Module1.ReleaseWindowRecord((NativeWindowRecord*) d);

  /// <summary>
  /// Only reinterprets the proxy pointer; the address stays the same.
  /// </summary>
  internal static unsafe void* ToVoidPointer(proxyObjectC* obj)
  {
    return (void*) obj;
  }

  internal static unsafe proxyMemberDescListS* GetProxyMemberDescList(RevitScriptingRoot* d)
  {
    // Ignores d and returns the member description list from GetProxyMemberDescriptions.
    return Module1.GetProxyMemberDescriptions();
  }

  [SpecialName]
  internal static unsafe NativeCursorHandle* CopyScriptingRootHandle(NativeCursorHandle* d, NativeCursorHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeScriptingRootHandle(NativeCursorHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe NativeCursorHandle* SetScriptingRootTarget(NativeCursorHandle* d, RevitScriptingRootNet target)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitScriptingRootNet GetScriptingRootNet(NativeCursorHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitScriptingRootNet) handle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitScriptingRootNet GetScriptingRootNetHandle(NativeCursorHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitScriptingRootNet) handle.Target;
  }

  [SpecialName]
  internal static unsafe NativeNodeHandle* CopyApplicationWindowHandle(NativeNodeHandle* d, NativeNodeHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeApplicationWindowHandle(NativeNodeHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [SpecialName]
  internal static unsafe NativeObjectHandle* CopyDocumentWindowHandle(NativeObjectHandle* d, NativeObjectHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeDocumentWindowHandle(NativeObjectHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  /// <summary>
  /// Allocates a new handle for target and writes it into d without reading d first, so d's
  /// previous contents are overwritten. This is how a document slot is first filled.
  /// SetDocumentTargetHandle, in contrast, reuses the handle already in the slot.
  /// </summary>
  internal static unsafe NativeLayerHandle* SetDocumentTarget(NativeLayerHandle* d, RevitDocumentNet target)
  {
    IntPtr handle = (IntPtr) GCHandle.Alloc(target);
    *(long*) d = (long) handle.ToPointer();
    return d;
  }

  [SpecialName]
  internal static unsafe NativeLayerHandle* CopyDocumentHandle(NativeLayerHandle* d, NativeLayerHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeDocumentHandle(NativeLayerHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  /// <summary>
  /// Returns true without reading d.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsApplicationWindowValid(RevitApplicationWindow* d) => true;

  [SecuritySafeCritical]
  internal static unsafe RevitApplicationWindowNet GetApplicationWindowNet(NativeNodeHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitApplicationWindowNet) handle.Target;
  }

  /// <summary>
  /// Returns true without reading d.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDocumentWindowValid(RevitDocumentWindow* d) => true;

  [SecuritySafeCritical]
  internal static unsafe RevitDocumentWindowNet GetDocumentWindowNet(NativeObjectHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitDocumentWindowNet) handle.Target;
  }

  /// <summary>
  /// Fills a fresh model representation slot with a new handle and overwrites any earlier value, in
  /// the same way as SetDocumentTarget.
  /// </summary>
  internal static unsafe NativeSurfaceHandle* SetModelRepresentationTarget(NativeSurfaceHandle* d, RevitModelRepresentationNet target)
  {
    IntPtr handle = (IntPtr) GCHandle.Alloc(target);
    *(long*) d = (long) handle.ToPointer();
    return d;
  }

  [SpecialName]
  internal static unsafe NativeSurfaceHandle* CopyModelRepresentationHandle(NativeSurfaceHandle* d, NativeSurfaceHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeModelRepresentationHandle(NativeSurfaceHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe NativeLayerHandle* SetDocumentTargetHandle(NativeLayerHandle* d, RevitDocumentNet target)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Target = target;
    return d;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitDocumentNet GetRevitDocumentNet(NativeLayerHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitDocumentNet) handle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe RevitDocumentNet GetRevitDocumentNetHandle(NativeLayerHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    return (RevitDocumentNet) handle.Target;
  }

  /// <summary>
  /// Fills a new model definition slot with a fresh handle to target and overwrites d without
  /// reading it.
  /// </summary>
  internal static unsafe NativeSharedHandle* SetModelDefinitionTarget(NativeSharedHandle* d, RevitModelDefinitionNet target)
  {
    IntPtr handle = (IntPtr) GCHandle.Alloc(target);
    *(long*) d = (long) handle.ToPointer();
    return d;
  }

  [SpecialName]
  internal static unsafe NativeSharedHandle* CopyModelDefinitionHandle(NativeSharedHandle* d, NativeSharedHandle* r)
  {
    GCHandle source = (GCHandle) new IntPtr(*(long*) r);
    IntPtr copy = (IntPtr) GCHandle.Alloc(source.Target);
    *(long*) d = (long) copy.ToPointer();
    return d;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeModelDefinitionHandle(NativeSharedHandle* d)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) d);
    handle.Free();
    *(long*) d = 0L;
  }
}
