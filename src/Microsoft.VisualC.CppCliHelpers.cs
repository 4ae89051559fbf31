/*
 * Declares native entry points for the openjp2, charls and three ijg libraries, plus C and C++
 * runtime and kernel helpers, and wraps them in thin managed methods. The OpenJPEG wrappers keep a
 * small zeroed handle that records whether it compresses or decompresses, its format, and its
 * codec in j2k_handle or jp2_handle. The create, setup, encode and destroy calls all choose the
 * codec from that format, so a handle must only be passed to calls that match how it was created.
 * A second group mirrors standard-library string, allocator and iterator helpers over raw
 * pointers, including a 32-byte aligned path for blocks of 4096 bytes or more. The last group
 * manages module load and unload: domains are counted, exit callbacks run on unload, and function
 * pointers are added to encoded exit lists under a lock on a shared globals object.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// Only ResetVtablesProgress writes this field here. FixedAddressValueType keeps each of these
	/// statics at one address for the life of the domain, so that address can be held as a native
	/// pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress vtablesProgress;

	/// <summary>
	/// DomainUnload sets this to 1 with Interlocked.Exchange, so exit callbacks run at most once
	/// even if unload is raised twice. ResetUninitializedFlag puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitializedFlag;

	/// <summary>
	/// Returned to NotStarted by ResetNativeProgress; no other write appears here.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress nativeProgress;

	/// <summary>
	/// While this is 0, DomainUnload does nothing at all. ResetInitializedFlag clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int initializedFlag;

	/// <summary>
	/// Returned to NotStarted by ResetPerProcessProgress.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress perProcessProgress;

	/// <summary>
	/// Cleared by ResetDefaultDomainFlag.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	/// <summary>
	/// Returned to NotStarted by ResetPerAppDomainProgress.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress perAppDomainProgress;

	/// <summary>
	/// The exit lists keep their function pointers as void*, since Mono cannot compile a pointer to
	/// a function pointer type.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the shared globals object, or null when there is none.
	/// GetGlobalsHandle turns it back into a handle, and SetGlobals clears it before a new handle
	/// is allocated.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* globalsHandle;

	/// <summary>
	/// Number of AcquireGlobals calls not yet matched by ReleaseGlobals. It is set to 0 when a new
	/// globals object is created, and the handle is freed when it drops back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int globalsRefCount;

	/// <summary>
	/// Capacity is counted in pointer-sized entries, not bytes.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list, stored only in EncodePointer form. It must go through
	/// DecodePointer before use, and it equals __onexitend_app_domain while the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_app_domain;

	/// <summary>
	/// Reverses EncodePointer. The exit-list fields go through this pair, so the stored values are
	/// never plain addresses.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, EntryPoint = "DecodePointer", ExactSpelling = false, PreserveSig = true, SetLastError = false)]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, EntryPoint = "EncodePointer", ExactSpelling = false, PreserveSig = true, SetLastError = false)]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "_invalid_parameter_noinfo_noreturn", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void opj_set_default_decoder_parameters(opj_dparameters* p0);

	/// <summary>
	/// Returns an opaque codec pointer that the create-decompress wrapper stores in j2k_handle or
	/// jp2_handle according to the format.
	/// </summary>
	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** opj_create_decompress(CODEC_FORMAT p0);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe int opj_end_compress(void** p0, void** p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe long opj_stream_tell(opj_stream_private* p0);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void opj_free(void* p0);

	[DllImport("VCRUNTIME140.dll", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void opj_stream_destroy(void** p0);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe opj_image* opj_image_create(uint p0, opj_image_comptparm* p1, COLOR_SPACE p2);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int opj_setup_encoder(void** p0, opj_cparameters* p1, opj_image* p2);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int opj_decode(void** p0, void** p1, opj_image* p2);

	/// <summary>
	/// Creates an opaque stream; the wrappers pass it as cio and close it through
	/// opj_stream_destroy.
	/// </summary>
	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void** opj_stream_create(uint p0, int p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int opj_setup_decoder(void** p0, opj_dparameters* p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int opj_encode(void** p0, void** p1);

	[DllImport("MSVCP140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __ExceptionPtrDestroy(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void delete(void* p0, uint p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void opj_image_destroy(opj_image* p0);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe int opj_read_header(void** p0, void** p1, opj_image** p2);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void opj_stream_set_user_data_length(void** p0, ulong p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int opj_end_decompress(void** p0, void** p1);

	[DllImport("MSVCP140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void tg(sbyte* p0);

	[DllImport("MSVCP140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	/// <summary>
	/// Native operator new. AllocateRaw, AllocateChars, AllocateBytes and AllocateAligned all get
	/// their memory from it.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* @new(uint p0);

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _iobuf* __acrt_iob_func(uint p0);

	/// <summary>
	/// Used to allocate the compress and decompress handles, so every handle field starts out zero
	/// and unused codec slots are null.
	/// </summary>
	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* opj_calloc(uint p0, uint p1);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void opj_destroy_codec(void** p0);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int opj_start_compress(void** p0, opj_image* p1, void** p2);

	/// <summary>
	/// MoveChars relies on memmove, so overlapping source and destination ranges are copied
	/// correctly.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	[DllImport("openjp2.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** opj_create_compress(CODEC_FORMAT p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void* opj_malloc(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeBlock(void* p0, uint p1);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// JpegLSDecode wraps this and passes its arguments through unchanged, apart from the length
	/// cast.
	/// </summary>
	[DllImport("charls.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe charls.ApiResult JpegLsDecode(void* p0, uint p1, void* p2, uint p3, JlsParameters* p4, sbyte* p5);

	[DllImport("charls.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe charls.ApiResult JpegLsEncode(void* p0, uint p1, nuint* p2, void* p3, uint p4, JlsParameters* p5, sbyte* p6);

	/// <summary>
	/// The ijg12, ijg16 and ijg8 blocks declare the same set of calls. The scanline calls differ
	/// only in row type: short** here, ushort** for ijg16 and byte** for ijg8.
	/// </summary>
	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int jpeg12_resync_to_restart(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe jpeg_error_mgr* jpeg12_std_error(jpeg_error_mgr* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int jpeg12_read_header(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_simple_lossless(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_set_defaults(jpeg_compress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_start_compress(jpeg_compress_struct* p0, int p1);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg12_CreateDecompress(jpeg_decompress_struct* p0, int p1, uint p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg12_destroy_compress(jpeg_compress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int jpeg12_start_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg12_finish_compress(jpeg_compress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_set_quality(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_CreateCompress(jpeg_compress_struct* p0, int p1, uint p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_calc_output_dimensions(jpeg_decompress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg12_set_colorspace(jpeg_compress_struct* p0, J_COLOR_SPACE p1);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg12_simple_progression(jpeg_compress_struct* p0);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint jpeg12_read_scanlines(jpeg_decompress_struct* p0, short** p1, uint p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe uint jpeg12_write_scanlines(jpeg_compress_struct* p0, short** p1, uint p2);

	[DllImport("ijg12.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg12_destroy_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_calc_output_dimensions(jpeg_decompress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int jpeg16_start_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_simple_progression(jpeg_compress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint jpeg16_write_scanlines(jpeg_compress_struct* p0, ushort** p1, uint p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void jpeg16_set_defaults(jpeg_compress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_destroy_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint jpeg16_read_scanlines(jpeg_decompress_struct* p0, ushort** p1, uint p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_start_compress(jpeg_compress_struct* p0, int p1);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_finish_compress(jpeg_compress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_set_quality(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_set_colorspace(jpeg_compress_struct* p0, J_COLOR_SPACE p1);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg16_destroy_compress(jpeg_compress_struct* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe jpeg_error_mgr* jpeg16_std_error(jpeg_error_mgr* p0);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg16_CreateDecompress(jpeg_decompress_struct* p0, int p1, uint p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int jpeg16_read_header(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg16_simple_lossless(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void jpeg16_CreateCompress(jpeg_compress_struct* p0, int p1, uint p2);

	[DllImport("ijg16.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int jpeg16_resync_to_restart(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe jpeg_error_mgr* jpeg8_std_error(jpeg_error_mgr* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg8_CreateDecompress(jpeg_decompress_struct* p0, int p1, uint p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_calc_output_dimensions(jpeg_decompress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_destroy_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int jpeg8_read_header(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int jpeg8_start_decompress(jpeg_decompress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_set_defaults(jpeg_compress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_set_quality(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe uint jpeg8_write_scanlines(jpeg_compress_struct* p0, byte** p1, uint p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_start_compress(jpeg_compress_struct* p0, int p1);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_finish_compress(jpeg_compress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg8_CreateCompress(jpeg_compress_struct* p0, int p1, uint p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg8_destroy_compress(jpeg_compress_struct* p0);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe uint jpeg8_read_scanlines(jpeg_decompress_struct* p0, byte** p1, uint p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg8_set_colorspace(jpeg_compress_struct* p0, J_COLOR_SPACE p1);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void jpeg8_simple_lossless(jpeg_compress_struct* p0, int p1, int p2);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe int jpeg8_resync_to_restart(jpeg_decompress_struct* p0, int p1);

	[DllImport("ijg8.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void jpeg8_simple_progression(jpeg_compress_struct* p0);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// TerminateFilter writes the exception's context pointer into the slot this returns.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** __current_exception_context();

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// TerminateFilter writes the exception record pointer into the slot this returns, before it
	/// calls terminate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	internal static extern unsafe void** __current_exception();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __security_init_cookie();

	/// <summary>
	/// Placement form: returns _Where unchanged and allocates nothing. The size and the tag
	/// argument are ignored, and the tag type only selects this overload.
	/// </summary>
	internal static unsafe void* @new(uint __unnamed000, void* _Where, OpenJpeg.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Also returns _Where without allocating; the size is not read.
	/// </summary>
	internal static unsafe void* @new(uint _Size, void* _Where)
	{
		return _Where;
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* b)
	{
		__ExceptionPtrDestroy(b);
	}

	/// <summary>
	/// Copies _Rhs into b through the runtime helper and returns b, so assignments can be chained.
	/// </summary>
	[SpecialName]
	internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* b, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(b, _Rhs);
		return b;
	}

	internal static int MaxIntValue()
	{
		return int.MaxValue;
	}

	internal static unsafe void* AllocateRaw(uint _Bytes)
	{
		return @new(_Bytes);
	}

	/// <summary>
	/// Empty, as are the copy and allocator-init helpers below: none of them touch any field of
	/// _Container_base0.
	/// </summary>
	internal static unsafe void ContainerBaseInit(std._Container_base0* b)
	{
	}

	internal static unsafe void ContainerBaseCopy(std._Container_base0* b, std._Container_base0* A_0)
	{
	}

	internal static unsafe void ContainerBaseAllocInit(std._Container_base0* b, std._Fake_allocator* A_0)
	{
	}

	/// <summary>
	/// Clears the 4-byte field at offset 4 before copying the proxy pointer. IteratorBaseCopy
	/// copies only the proxy and leaves that field as it was.
	/// </summary>
	[SpecialName]
	internal static unsafe std._Iterator_base12* IteratorBaseAssign(std._Iterator_base12* b, std._Iterator_base12* _Right)
	{
		*(int*)((byte*)b + 4) = 0;
		b->_Myproxy = _Right->_Myproxy;
		return b;
	}

	internal static unsafe std._Iterator_base12* IteratorBaseCopy(std._Iterator_base12* b, std._Iterator_base12* _Right)
	{
		b->_Myproxy = _Right->_Myproxy;
		return b;
	}

	/// <summary>
	/// Returns b unchanged; neither the allocator nor the container is read.
	/// </summary>
	internal static unsafe std._Fake_proxy_ptr_impl* FakeProxyInit(std._Fake_proxy_ptr_impl* b, std._Fake_allocator* A_0, std._Container_base0* A_1)
	{
		return b;
	}

	internal static unsafe void FakeProxyRelease(std._Fake_proxy_ptr_impl* b)
	{
	}

	/// <summary>
	/// Installs the event manager at offset 0 and its context in client_data, then returns the
	/// previous manager. A null cinfo changes nothing and returns null.
	/// </summary>
	internal static unsafe opj_event_mgr* opj_set_event_mgr(opj_common_struct* cinfo, opj_event_mgr* event_mgr, void* context)
	{
		if (cinfo != null)
		{
			// The manager pointer is read and replaced through a cast of cinfo itself, and
			// client_data is then set so that callbacks receive context.
			opj_event_mgr* result = *(opj_event_mgr**)cinfo;
			*(opj_event_mgr**)cinfo = event_mgr;
			cinfo->client_data = context;
			return result;
		}
		return null;
	}

	/// <summary>
	/// Stores the absolute target position as a 32-bit int at offset 4 of the user data and always
	/// reports success by returning 1.
	/// </summary>
	internal static unsafe int StreamSeek(long nBytes, void* pUserData)
	{
		*(int*)((byte*)pUserData + 4) = (int)nBytes;
		return 1;
	}

	/// <summary>
	/// Adds nBytes to the position at offset 4 and returns nBytes as the number skipped. For
	/// example, position 100 and a skip of 20 leave 120 and return 20.
	/// </summary>
	internal static unsafe long StreamSkip(long nBytes, void* pUserData)
	{
		*(int*)((byte*)pUserData + 4) = (int)((ulong)(*(int*)((byte*)pUserData + 4)) + (ulong)nBytes);
		return nBytes;
	}

	/// <summary>
	/// Gives the user-data block back through opj_free, so it must have come from OpenJPEG's own
	/// allocator.
	/// </summary>
	internal static unsafe void StreamFree(void* pUserData)
	{
		opj_free(pUserData);
	}

	/// <summary>
	/// Builds a handle whose is_decompressor marks compress (0) or decompress (1), whose
	/// codec_format holds the format, and whose codec sits in j2k_handle for format 0 or
	/// jp2_handle for format 2. Any other format yields null.
	/// </summary>
	internal static unsafe opj_cinfo* Opj_create_compress(CODEC_FORMAT format)
	{
		// The codec is created before the handle is allocated, and its format decides which handle
		// field receives it below.
		void** codec = opj_create_compress(format);
		opj_cinfo* ptr = (opj_cinfo*)opj_calloc(1u, (uint)sizeof(opj_cinfo));
		if (ptr == null)
		{
			return null;
		}
		ptr->common.is_decompressor = 0;
		// Switching on format + 1 moves every case up by one. Format 0 lands on case 1
		// (j2k_handle), format 2 on case 3 (jp2_handle), and format 1 lands on default, so
		// compress has no format 1 handle.
		switch ((int)(format + 1))
		{
			case 1:
				ptr->common.j2k_handle = codec;
				if (codec == null)
				{
					opj_free(ptr);
					return null;
				}
				break;
			case 3:
				ptr->common.jp2_handle = codec;
				if (codec == null)
				{
					opj_free(ptr);
					return null;
				}
				break;
			default:
				opj_free(ptr);
				return null;
		}
		// codec_format is set only once a non-null codec is stored, so a returned handle always
		// has a format that matches a filled codec field.
		ptr->common.codec_format = format;
		return ptr;
	}

	/// <summary>
	/// Works like opj_set_event_mgr. It swaps the manager at the start of cinfo, stores context in
	/// client_data, and returns the previous manager, or null when cinfo is null.
	/// </summary>
	internal static unsafe opj_event_mgr* Opj_set_event_mgr(opj_common_struct* cinfo, opj_event_mgr* e, void* context)
	{
		opj_event_mgr* result;
		if (cinfo != null)
		{
			result = *(opj_event_mgr**)cinfo;
			*(opj_event_mgr**)cinfo = e;
			cinfo->client_data = context;
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// numcmpts is cast to uint before the call, so a negative count reaches the library as a very
	/// large one. cmptparms is read by the library for that many components.
	/// </summary>
	internal static unsafe opj_image* Opj_image_create(int numcmpts, opj_image_comptparm* cmptparms, COLOR_SPACE clrspc)
	{
		return opj_image_create((uint)numcmpts, cmptparms, clrspc);
	}

	/// <summary>
	/// Does nothing when any argument is null or when codec_format is neither 0 nor 2. The native
	/// setup result is not passed back to the caller.
	/// </summary>
	internal static unsafe void Opj_setup_encoder(opj_cinfo* cinfo, opj_cparameters* parameters, opj_image* image)
	{
		if ((cinfo != null) && (parameters != null) && (image != null))
		{
			switch ((int)cinfo->common.codec_format)
			{
				case 0:
					opj_setup_encoder(cinfo->common.j2k_handle, parameters, image);
					break;
				case 2:
					opj_setup_encoder(cinfo->common.jp2_handle, parameters, image);
					break;
			}
		}
	}

	/// <summary>
	/// Runs start, encode and end compress in that order on the codec chosen by codec_format and
	/// returns the result of opj_end_compress. The value from opj_encode itself is not read. Null
	/// arguments or any other format return 0.
	/// </summary>
	internal static unsafe int Opj_encode(opj_cinfo* cinfo, void** cio, opj_image* image, sbyte* index)
	{
		if ((cinfo != null) && (cio != null) && (image != null))
		{
			switch ((int)cinfo->common.codec_format)
			{
				case 0:
					if (opj_start_compress(cinfo->common.j2k_handle, image, cio) != 0)
					{
						opj_encode(cinfo->common.j2k_handle, cio);
						return opj_end_compress(cinfo->common.j2k_handle, cio);
					}
					// When start fails, this wrapper destroys the stream, the codec and the image
					// itself, so the caller must not destroy them again. The handle is still
					// allocated and its codec field still holds the old pointer.
					opj_stream_destroy(cio);
					opj_destroy_codec(cinfo->common.j2k_handle);
					opj_image_destroy(image);
					return 0;
				case 2:
					if (opj_start_compress(cinfo->common.jp2_handle, image, cio) != 0)
					{
						opj_encode(cinfo->common.jp2_handle, cio);
						return opj_end_compress(cinfo->common.jp2_handle, cio);
					}
					opj_stream_destroy(cio);
					opj_destroy_codec(cinfo->common.jp2_handle);
					opj_image_destroy(image);
					return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Closes a stream passed to Opj_encode; after a failed start, Opj_encode has already destroyed
	/// it.
	/// </summary>
	internal static unsafe void Opj_cio_close(void** cio)
	{
		opj_stream_destroy(cio);
	}

	internal static unsafe void Opj_image_destroy(opj_image* image)
	{
		opj_image_destroy(image);
	}

	/// <summary>
	/// Destroys the codec chosen by codec_format and then frees the handle. For formats other than
	/// 0 and 2, only the handle is freed.
	/// </summary>
	internal static unsafe void Opj_destroy_compress(opj_cinfo* cinfo)
	{
		if (cinfo != null)
		{
			switch ((int)cinfo->common.codec_format)
			{
				case 0:
					opj_destroy_codec(cinfo->common.j2k_handle);
					break;
				case 2:
					opj_destroy_codec(cinfo->common.jp2_handle);
					break;
			}
			opj_free(cinfo);
		}
	}

	/// <summary>
	/// The opaque stream pointer is cast to the library's private stream type, so only streams from
	/// opj_stream_create may be passed here.
	/// </summary>
	internal static unsafe long Cio_tell(void** cio)
	{
		return opj_stream_tell((opj_stream_private*)cio);
	}

	/// <summary>
	/// Same layout as the compress handle, with is_decompressor set to 1. Formats 0 and 1 share
	/// j2k_handle, and format 2 uses jp2_handle.
	/// </summary>
	internal static unsafe opj_dinfo* Opj_create_decompress(CODEC_FORMAT format)
	{
		// Unlike the compress path, this allocates the handle first and creates the codec inside
		// each case, so an unsupported format never creates a codec.
		opj_dinfo* ptr = (opj_dinfo*)opj_calloc(1u, (uint)sizeof(opj_dinfo));
		if (ptr == null)
		{
			return null;
		}
		ptr->common.is_decompressor = 1;
		// With the +1 shift, format 0 hits case 1 and format 1 hits case 2, and both fill
		// j2k_handle. Format 2 hits case 3 and fills jp2_handle. Anything else frees the handle
		// and returns null.
		switch ((int)(format + 1))
		{
			case 1:
			case 2:
			{
				void** codec = opj_create_decompress(format);
				ptr->common.j2k_handle = codec;
				if (codec == null)
				{
					opj_free(ptr);
					return null;
				}
				break;
			}
			case 3:
			{
				void** codec = opj_create_decompress(format);
				ptr->common.jp2_handle = codec;
				if (codec == null)
				{
					opj_free(ptr);
					return null;
				}
				break;
			}
			default:
				opj_free(ptr);
				return null;
		}
		ptr->common.codec_format = format;
		return ptr;
	}

	/// <summary>
	/// No-op when either pointer is null or the format is not 0, 1 or 2. The native setup result is
	/// not passed back.
	/// </summary>
	internal static unsafe void Opj_setup_decoder(opj_dinfo* dinfo, opj_dparameters* parameters)
	{
		if ((dinfo != null) && (parameters != null))
		{
			switch ((int)dinfo->common.codec_format)
			{
				// Formats 0 and 1 share j2k_handle, as set up by Opj_create_decompress.
				case 0:
				case 1:
					opj_setup_decoder(dinfo->common.j2k_handle, parameters);
					break;
				case 2:
					opj_setup_decoder(dinfo->common.jp2_handle, parameters);
					break;
			}
		}
	}

	/// <summary>
	/// Picks the codec field with the same 0 or 1 versus 2 split as Opj_create_decompress, then
	/// frees the handle itself.
	/// </summary>
	internal static unsafe void Opj_destroy_decompress(opj_dinfo* dinfo)
	{
		if (dinfo != null)
		{
			switch ((int)dinfo->common.codec_format)
			{
				case 0:
				case 1:
					opj_destroy_codec(dinfo->common.j2k_handle);
					break;
				case 2:
					opj_destroy_codec(dinfo->common.jp2_handle);
					break;
			}
			opj_free(dinfo);
		}
	}

	internal static unsafe void Opj_set_default_decode_parameters(opj_dparameters* parameters)
	{
		opj_set_default_decoder_parameters(parameters);
	}

	internal static unsafe void DestroyStringPair(std._Compressed_pair* b)
	{
	}

	internal static unsafe void DestroyStringValue(std._String_val* b)
	{
	}

	/// <summary>
	/// The allocator has no storage of its own, so the string's own address stands for it. The
	/// const variant below does the same.
	/// </summary>
	internal static unsafe std.allocator* GetStringAllocator(std.basic_string* b)
	{
		return (std.allocator*)b;
	}

	internal static unsafe std.allocator* GetStringAllocatorConst(std.basic_string* b)
	{
		return (std.allocator*)b;
	}

	/// <summary>
	/// Puts the string in inline mode: length 0, capacity 15 and a terminator in the first byte.
	/// Capacity 15 is below the threshold of 16 that GetStringPointer and IsLargeString test.
	/// </summary>
	internal static unsafe void TidyInitString(std.basic_string* b)
	{
		b->_Mysize = 0u;
		b->_Myres = 15u;
		b->_Bx._Buf[0] = 0;
	}

	internal static unsafe void BxtyInit(std._String_val._Bxty* b)
	{
	}

	/// <summary>
	/// Capacity below 16 means the characters sit inline at the start of the value. At 16 or more,
	/// the first pointer-sized field holds a heap pointer. For example, capacity 15 returns b
	/// itself, while capacity 31 returns the stored pointer.
	/// </summary>
	internal static unsafe sbyte* GetStringPointer(std._String_val* b)
	{
		sbyte* ptr = (sbyte*)b;
		byte result;
		if (16u > b->_Myres)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if (result != 0)
		{
			ptr = *(sbyte**)b;
		}
		return ptr;
	}

	internal static unsafe std.allocator* CopyAllocator(std.allocator* b, std.allocator* _Al)
	{
		return b;
	}

	[SpecialName]
	internal static unsafe std.allocator* AssignAllocator(std.allocator* b, std.allocator* A_0)
	{
		return b;
	}

	/// <summary>
	/// Compares the pointed-to values and returns the left pointer on a tie, so equal values always
	/// yield _Left.
	/// </summary>
	internal static unsafe uint* MaxOf(uint* _Left, uint* _Right)
	{
		uint* result;
		if (*_Left >= *_Right)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe std.allocator* GetPairAllocator(std._Compressed_pair* b)
	{
		return (std.allocator*)b;
	}

	internal static unsafe std.allocator* GetPairAllocatorConst(std._Compressed_pair* b)
	{
		return (std.allocator*)b;
	}

	internal static unsafe void StringCopyInit(std.basic_string* b, std.basic_string* _Right)
	{
	}

	internal static unsafe void StringValueInit(std._String_val* b)
	{
	}

	/// <summary>
	/// Uses the same capacity threshold of 16 as GetStringPointer, so the two always agree on
	/// whether the buffer is on the heap.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLargeString(std._String_val* b)
	{
		bool result;
		if (16u > b->_Myres)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Returns the destination so calls can be chained. _Count is a byte count, which is also the
	/// number of characters here.
	/// </summary>
	internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		memmove(_First1, _First2, _Count);
		return _First1;
	}

	/// <summary>
	/// Returns _Left when the values are equal, as MaxOf does.
	/// </summary>
	internal static unsafe uint* MinOf(uint* _Left, uint* _Right)
	{
		uint* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe std.allocator* ForwardAllocator(std.allocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void DestroyPointer(sbyte** _Obj)
	{
	}

	/// <summary>
	/// Copies the pointer value, not the characters it points to. ConstructPointerCopy below does
	/// the same.
	/// </summary>
	internal static unsafe void ConstructPointer(sbyte** _Obj, sbyte** b)
	{
		*_Obj = *b;
	}

	internal static unsafe sbyte* Unfancy(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std._String_val* ForwardStringValue(std._String_val* _Val)
	{
		return _Val;
	}

	internal static unsafe std._String_val* AddressOfStringValue(std._String_val* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Reports int.MaxValue as the largest string size, even though the return type is uint.
	/// </summary>
	internal static unsafe uint StringMaxSize(std.basic_string* b)
	{
		return int.MaxValue;
	}

	internal static unsafe sbyte* AllocateChars(std.allocator* b, uint _Count)
	{
		void* result;
		if (_Count >= 4096u)
		{
			result = AllocateAligned(_Count);
		}
		else if (_Count != 0)
		{
			result = @new(_Count);
		}
		else
		{
			result = null;
		}
		return (sbyte*)result;
	}

	/// <summary>
	/// Reports uint.MaxValue, well above StringMaxSize, so in practice the string limit is the one
	/// that applies.
	/// </summary>
	internal static unsafe uint AllocatorMaxSize(std.allocator* A_0)
	{
		return uint.MaxValue;
	}

	internal static unsafe std.allocator* MoveAllocator(std.allocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructPointerCopy(sbyte** _Obj, sbyte** b)
	{
		*_Obj = *b;
	}

	internal static unsafe sbyte** ForwardPointer(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe void* VoidifyIterator(sbyte** _It)
	{
		return _It;
	}

	internal static unsafe sbyte** MovePointer(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* AllocateBytes(uint _Bytes)
	{
		if (_Bytes >= 4096u)
		{
			return AllocateAligned(_Bytes);
		}
		if (_Bytes != 0)
		{
			return @new(_Bytes);
		}
		return null;
	}

	/// <summary>
	/// Element size is one byte, so the count is the byte count.
	/// </summary>
	internal static uint GetByteCount(uint _Count)
	{
		return _Count;
	}

	internal static unsafe sbyte** ForwardPointerArg(sbyte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Over-allocates by a pointer plus 31 bytes: 31 for rounding up to a 32-byte boundary and a
	/// pointer-sized slot to keep the raw pointer just below the returned address.
	/// </summary>
	internal static unsafe void* AllocateAligned(uint _Bytes)
	{
		uint total = _Bytes + (uint)sizeof(void*) + 31u;
		// The sum wraps only when _Bytes is within a pointer plus 31 of uint.MaxValue, and that
		// case is handled before any allocation.
		if (total <= _Bytes)
		{
			ThrowBadArrayNewLength();
		}
		void* raw = @new(total);
		if (raw != null)
		{
			// Example: a raw block at 0x1008 gives (0x1008 + 39) & ~31 = 0x1020, and 0x1008 is
			// written at 0x1018. The result is always at least a pointer past the raw start.
			void* ptr = (void*)(((nuint)raw + (nuint)sizeof(void*) + 31) & ~(nuint)31);
			*(void**)((byte*)ptr - sizeof(void*)) = raw;
			return ptr;
		}
		// Reached only when @new returned null; the null after the call is returned only if that
		// call comes back.
		_invalid_parameter_noinfo_noreturn();
		return null;
	}

	internal static unsafe void* @new(uint __unnamed000, void* _Where, JpegLs.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Passes every argument through unchanged; bytesWritten receives the encoded length from the
	/// library.
	/// </summary>
	internal static unsafe charls.ApiResult JpegLSEncode(void* destination, uint destinationLength, nuint* bytesWritten, void* source, uint sourceLength, JlsParameters* obj, sbyte* errorMessage)
	{
		return JpegLsEncode(destination, destinationLength, bytesWritten, source, sourceLength, obj, errorMessage);
	}

	/// <summary>
	/// destinationLength is cast to uint, so a negative length reaches the decoder as a very large
	/// buffer size.
	/// </summary>
	internal static unsafe charls.ApiResult JpegLSDecode(void* destination, int destinationLength, void* source, uint sourceLength, JlsParameters* obj, sbyte* errorMessage)
	{
		return JpegLsDecode(destination, (uint)destinationLength, source, sourceLength, obj, errorMessage);
	}

	internal static unsafe void* @new(uint __unnamed000, void* _Where, Ijg12.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Returns whatever the library returns after it fills in err; the same holds for the 16-bit
	/// and 8-bit versions.
	/// </summary>
	internal static unsafe jpeg_error_mgr* jpeg_std_error_12(jpeg_error_mgr* err)
	{
		return jpeg12_std_error(err);
	}

	internal static unsafe void jpeg_create_compress_12(jpeg_compress_struct* cinfo)
	{
		// 62 and the struct size let the library refuse a caller whose struct layout differs from
		// the one it was built with. The decompress calls pass the size of the larger decompress
		// struct.
		jpeg12_CreateCompress(cinfo, 62, (uint)sizeof(jpeg_compress_struct));
	}

	internal static unsafe void jpeg_set_defaults_12(jpeg_compress_struct* cinfo)
	{
		jpeg12_set_defaults(cinfo);
	}

	/// <summary>
	/// force_baseline goes through as an int. The 16-bit wrapper takes a bool and converts it to 1
	/// or 0 instead.
	/// </summary>
	internal static unsafe void jpeg_set_quality_12(jpeg_compress_struct* cinfo, int quality, int force_baseline)
	{
		jpeg12_set_quality(cinfo, quality, force_baseline);
	}

	internal static unsafe void jpeg_simple_progression_12(jpeg_compress_struct* cinfo)
	{
		jpeg12_simple_progression(cinfo);
	}

	internal static unsafe void jpeg_simple_lossless_12(jpeg_compress_struct* cinfo, int predictor, int point_transform)
	{
		jpeg12_simple_lossless(cinfo, predictor, point_transform);
	}

	internal static unsafe void jpeg_set_colorspace_12(jpeg_compress_struct* cinfo, J_COLOR_SPACE in_color_space)
	{
		jpeg12_set_colorspace(cinfo, in_color_space);
	}

	internal static unsafe void jpeg_start_compress_12(jpeg_compress_struct* cinfo, int write_all_tables)
	{
		jpeg12_start_compress(cinfo, write_all_tables);
	}

	/// <summary>
	/// Returns the number of lines the library accepted. The 16-bit and 8-bit write wrappers return
	/// void, so only this one reports that count.
	/// </summary>
	internal static unsafe uint jpeg_write_scanlines_12(jpeg_compress_struct* cinfo, short** scanlines, uint num_lines)
	{
		return jpeg12_write_scanlines(cinfo, scanlines, num_lines);
	}

	internal static unsafe void jpeg_finish_compress_12(jpeg_compress_struct* cinfo)
	{
		jpeg12_finish_compress(cinfo);
	}

	internal static unsafe void jpeg_destroy_compress_12(jpeg_compress_struct* cinfo)
	{
		jpeg12_destroy_compress(cinfo);
	}

	internal static unsafe void jpeg_create_decompress_12(jpeg_decompress_struct* dinfo)
	{
		// The library checks the size of jpeg_decompress_struct here, much as it checks the
		// compress size in jpeg_create_compress_12.
		jpeg12_CreateDecompress(dinfo, 62, (uint)sizeof(jpeg_decompress_struct));
	}

	/// <summary>
	/// Returns the library's header status code unchanged; require_image is passed through as an
	/// int.
	/// </summary>
	internal static unsafe int jpeg_read_header_12(jpeg_decompress_struct* dinfo, int require_image)
	{
		return jpeg12_read_header(dinfo, require_image);
	}

	internal static unsafe void jpeg_calc_output_dimensions_12(jpeg_decompress_struct* dinfo)
	{
		jpeg12_calc_output_dimensions(dinfo);
	}

	internal static unsafe int jpeg_start_decompress_12(jpeg_decompress_struct* dinfo)
	{
		return jpeg12_start_decompress(dinfo);
	}

	/// <summary>
	/// Returns the number of rows actually read, which can be lower than max_lines. Callers loop
	/// until the rows they need have been read.
	/// </summary>
	internal static unsafe uint jpeg_read_scanlines_12(jpeg_decompress_struct* dinfo, short** scanlines, uint max_lines)
	{
		return jpeg12_read_scanlines(dinfo, scanlines, max_lines);
	}

	internal static unsafe void jpeg_destroy_decompress_12(jpeg_decompress_struct* dinfo)
	{
		jpeg12_destroy_decompress(dinfo);
	}

	/// <summary>
	/// Passes the desired restart marker number straight to the library and returns its result.
	/// </summary>
	internal static unsafe int jpeg_resync_to_restart_12(jpeg_decompress_struct* dinfo, int desired)
	{
		return jpeg12_resync_to_restart(dinfo, desired);
	}

	internal static unsafe void* @new(uint __unnamed000, void* _Where, Ijg16.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal static unsafe jpeg_error_mgr* jpeg_std_error_16(jpeg_error_mgr* err)
	{
		return jpeg16_std_error(err);
	}

	internal static unsafe void jpeg_create_compress_16(jpeg_compress_struct* cinfo)
	{
		jpeg16_CreateCompress(cinfo, 62, (uint)sizeof(jpeg_compress_struct));
	}

	internal static unsafe void jpeg_set_defaults_16(jpeg_compress_struct* cinfo)
	{
		jpeg16_set_defaults(cinfo);
	}

	/// <summary>
	/// The C call takes an int flag, so the bool is mapped to 1 or 0.
	/// </summary>
	internal static unsafe void jpeg_set_quality_16(jpeg_compress_struct* cinfo, int quality, [MarshalAs(UnmanagedType.U1)] bool force_baseline)
	{
		jpeg16_set_quality(cinfo, quality, force_baseline ? 1 : 0);
	}

	internal static unsafe void jpeg_simple_progression_16(jpeg_compress_struct* cinfo)
	{
		jpeg16_simple_progression(cinfo);
	}

	internal static unsafe void jpeg_simple_lossless_16(jpeg_compress_struct* cinfo, int predictor, int point_transform)
	{
		jpeg16_simple_lossless(cinfo, predictor, point_transform);
	}

	internal static unsafe void jpeg_set_colorspace_16(jpeg_compress_struct* cinfo, J_COLOR_SPACE in_color_space)
	{
		jpeg16_set_colorspace(cinfo, in_color_space);
	}

	/// <summary>
	/// Same bool-to-int mapping as jpeg_set_quality_16; the 12-bit and 8-bit versions take the int
	/// directly.
	/// </summary>
	internal static unsafe void jpeg_start_compress_16(jpeg_compress_struct* cinfo, [MarshalAs(UnmanagedType.U1)] bool write_all_tables)
	{
		jpeg16_start_compress(cinfo, write_all_tables ? 1 : 0);
	}

	/// <summary>
	/// The count returned by jpeg16_write_scanlines is not passed back to the caller.
	/// </summary>
	internal static unsafe void jpeg_write_scanlines_16(jpeg_compress_struct* cinfo, ushort** scanlines, uint num_lines)
	{
		jpeg16_write_scanlines(cinfo, scanlines, num_lines);
	}

	internal static unsafe void jpeg_finish_compress_16(jpeg_compress_struct* cinfo)
	{
		jpeg16_finish_compress(cinfo);
	}

	internal static unsafe void jpeg_destroy_compress_16(jpeg_compress_struct* cinfo)
	{
		jpeg16_destroy_compress(cinfo);
	}

	internal static unsafe void jpeg_create_decompress_16(jpeg_decompress_struct* dinfo)
	{
		jpeg16_CreateDecompress(dinfo, 62, (uint)sizeof(jpeg_decompress_struct));
	}

	internal static unsafe int jpeg_read_header_16(jpeg_decompress_struct* dinfo, int require_image)
	{
		return jpeg16_read_header(dinfo, require_image);
	}

	internal static unsafe void jpeg_calc_output_dimensions_16(jpeg_decompress_struct* dinfo)
	{
		jpeg16_calc_output_dimensions(dinfo);
	}

	internal static unsafe int jpeg_start_decompress_16(jpeg_decompress_struct* dinfo)
	{
		return jpeg16_start_decompress(dinfo);
	}

	internal static unsafe uint jpeg_read_scanlines_16(jpeg_decompress_struct* dinfo, ushort** scanlines, uint max_lines)
	{
		return jpeg16_read_scanlines(dinfo, scanlines, max_lines);
	}

	internal static unsafe void jpeg_destroy_decompress_16(jpeg_decompress_struct* dinfo)
	{
		jpeg16_destroy_decompress(dinfo);
	}

	internal static unsafe int jpeg_resync_to_restart_16(jpeg_decompress_struct* dinfo, int desired)
	{
		return jpeg16_resync_to_restart(dinfo, desired);
	}

	internal static unsafe void* @new(uint __unnamed000, void* _Where, Ijg8.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal static unsafe jpeg_error_mgr* jpeg_std_error_8(jpeg_error_mgr* err)
	{
		return jpeg8_std_error(err);
	}

	internal static unsafe void jpeg_create_compress_8(jpeg_compress_struct* cinfo)
	{
		// The same 62 and struct-size arguments as the 12-bit and 16-bit create calls, here sent
		// to ijg8.
		jpeg8_CreateCompress(cinfo, 62, (uint)sizeof(jpeg_compress_struct));
	}

	internal static unsafe void jpeg_set_defaults_8(jpeg_compress_struct* cinfo)
	{
		jpeg8_set_defaults(cinfo);
	}

	internal static unsafe void jpeg_set_quality_8(jpeg_compress_struct* cinfo, int quality, int force_baseline)
	{
		jpeg8_set_quality(cinfo, quality, force_baseline);
	}

	internal static unsafe void jpeg_simple_progression_8(jpeg_compress_struct* cinfo)
	{
		jpeg8_simple_progression(cinfo);
	}

	internal static unsafe void jpeg_simple_lossless_8(jpeg_compress_struct* cinfo, int predictor, int point_transform)
	{
		jpeg8_simple_lossless(cinfo, predictor, point_transform);
	}

	internal static unsafe void jpeg_set_colorspace_8(jpeg_compress_struct* cinfo, J_COLOR_SPACE in_color_space)
	{
		jpeg8_set_colorspace(cinfo, in_color_space);
	}

	internal static unsafe void jpeg_start_compress_8(jpeg_compress_struct* cinfo, int write_all_tables)
	{
		jpeg8_start_compress(cinfo, write_all_tables);
	}

	/// <summary>
	/// As with the 16-bit wrapper, the lines-written count is not passed back.
	/// </summary>
	internal static unsafe void jpeg_write_scanlines_8(jpeg_compress_struct* cinfo, byte** scanlines, uint num_lines)
	{
		jpeg8_write_scanlines(cinfo, scanlines, num_lines);
	}

	internal static unsafe void jpeg_finish_compress_8(jpeg_compress_struct* cinfo)
	{
		jpeg8_finish_compress(cinfo);
	}

	internal static unsafe void jpeg_destroy_compress_8(jpeg_compress_struct* cinfo)
	{
		jpeg8_destroy_compress(cinfo);
	}

	internal static unsafe void jpeg_create_decompress_8(jpeg_decompress_struct* dinfo)
	{
		jpeg8_CreateDecompress(dinfo, 62, (uint)sizeof(jpeg_decompress_struct));
	}

	internal static unsafe int jpeg_read_header_8(jpeg_decompress_struct* dinfo, int require_image)
	{
		return jpeg8_read_header(dinfo, require_image);
	}

	internal static unsafe void jpeg_calc_output_dimensions_8(jpeg_decompress_struct* dinfo)
	{
		jpeg8_calc_output_dimensions(dinfo);
	}

	internal static unsafe int jpeg_start_decompress_8(jpeg_decompress_struct* dinfo)
	{
		return jpeg8_start_decompress(dinfo);
	}

	internal static unsafe uint jpeg_read_scanlines_8(jpeg_decompress_struct* dinfo, byte** scanlines, uint max_lines)
	{
		return jpeg8_read_scanlines(dinfo, scanlines, max_lines);
	}

	internal static unsafe void jpeg_destroy_decompress_8(jpeg_decompress_struct* dinfo)
	{
		jpeg8_destroy_decompress(dinfo);
	}

	internal static unsafe int jpeg_resync_to_restart_8(jpeg_decompress_struct* dinfo, int desired)
	{
		return jpeg8_resync_to_restart(dinfo, desired);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
	internal static unsafe int TerminateFilter(_EXCEPTION_POINTERS* pExPtrs)
	{
		// The first field of _EXCEPTION_POINTERS is the exception record pointer, and the first
		// int of that record is the exception code. Any code other than the one tested returns 0,
		// so the search for a handler continues.
		EHExceptionRecord* ptr = *(EHExceptionRecord**)pExPtrs;
		if (*(int*)ptr != -529697949)
		{
			return 0;
		}
		*__current_exception() = ptr;
		// The context record follows the exception record's pointer in _EXCEPTION_POINTERS.
		void* context = *(void**)((byte*)pExPtrs + sizeof(void*));
		*__current_exception_context() = context;
		// Before terminate, the record and context are stored as the runtime's current exception,
		// so they are in place when terminate runs.
		terminate();
		return 0;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void __ehvec_dtor(void* ptr, uint size, int count, delegate*<void*,void> destructor)
	{
		// The signed count is cast to uint to select the other overload.
		__ehvec_dtor(ptr, size, (uint)count, destructor);
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// Carries both the exception that stopped the load and the one raised during cleanup, so
		// neither is lost.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		// The handler is registered with ModuleUninitializer; InitializeUninitializer passes
		// DomainUnload here.
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal static unsafe Guid FromGuid(_GUID* guid)
	{
		// Follows the native GUID layout: a 4-byte field at offset 0, 2-byte fields at offsets 4
		// and 6, then single bytes at offsets 8 through 15. The multi-byte fields are read in the
		// machine's byte order.
		Guid result = new(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *(byte*)((byte*)guid + 8), *(byte*)((byte*)guid + 9), *(byte*)((byte*)guid + 10), *(byte*)((byte*)guid + 11), *(byte*)((byte*)guid + 12), *(byte*)((byte*)guid + 13), *(byte*)((byte*)guid + 14), *(byte*)((byte*)guid + 15));
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Reason values 0 and 1 return false; any other value returns true.
		uint num = __scrt_native_dllmain_reason;
		if (num == 0)
		{
			return false;
		}
		if (num == 1)
		{
			return false;
		}
		return true;
	}

	[SecuritySafeCritical]
	internal static unsafe int DefaultDomainCallback(void* cookie)
	{
		// Always returns 0; nothing in it depends on cookie.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CheckNativeStartupState()
	{
		// Returns true when per-process setup exists but has not run, or when native setup exists,
		// has not run and the native startup state is still uninitialized. Otherwise it returns
		// false.
		byte result;
		if (HasPerProcess() && !perProcessInitialized)
		{
			result = 1;
		}
		else if (HasNative() && !nativeInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_uninitialized)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetModuleFlag()
	{
		return moduleFlag;
	}

	internal static void ResetInitializedFlag()
	{
		initializedFlag = 0;
	}

	internal static void ResetUninitializedFlag()
	{
		uninitializedFlag = 0;
	}

	internal static void ResetDefaultDomainFlag()
	{
		isDefaultDomain = false;
	}

	internal static void ResetPerAppDomainProgress()
	{
		perAppDomainProgress = Progress.NotStarted;
	}

	internal static void ResetPerProcessProgress()
	{
		perProcessProgress = Progress.NotStarted;
	}

	internal static void ResetVtablesProgress()
	{
		vtablesProgress = Progress.NotStarted;
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = Progress.NotStarted;
	}

	[SecuritySafeCritical]
	internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* b)
	{
		// The message is stored before the callback runs, so a failure there is reported with text
		// naming this step.
		SetHandleString((gcroot*)b, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		RunDefaultDomainCallback();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void InitializeUninitializer(LanguageSupport* b)
	{
		// Sets its own failure text first, then registers DomainUnload to run when the domain
		// unloads.
		SetHandleString((gcroot*)b, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppDomainExitCallbacks()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal static unsafe int NativeExitCallback(void* cookie)
	{
		// The exit callback runs and perProcessInitialized is cleared in every case. _cexit and
		// the startup-state reset happen only when this module owns native startup, and
		// ownsNativeStartup is then cleared so this cannot repeat.
		_exit_callback();
		perProcessInitialized = false;
		if (ownsNativeStartup)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_uninitialized;
			ownsNativeStartup = false;
		}
		nativeInitialized = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void DomainUnload(object sender, EventArgs e)
	{
		// Interlocked.Exchange returns the old value, so only the first caller to change
		// uninitializedFlag from 0 to 1 gets past this test. The domain count is decremented
		// before the callbacks run, and only the call that takes it to 0 runs process teardown.
		if ((initializedFlag != 0) && (Interlocked.Exchange(ref uninitializedFlag, value: 1) == 0))
		{
			bool isLastDomain = Interlocked.Decrement(ref domainCount) == 0;
			RunAppDomainExitCallbacks();
			if (isLastDomain)
			{
				RunProcessTeardown();
			}
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void Cleanup(LanguageSupport* b, Exception innerException)
	{
		try
		{
			// Cleanup repeats the unload sequence for a load that failed after the domain count
			// was raised. Any exception here is rethrown as a nested module-load exception that
			// keeps innerException.
			bool isLastDomain = Interlocked.Decrement(ref domainCount) == 0;
			RunAppDomainExitCallbacks();
			if (isLastDomain)
			{
				RunProcessTeardown();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* b)
	{
		// Allocates the GCHandle slot that the Set and Get handle-string helpers use;
		// DestructLanguageSupport must free it.
		AllocateHandle((gcroot*)b);
		return b;
	}

	[SecurityCritical]
	internal static unsafe void DestructLanguageSupport(LanguageSupport* b)
	{
		FreeHandle((gcroot*)b);
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeLanguageSupport(LanguageSupport* b)
	{
		// flag records whether domainCount was raised, so the catch blocks undo the count through
		// Cleanup only when it was.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleString((gcroot*)b, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The increment and flag sit in the finally of an empty try inside a constrained
				// region, so the two cannot be separated by an asynchronous abort.
				Interlocked.Increment(ref domainCount);
				flag = true;
			}
			// Each startup step may replace the stored message, so the catch below reports text
			// naming the step that failed.
			RunStartupSteps(b);
		}
		catch (Exception innerException)
		{
			if (flag)
			{
				Cleanup(b, innerException);
			}
			ThrowModuleLoadException(GetHandleString((gcroot*)b), innerException);
		}
		catch
		{
			if (flag)
			{
				Cleanup(b, null);
			}
			ThrowModuleLoadException(GetHandleString((gcroot*)b), null);
		}
	}

	[SecuritySafeCritical]
	internal static unsafe string GetHandleString(gcroot* b)
	{
		// Reads the handle value from the slot b points to and returns its target as a string; the
		// slot must hold a handle from AllocateHandle.
		IntPtr intPtr = new(*(int*)b);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe gcroot* SetHandleString(gcroot* b, string t)
	{
		IntPtr intPtr = new(*(int*)b);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return b;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(gcroot* b)
	{
		IntPtr intPtr = new(*(int*)b);
		GCHandle gCHandle = (GCHandle)intPtr;
		// After the handle is freed, the slot is zeroed.
		gCHandle.Free();
		*(int*)b = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe gcroot* AllocateHandle(gcroot* b)
	{
		// The handle starts with a null target; SetHandleString fills it in later, and FreeHandle
		// must release it.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(void**)b = intPtr.ToPointer();
		return b;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ValueType GetGlobalsHandle()
	{
		// Returns null when there are no globals; otherwise it returns the GCHandle rebuilt from
		// the stored value, boxed.
		if (globalsHandle != null)
		{
			IntPtr intPtr = new(globalsHandle);
			return (ValueType)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void SetGlobals(object value)
	{
		globalsHandle = null;
		AllocateGlobalsHandle(value);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasGlobals()
	{
		byte result;
		if (GetGlobals() == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddGlobalsReference()
	{
		// The first reference creates a new object and resets the count to 0, so the increment
		// below leaves it at 1.
		if (!HasGlobals())
		{
			SetGlobals(new object());
			globalsRefCount = 0;
		}
		globalsRefCount = globalsRefCount + 1;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseGlobalsReference()
	{
		// The handle is freed only on the decrement that reaches exactly 0.
		globalsRefCount = globalsRefCount - 1;
		if (globalsRefCount == 0)
		{
			FreeGlobalsHandle();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterGlobalsLock()
	{
		// Locks on the globals object itself, so EnterGlobalsLock and ExitGlobalsLock must be
		// called in pairs on the same thread.
		Monitor.Enter(GetGlobals());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitGlobalsLock()
	{
		Monitor.Exit(GetGlobals());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterGlobalsLock()
	{
		// Returns false without locking when no globals object exists; _atexit_helper then adds
		// nothing.
		bool result = false;
		if (HasGlobals())
		{
			EnterGlobalsLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitGlobalsLock()
	{
		bool result = false;
		if (HasGlobals())
		{
			ExitGlobalsLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AcquireGlobals()
	{
		// Adds a reference first, then reports whether a globals object now exists.
		AddGlobalsReference();
		return HasGlobals();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseGlobals()
	{
		ReleaseGlobalsReference();
	}

	[SecurityCritical]
	internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e)
	{
		bool flag = true;
		// A null function is refused with -1 before any lock is taken.
		if (func == null)
		{
			return -1;
		}
		delegate*<void> ptr = null;
		if (TryEnterGlobalsLock() == flag)
		{
			try
			{
				// Both list ends are stored encoded, so they are decoded before the byte distance
				// between them is measured.
				void** ptr2 = (void**)DecodePointer(*__ponexitbegin_e);
				void** ptr3 = (void**)DecodePointer(*__ponexitend_e);
				// num is the used size in bytes. For example, with 8-byte pointers, an end 256
				// bytes past begin means 32 used entries; with a capacity of 32, the test 31 < 32
				// is true and the list grows.
				int num = (int)((byte*)ptr3 - (byte*)ptr2);
				// Capacity is counted in pointer-sized entries and num in bytes, so
				// num / IntPtr.Size is the number of used entries. The list grows only when every
				// entry is taken.
				if ((uint)(*__pexit_list_size - 1) < ((uint)num / (uint)IntPtr.Size))
				{
					try
					{
						// Growth doubles the byte size but adds at most 512 entries. For example,
						// capacity 32 becomes 64, while capacity 600 grows by 512 to 1112 entries.
						uint num2 = *__pexit_list_size * (uint)IntPtr.Size;
						uint num3;
						if (num2 < 512u * (uint)IntPtr.Size)
						{
							num3 = num2;
						}
						else
						{
							num3 = 512u * (uint)IntPtr.Size;
						}
						// The new byte size is the old size plus the growth. With capacity 32 and
						// 8-byte pointers, 256 + 256 = 512 bytes, which is 64 entries.
						IntPtr intPtr = new((int)(num2 + num3));
						IntPtr ptr4 = new(ptr2);
						IntPtr intPtr2 = Marshal.ReAllocHGlobal(ptr4, intPtr);
						IntPtr intPtr3 = intPtr2;
						// The block may move, so end is rebuilt at the same byte offset num from
						// the new start.
						ptr3 = (void**)((byte*)intPtr3.ToPointer() + num);
						ptr2 = (void**)intPtr3.ToPointer();
						// Capacity grows by the smaller of itself and 512, matching the bytes just
						// added.
						uint num4 = *__pexit_list_size;
						uint num5;
						if (512 < num4)
						{
							num5 = 512u;
						}
						else
						{
							num5 = num4;
						}
						*__pexit_list_size = num4 + num5;
					}
					catch (OutOfMemoryException)
					{
						// If the larger growth fails, a smaller reallocation is tried, and end is
						// again rebuilt from its offset into the old block.
						// The block gains four entries, the same four that the capacity gains.
						IntPtr intPtr4 = new((int)((*__pexit_list_size + 4u) * (uint)IntPtr.Size));
						IntPtr ptr5 = new(ptr2);
						IntPtr ptr6 = Marshal.ReAllocHGlobal(ptr5, intPtr4);
						IntPtr intPtr5 = ptr6;
						ptr3 = (void**)((byte*)intPtr5.ToPointer() + ((byte*)ptr3 - (byte*)ptr2));
						ptr2 = (void**)intPtr5.ToPointer();
						*__pexit_list_size += 4u;
					}
				}
				*ptr3 = (void*)func;
				// End moves one entry past the newly stored function pointer; both ends are then
				// encoded again before they are written back.
				ptr3++;
				// ptr is set only after the entry is stored, so a failed reallocation leaves it
				// null.
				ptr = func;
				*__ponexitbegin_e = (void**)EncodePointer(ptr2);
				*__ponexitend_e = (void**)EncodePointer(ptr3);
			}
			catch (OutOfMemoryException)
			{
			}
			finally
			{
				// The lock is released in finally, even when both reallocations fail.
				TryExitGlobalsLock();
			}
		}
		// Returns 0 only when the function was stored. It returns -1 for a null function, a
		// missing globals object, or a failed allocation.
		return (ptr == null) ? (-1) : 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		// Returns 1 only when globals were acquired; _initatexit_app_domain below returns 1 in
		// either case.
		if (AcquireGlobals() == flag)
		{
			// The block holds 32 pointer-sized entries, matching the capacity set below. Begin
			// equal to end marks an empty list.
			IntPtr intPtr = Marshal.AllocHGlobal(32 * IntPtr.Size);
			// Begin is stored encoded and end receives the same encoded value, so the new list
			// starts empty.
			__onexitbegin_m = (void**)EncodePointer(intPtr.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_app_domain()
	{
		bool flag = true;
		if (AcquireGlobals() == flag)
		{
			// 32 pointer-sized entries, matching the capacity of 32 set just below.
			IntPtr intPtr = Marshal.AllocHGlobal(32 * IntPtr.Size);
			__onexitbegin_app_domain = (void**)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Resolves through the module that defines ThisModule.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		// The pointer value passed in is used as a metadata method token, resolved in this module,
		// and the method's code address is returned as the function pointer.
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr intPtr = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)intPtr.ToPointer();
	}
}
