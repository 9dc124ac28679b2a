/*
 * Declares opaque handle types, each a sequential struct pinned to eight bytes around one private
 * long. Module1 handles such structs through pointers and reaches the value by casting the pointer
 * to long*. It stores a GCHandle pointer or zero there and later frees it. The types share one
 * layout but stay distinct, so a pointer to one kind of slot cannot be passed as another without
 * an explicit cast.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Size = 8 matches the single long field, so a long* cast over a pointer to the struct covers
/// exactly the whole struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IPSolPlugin
{
	/// <summary>
	/// No member of the struct sets this field; its value comes only from writes through a pointer
	/// to the struct.
	/// </summary>
	private long handle;
}

/// <summary>
/// The KeyContainer handle types differ only by name, and keeping them separate stops a pointer to
/// one standing in for another unless it is cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerBHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerCHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerEHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerGHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerIHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerKHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerSHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerTHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct KeyContainerUHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBufferRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeCacheRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeChannelRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeContextRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeCursorHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeEntryRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeHandleRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeHeaderRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayerHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLinkRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeMarshalRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeNodeHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeNodeRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeObjectHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativePoolRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeQueueRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeRefRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeRegistryRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeSegmentRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeSessionRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeSharedHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeSlotRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeStateRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeSurfaceHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeTableRecord
{
	private long handle;
}

/// <summary>
/// TidyBuffer frees the handle stored here and zeros it, whatever its built and newSize arguments
/// are.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct OpaqueBuffer
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ParametricContextHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitApplicationWindow
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitCallback
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitDocumentWindow
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitMetaComHandle
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitScriptingRoot
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StaticBuilderHandle
{
	private long handle;
}

/// <summary>
/// The m3d types share this eight-byte layout, so an explicit pointer cast between them reads the
/// same eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dAnnotationC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dAnnotationFaceC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dAnnotationPointC
{
	private long handle;
}

/// <summary>
/// Public, like m3dConnectionsC, m3dDocumentC, mDocClassifyIdInfoC, mDocClassifyListC and
/// mExtAttrBaseC, so it can appear in public signatures. Its field stays private, so outside code
/// still sees only an opaque value.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct m3dAnnotationSetC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dBaseObjC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct m3dConnectionsC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dDocPrefsC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct m3dDocumentC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dDocumentContainerC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatBodyC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatCutC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatExtrudeC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatForeignC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatGenC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatPatternSketchC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatRotateC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dFeatSweepC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dGeomOpBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dMemberC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamEntityC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamFeatureC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamFeatureInstanceC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamFeatureVectorC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamLocationC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamModelC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dParamModelInstanceC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dShapeBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct m3dSketchBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mBaseCircle2dC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mBaseShape2dC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mBaseShapes2dC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct mDocClassifyIdInfoC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct mDocClassifyListC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mDocumentC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mDocumentPrefsC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct mExtAttrBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mGeomRepresentationC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mMesh3dBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mRCBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mRCClassInstanceDoublePropertyC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mRCClassInstancePropertyC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mRCClassInstanceStringPropertyC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mRCClassPropertyBaseC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjBinDataC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjListObjectContainerC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjListPoint2dContainerC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjListPoint3dContainerC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjListStrContainerC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjMatrix4x4C
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjPoint2dC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjPoint3dC
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjStrC
{
	private long handle;
}

/// <summary>
/// Module1 keeps one instance of this on the unmanaged heap. It is allocated and zeroed on first
/// request and freed at module exit.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct proxyMemberDescListS
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct proxyObjectC
{
	private long handle;
}

/// <summary>
/// ReleaseMetaObject frees the GCHandle whose pointer sits in this slot and then writes zero back.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjectC
{
	private long handle;
}

/// <summary>
/// ReleaseListContainer treats a zero value as an empty slot and leaves it alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjListContainerC
{
	private long handle;
}

/// <summary>
/// ReleaseKeyContainer clears it the same way; a second release of the same slot does nothing
/// because the first one wrote zero.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct metaObjKeyContainerC
{
	private long handle;
}

/// <summary>
/// Module1 offers a release for this slot but no copy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mzComPtrC
{
	private long handle;
}

/// <summary>
/// This record and the four after it are each released by a matching Module1 method that frees the
/// stored handle and zeros the slot.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativePageGroupRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeMapRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlockRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeCursorRecord
{
	private long handle;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeWindowRecord
{
	private long handle;
}

namespace VeldaLor
{
	/// <summary>
	/// Same eight-byte layout, but inside the VeldaLor namespace, so code elsewhere must qualify or
	/// import that namespace to name it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct Container
	{
		private long handle;
	}
}
