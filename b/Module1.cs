/*
 * Holds the native side of a mixed managed and native module: P/Invoke declarations for C runtime,
 * kernel and AF.dll exports, helpers that read and write native object layouts by byte offset, and
 * the module's load, unload and exit-list code. The string, vector and tree helpers work on 32-bit
 * layouts with pointers held in 4-byte ints, so offsets such as 16 and 20 in a wstring, or 4 and 8
 * in a vector, must match what every other helper assumes. The client wrappers COnlineClient,
 * CSkyDrive and CallaRix either forward to AF_ exports or call managed API objects reached through
 * GCHandle-based gcroot fields. InitializeModule counts the domain and runs the initialization
 * stages, and DomainUnload undoes that once per domain. _atexit_helper appends encoded function
 * pointers to a growable exit list while holding a reference-counted managed lock.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using b;

namespace b
{
	internal partial class Module1
	{
		/// <summary>
		/// EncodePointer and DecodePointer are used as a pair on the exit-list pointers. Every
		/// stored begin or end value is encoded, and _atexit_helper decodes both before doing any
		/// arithmetic, so a raw pointer written into those fields would be misread.
		/// </summary>
		[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer", SetLastError = false)]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		public unsafe extern static void* DecodePointer(void* Ptr);

		[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", SetLastError = false, CallingConvention = CallingConvention.Cdecl)]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		public unsafe extern static void* _encoded_null();

		[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer", SetLastError = false)]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		public unsafe extern static void* EncodePointer(void* Ptr);

		[DllImport("MSVCR100.dll", EntryPoint = "RaiseLengthError", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void RaiseLengthError(sbyte* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "RaiseOutOfRange", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void RaiseOutOfRange(sbyte* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void __CxxUnregisterExceptionObject(void* p0, int p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern static int __CxxQueryExceptionSize();

		[DllImport("MSVCR100.dll", EntryPoint = "__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int __CxxDetectRethrow(void* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int __CxxRegisterExceptionObject(void* p0, void* p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "new", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static void* @new(uint p0);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "ConstructException", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
		internal extern unsafe static std.exception* ConstructException(std.exception* p0, std.exception* p1);

		[DllImport("MSVCR100.dll", EntryPoint = "_CxxThrowException", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

		[DllImport("MSVCR100.dll", EntryPoint = "memmove", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* memmove(void* p0, void* p1, uint p2);

		[DllImport("MSVCR100.dll", EntryPoint = "DeleteArray", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void DeleteArray(void* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void delete(void* p0);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "DestroyException", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static void DestroyException(std.exception* p0);

		[DllImport("MSVCR100.dll", EntryPoint = "ConstructException", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static std.exception* ConstructException(std.exception* p0, sbyte** p1);

		[DllImport("MSVCR100.dll", EntryPoint = "OrphanAll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static void OrphanAll(std._Container_base0* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "vswprintf_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal unsafe extern static int vswprintf_s(char* p0, uint p1, char* p2, sbyte* p3);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "_vscwprintf", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static int _vscwprintf(char* p0, sbyte* p1);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
		[DllImport("MSVCR100.dll", EntryPoint = "GetHInstanceAt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		unsafe internal extern static HINSTANCE__* GetHInstanceAt(ATL.CAtlBaseModule* p0, int p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32.dll", EntryPoint = "FindResourceExW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		internal extern unsafe static HRSRC__* FindResourceExW(HINSTANCE__* p0, char* p1, char* p2, ushort p3);

		[DllImport("KERNEL32.dll", EntryPoint = "FindResourceW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

		[DllImport("KERNEL32.dll", EntryPoint = "LoadResource", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

		[DllImport("KERNEL32.dll", EntryPoint = "LockResource", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* LockResource(void* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32.dll", EntryPoint = "SizeofResource", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		internal extern unsafe static uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32.dll", EntryPoint = "InterlockedIncrement", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int InterlockedIncrement(int* p0);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "memmove_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static int memmove_s(void* p0, uint p1, void* p2, uint p3);

		[DllImport("KERNEL32.dll", EntryPoint = "InterlockedDecrement", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static int InterlockedDecrement(int* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "wcschr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal unsafe extern static char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

		[DllImport("MSVCR100.dll", EntryPoint = "_wcsicmp", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int _wcsicmp(char* p0, char* p1);

		/// <summary>
		/// The AF_ imports use Cdecl. Reads, writes, seeks and closes identify a file by a char*
		/// ID, while the create, delete, rename, info and list calls take a long. The COnlineClient
		/// helpers below turn their int results into bools.
		/// </summary>
		[DllImport("AF.dll", EntryPoint = "AF_CancelUpload", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern static void AF_CancelUpload(long p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_GetUsedSpace", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern static long AF_GetUsedSpace();

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_GetFreeSpace", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern static long AF_GetFreeSpace();

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_Logout", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern static int AF_Logout();

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("AF.dll", EntryPoint = "AF_Login", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static int AF_Login(char* p0, char* p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_RenameFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int AF_RenameFile(long p0, char* p1, AF_FileInfo* p2);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("AF.dll", EntryPoint = "AF_GetFileInfo", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int AF_GetFileInfo(long p0, AF_FileInfo* p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("AF.dll", EntryPoint = "AF_GetFileList", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static int AF_GetFileList(long p0, [MarshalAs(UnmanagedType.U1)] bool p1, std.AF_FileInfo_vector* p2);

		[DllImport("AF.dll", EntryPoint = "AF_DeleteFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern static int AF_DeleteFile(long p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_CreateFolder", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int AF_CreateFolder(long p0, char* p1, AF_FileInfo* p2);

		[DllImport("MSVCR100.dll", EntryPoint = "wcsncpy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static char* wcsncpy(char* p0, char* p1, uint p2);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("KERNEL32.dll", EntryPoint = "GetSystemTime", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void GetSystemTime(_SYSTEMTIME* p0);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("KERNEL32.dll", EntryPoint = "GetModuleFileNameW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		internal extern unsafe static uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("AF.dll", EntryPoint = "AF_GetErrorText", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static char* AF_GetErrorText(int p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("KERNEL32.dll", EntryPoint = "SystemTimeToFileTime", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int SystemTimeToFileTime(_SYSTEMTIME* p0, _FILETIME* p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "_wtoi", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal unsafe extern static int _wtoi(char* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("KERNEL32.dll", EntryPoint = "CloseHandle", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int CloseHandle(void* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("KERNEL32.dll", EntryPoint = "CreateFileW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

		[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "NewArray", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal unsafe extern static void* NewArray(uint p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "memcpy_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int memcpy_s(void* p0, uint p1, void* p2, uint p3);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "wmemcpy_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static int wmemcpy_s(char* p0, uint p1, char* p2, uint p3);

		[DllImport("AF.dll", EntryPoint = "AF_GetFilePointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static long AF_GetFilePointer(char* p0);

		[DllImport("AF.dll", EntryPoint = "AF_SetFilePointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static long AF_SetFilePointer(char* p0, long p1);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("AF.dll", EntryPoint = "AF_CloseFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int AF_CloseFile(char* p0);

		[DllImport("AF.dll", EntryPoint = "AF_ReadFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int AF_ReadFile(char* p0, byte* p1, int p2);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("AF.dll", EntryPoint = "AF_WriteFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int AF_WriteFile(char* p0, byte* p1, int p2);

		[DllImport("AF.dll", EntryPoint = "AF_CreateFile", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int AF_CreateFile(long p0, char* p1, long p2, uint p3, uint p4, [MarshalAs(UnmanagedType.U1)] bool p5, char* p6);

		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "__RTDynamicCast", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

		[DllImport("MSVCR100.dll", EntryPoint = "wcsrchr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static char* wcsrchr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "_wcslwr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal unsafe extern static char* _wcslwr(char* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "_wcsupr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal unsafe extern static char* _wcsupr(char* p0);

		[DllImport("MSVCR100.dll", EntryPoint = "realloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* realloc(void* p0, uint p1);

		[DllImport("MSVCR100.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void* malloc(uint p0);

		[DllImport("MSVCR100.dll", EntryPoint = "wcsstr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static char* wcsstr(char* p0, char* p1);

		[DllImport("KERNEL32.dll", EntryPoint = "DeleteFileW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static int DeleteFileW(char* p0);

		[DllImport("MSVCR100.dll", EntryPoint = "_waccess", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern unsafe static int _waccess(char* p0, int p1);

		[DllImport("MSVCR100.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static void free(void* p0);

		[DllImport("KERNEL32.dll", EntryPoint = "DeleteCriticalSection", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern unsafe static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

		[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "_getFiberPtrId", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern unsafe static void* _getFiberPtrId();

		[DllImport("MSVCR100.dll", EntryPoint = "_amsg_exit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal extern static void _amsg_exit(int p0);

		[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "__security_init_cookie", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		internal extern static void __security_init_cookie();

		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern static void Sleep(uint p0);

		[DllImport("MSVCR100.dll", EntryPoint = "_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal extern static void _cexit();

		[SuppressUnmanagedCodeSecurity]
		[DllImport("MSVCR100.dll", EntryPoint = "__FrameUnwindFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		internal unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

		[MethodImpl(MethodImplOptions.Unmanaged)]
		[DllImport("MSVCR100.dll", EntryPoint = "terminate", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal extern static void terminate();

		/// <summary>
		/// FixedAddressValueType keeps each of these statics at one address for the life of the
		/// domain, so native code can hold a pointer to it. DomainUnload flips this flag to 1 with
		/// Interlocked.Exchange, and ResetDomainUninitialized sets it back to 0.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int domainUninitialized;

		/// <summary>
		/// The four Progress.State fields are set back to NotStarted by the matching Reset helpers
		/// further down.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static Progress.State firstInitState;

		/// <summary>
		/// ResetDefaultDomainFlag clears this flag.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool isDefaultDomain;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static Progress.State secondInitState;

		/// <summary>
		/// DomainUnload acts only when this is nonzero, so a domain where it was never set runs no
		/// unload work. ResetDomainInitialized sets it to 0.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int domainInitialized;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static Progress.State thirdInitState;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static Progress.State fourthInitState;

		/// <summary>
		/// Capacity of the app-domain exit list, counted in 4-byte entries rather than bytes.
		/// _initatexit_app_domain starts it at 32, which matches a 128-byte block.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static uint __exit_list_size_app_domain;

		// The exit lists' begin and end pointers are typed void* and void**, not delegate* <void>*
		// and delegate* <void>**: Mono's runtime cannot load a pointer to a function pointer type.
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static unsafe void* __onexitbegin_app_domain;

		/// <summary>
		/// Stored encoded, like the begin pointer. A begin equal to the end means the list is
		/// empty.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static unsafe void* __onexitend_app_domain;

		/// <summary>
		/// GCHandle value of the shared lock object, or null when none exists. HasLockObject and
		/// the Try helpers depend on whether that object exists.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static unsafe void* lockObjectHandle;

		/// <summary>
		/// Counts AddLockReference calls not yet matched by ReleaseLockReference. When
		/// ReleaseLockReference brings it to 0, the lock object is dropped.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int lockReferenceCount;

		/// <summary>
		/// _Count is in characters, and the left shift by one turns it into bytes for memmove, so 5
		/// chars move 10 bytes. memmove also handles ranges that overlap.
		/// </summary>
		internal unsafe static char* MoveChars(char* _First1, char* _First2, uint _Count)
		{
			return (char*)(Module1.memmove(_First1, _First2, _Count << 1));
		}

		/// <summary>
		/// std.wstring layout as used throughout: text or heap pointer at 0, size in chars at 16,
		/// capacity at 20, 28 bytes in all. Capacity 8 or more means offset 0 holds a heap pointer;
		/// otherwise the up to 7 chars plus terminator are stored inline.
		/// </summary>
		internal unsafe static void TidyString(std.wstring* self)
		{
			// Only a heap buffer (capacity 8 or more) is freed. Afterwards the string is in the
			// empty inline form, so running this again does not free anything a second time.
			if (8 <= *(int*)((IntPtr)self + 20))
			{
				Module1.delete((void*)*(int*)self);
			}
			*(int*)((IntPtr)self + 20) = 7;
			*(int*)((IntPtr)self + 16) = 0;
			*(short*)self = 0;
		}

		/// <summary>
		/// Sets the size, then writes the terminator at index _Newsize of whichever buffer is
		/// active, so _Newsize must not exceed the capacity. Example: with the inline buffer of
		/// capacity 7 and _Newsize 3, the char at byte offset 6 is zeroed.
		/// </summary>
		internal unsafe static void SetStringSize(std.wstring* self, uint _Newsize)
		{
			*(int*)((IntPtr)self + 16) = (int)_Newsize;
			char* buffer;
			if (8 <= *(int*)((IntPtr)self + 20))
			{
				buffer = (char*)*(int*)self;
			}
			else
			{
				buffer = (char*)self;
			}
			*(short*)((long)((uint)(2 * _Newsize)) + (long)buffer) = 0;
		}

		/// <summary>
		/// The handle sits in the first int, and -1 marks it closed. The field is set to -1
		/// afterwards, so a second call skips CloseHandle.
		/// </summary>
		internal unsafe static void CloseDriveLog(CDriveLog* self)
		{
			uint handle = (uint)(*(int*)self);
			if (handle != uint.MaxValue)
			{
				Module1.CloseHandle((void*)handle);
			}
			*(int*)self = -1;
		}

		/// <summary>
		/// Copies the zero-terminated name at offset 2056 of the AF_FileInfo into the wstring at
		/// offset 4 of the _path_buffer. It then stores 1 in the buffer's first int when the byte
		/// at offset 4312 is zero, and 0 otherwise.
		/// </summary>
		internal unsafe static void AF_FileInfo2path_buffer(AF_FileInfo* afi, _path_buffer* pBuffer)
		{
			char* name = (char*)((IntPtr)afi + 2056);
			char* end = name;
			if (*(short*)name != 0)
			{
				do
				{
					end = (char*)((IntPtr)end + 2);
				}
				while (*(short*)end != 0);
			}
			// Length in chars, taken from the byte distance; a three-char name ends 6 bytes on and
			// gives 3.
			uint length = (uint)((long)end - (long)name >> 1);
			Module1.AssignStringChars((std.wstring*)((IntPtr)pBuffer + 4), name, length);
			int isFile;
			if (*(byte*)((IntPtr)afi + 4312) == 0)
			{
				isFile = 1;
			}
			else
			{
				isFile = 0;
			}
			*(int*)pBuffer = isFile;
		}

		/// <summary>
		/// Orders two AF_FileInfo records by the wide name at offset 8, comparing chars as signed
		/// 16-bit values. It returns true only when left sorts after right. Example: "b" against
		/// "a" is true, "ab" against "a" is true because 'b' beats the terminator, and equal names
		/// give false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool CompareFileInfo(AF_FileInfoComp* self, AF_FileInfo* left, AF_FileInfo* right)
		{
			short* leftName = (short*)((IntPtr)left + 8);
			short* rightName = (short*)((IntPtr)right + 8);
			short leftChar = *leftName;
			short rightChar = *rightName;
			while (leftChar >= rightChar)
			{
				if (leftChar > rightChar)
				{
					return true;
				}
				// Reached only when both chars are equal, so a zero here means both names ended
				// together.
				if (leftChar == 0)
				{
					return false;
				}
				leftName++;
				rightName++;
				leftChar = *leftName;
				rightChar = *rightName;
			}
			// The loop exits with left smaller at the first difference, which also gives false.
			return false;
		}

		/// <summary>
		/// CallaRix keeps its last error in the int at offset 4. SetDriveLastError writes it and
		/// DriveCopyFile overwrites it.
		/// </summary>
		internal unsafe static uint GetDriveLastError(CallaRix* self)
		{
			return (uint)(*(int*)((IntPtr)self + 4));
		}

		[return: MarshalAs(UnmanagedType.U2)]
		internal unsafe static char GetDriveSeparator(CallaRix* self)
		{
			return '\\';
		}

		/// <summary>
		/// Writing only when the value changes gives the same result as an unconditional store.
		/// </summary>
		internal unsafe static void SetDriveLastError(CallaRix* self, uint dwErrNo)
		{
			if ((int)dwErrNo != *(int*)((IntPtr)self + 4))
			{
				*(int*)((IntPtr)self + 4) = (int)dwErrNo;
			}
		}

		/// <summary>
		/// Releases only the wstring at offset 4; the int flag at offset 0 keeps its value.
		/// </summary>
		internal unsafe static void DestroyPathBuffer(_path_buffer* self)
		{
			std.wstring* path = (std.wstring*)((IntPtr)self + 4);
			if (8 <= *(int*)((IntPtr)path + 20))
			{
				Module1.delete((void*)*(int*)path);
			}
			*(int*)((IntPtr)path + 20) = 7;
			*(int*)((IntPtr)path + 16) = 0;
			*(short*)path = 0;
		}

		/// <summary>
		/// Always fails: it stores -12003 in the last-error field read by GetDriveLastError and
		/// returns false without touching dest or src.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool DriveCopyFile(CallaRix* self, char* dest, char* src)
		{
			*(int*)((IntPtr)self + 4) = -12003;
			return false;
		}

		/// <summary>
		/// Progress callback that returns 0 whatever the totals or user data.
		/// </summary>
		internal unsafe static int NullProgressCallback(long nTotal, long nDone, void* pUserData)
		{
			return 0;
		}

		internal unsafe static ATL.CStringT* TrimRightChar(ATL.CStringT* self, [MarshalAs(UnmanagedType.U2)] char chTarget)
		{
			int start = *(int*)self;
			char* cursor = (char*)start;
			char* trailStart = null;
			ushort current = *(ushort*)cursor;
			if (current != 0)
			{
				do
				{
					if (current == chTarget)
					{
						// trailStart holds the start of the current run of chTarget, and any other
						// char clears it. After the loop it is non-null only when the string ends
						// in such a run.
						if (trailStart == null)
						{
							trailStart = cursor;
						}
					}
					else
					{
						trailStart = null;
					}
					cursor = (char*)((IntPtr)cursor + 2);
					current = *(ushort*)cursor;
				}
				while (current != 0);
				if (trailStart != null)
				{
					// Truncates at the start of the run, measured in chars. Example: "ab//" with
					// '/' keeps "ab" (length 2), "a/b" is left as it is, and "//" becomes empty.
					// An empty string never reaches here.
					Module1.SetLength((ATL.CSimpleStringT*)self, (int)((long)trailStart - start >> 1));
				}
			}
			return self;
		}

		/// <summary>
		/// The first field of a CSimpleStringT is the char pointer. Its CStringData header lies 16
		/// bytes before it, which is where GetBuffer and PrepareWrite read.
		/// </summary>
		internal unsafe static char* GetStringPointer(ATL.CSimpleStringT* self)
		{
			return (char*)*(int*)self;
		}

		/// <summary>
		/// Frees the storage without destroying the elements one by one, then sets first, last and
		/// end (offsets 0, 4 and 8) to 0. The vector then reads as empty, and a second call frees
		/// nothing.
		/// </summary>
		internal unsafe static void TidyFileInfoVector(std.AF_FileInfo_vector* self)
		{
			if (*(int*)self != 0)
			{
				Module1.OrphanAll((std._Container_base0*)self);
				Module1.delete((void*)*(int*)self);
			}
			*(int*)self = 0;
			*(int*)((IntPtr)self + 4) = 0;
			*(int*)((IntPtr)self + 8) = 0;
		}

		/// <summary>
		/// _Val may point into this vector's own storage. The element's index is taken before
		/// ReservePathBuffers can reallocate, and the source address is then rebuilt from the new
		/// base, so pushing an element of the same vector copies valid data.
		/// </summary>
		internal unsafe static void PushPathBuffer(std.path_buffer_vector* self, _path_buffer* _Val)
		{
			// last marks the end of the used elements. inside is true when _Val lies in [first,
			// last).
			uint last = (uint)(*(int*)((IntPtr)self + 4));
			bool inside = !((uint)_Val >= last) && !((uint)(*(int*)self) > (uint)_Val);
			if (inside)
			{
				// Index in 32-byte elements. Example: _Val at first+64 gives index 2, and after
				// any grow the source is rebuilt as newfirst+64.
				uint index = (uint)((int)_Val - *(int*)self >> 5);
				// last equal to end (offset 8) means no slot is spare, so the storage grows by one
				// before anything is built.
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReservePathBuffers(self, 1u);
				}
				// Builds at last from the rebuilt source. last moves on by 32 only after this
				// returns, so a throw leaves the size unchanged.
				Module1.ConstructPathBufferFromElement((std.path_buffer_allocator*)((IntPtr)self + 12), *(int*)((IntPtr)self + 4), (int)(index * 32u) + *(int*)self);
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 32;
			}
			else
			{
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReservePathBuffers(self, 1u);
				}
				// A value outside the vector cannot move when ReservePathBuffers grows the
				// storage, so _Val is used as passed.
				Module1.ConstructPathBufferFromValue(*(int*)((IntPtr)self + 4), _Val);
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 32;
			}
		}

		/// <summary>
		/// A negative length is rejected through AtlThrow before any header is read.
		/// </summary>
		internal unsafe static char* GetBuffer(ATL.CSimpleStringT* self, int nMinBufferLength)
		{
			if (nMinBufferLength < 0)
			{
				Module1.AtlThrow(-2147024809);
			}
			// The header fields used here are the allocated length at +8 and the reference count
			// at +12.
			ATL.CStringData* data = (ATL.CStringData*)(*(int*)self - 16);
			// The OR is negative when either term is. A reference count above 1 makes 1 - refs
			// negative, and an allocation shorter than nMinBufferLength makes the second term
			// negative. Example: refs 1, alloc 100, min 50 gives 0 | 50, so the buffer is returned
			// as is.
			if ((1 - *(int*)((IntPtr)data + 12) | *(int*)((IntPtr)data + 8) - nMinBufferLength) < 0)
			{
				Module1.PrepareWrite(self, nMinBufferLength);
			}
			return (char*)*(int*)self;
		}

		/// <summary>
		/// The head node pointer is at offset 4 of the tree, and the root is the head's parent
		/// link, at offset 4 inside the head.
		/// </summary>
		internal unsafe static std.map_tree_nod._Node** GetTreeRoot(std.map_tree* self)
		{
			return (std.map_tree_nod._Node**)(*(int*)((IntPtr)self + 4) + 4);
		}

		/// <summary>
		/// Frees only the head node, whose pointer is at offset 4; EraseTree frees the other nodes.
		/// </summary>
		internal unsafe static void FreeTreeHead(std.map_tree_val* self)
		{
			Module1.delete((void*)*(int*)((IntPtr)self + 4));
		}

		/// <summary>
		/// Map nodes keep left, parent and right links at 0, 4 and 8, then the inline value, with
		/// the color byte at 4432 and the nil flag at 4433. NodeLeft, NodeParent and NodeRight
		/// return the addresses of those links.
		/// </summary>
		internal unsafe static sbyte* NodeColor(std.map_tree_nod._Node* _Pnode)
		{
			return (sbyte*)((IntPtr)_Pnode + 4432);
		}

		internal unsafe static sbyte* NodeIsNil(std.map_tree_nod._Node* _Pnode)
		{
			return (sbyte*)((IntPtr)_Pnode + 4433);
		}

		internal unsafe static std.map_tree_nod._Node** NodeLeft(std.map_tree_nod._Node* _Pnode)
		{
			return (std.map_tree_nod._Node**)(_Pnode);
		}

		internal unsafe static std.map_tree_nod._Node** NodeParent(std.map_tree_nod._Node* _Pnode)
		{
			return (std.map_tree_nod._Node**)((IntPtr)_Pnode + 4);
		}

		internal unsafe static std.map_tree_nod._Node** NodeRight(std.map_tree_nod._Node* _Pnode)
		{
			return (std.map_tree_nod._Node**)((IntPtr)_Pnode + 8);
		}

		/// <summary>
		/// count is ignored because each node is its own allocation.
		/// </summary>
		internal unsafe static void DeallocateNode(std.map_node_allocator* self, std.map_tree_nod._Node* _Ptr, uint count)
		{
			Module1.delete(_Ptr);
		}

		internal static void ThrowOutOfMemory()
		{
			Module1.AtlThrow(-2147024882);
		}

		/// <summary>
		/// Makes the buffer writable for at least nLength chars, and never for fewer chars than its
		/// current text.
		/// </summary>
		internal unsafe static void PrepareWrite(ATL.CSimpleStringT* self, int nLength)
		{
			ATL.CStringData* data = (ATL.CStringData*)(*(int*)self - 16);
			// The data length at +4 raises nLength, so forking a shared string never cuts its
			// text.
			int dataLength = *(int*)((IntPtr)data + 4);
			if (dataLength > nLength)
			{
				nLength = dataLength;
			}
			// A shared buffer is always copied out (Fork) before writing, even when it is large
			// enough, so other holders keep their text.
			if (*(int*)((IntPtr)data + 12) > 1)
			{
				Module1.Fork(self, nLength);
			}
			else
			{
				int allocLength = *(int*)((IntPtr)data + 8);
				// An unshared buffer grows to 1.5 times its allocation up to 1073741824 chars, and
				// beyond that by 1048576 per step, but never to less than nLength. Example: alloc
				// 100 needing 120 becomes 150, and needing 200 becomes 200.
				if (allocLength < nLength)
				{
					int newLength = allocLength;
					if (newLength > 1073741824)
					{
						newLength += 1048576;
					}
					else
					{
						newLength = newLength / 2 + newLength;
					}
					if (newLength < nLength)
					{
						newLength = nLength;
					}
					Module1.Reallocate(self, newLength);
				}
			}
		}

		/// <summary>
		/// True when _Ptr points at one of the string's current chars, in [start, start + size).
		/// Null and the terminator slot both count as outside.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsInsideString(std.wstring* self, char* _Ptr)
		{
			if (_Ptr != null)
			{
				char* buffer;
				char* start;
				uint capacity = (uint)(*(int*)((IntPtr)self + 20));
				if (8u <= capacity)
				{
					start = (char*)*(int*)self;
				}
				else
				{
					start = (char*)self;
				}
				if ((uint)_Ptr >= (uint)start)
				{
					if (8u <= capacity)
					{
						buffer = (char*)*(int*)self;
					}
					else
					{
						buffer = (char*)self;
					}
					// size * 2 converts chars to bytes. Example: size 3 at start S accepts S, S+2
					// and S+4 but not S+6.
					if ((uint)(*(int*)((IntPtr)self + 16) * 2 + (int)buffer) > (uint)_Ptr)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// count is ignored; the whole block goes back to delete.
		/// </summary>
		internal unsafe static void DeallocatePathBuffers(std.path_buffer_allocator* self, _path_buffer* _Ptr, uint count)
		{
			Module1.delete(_Ptr);
		}

		/// <summary>
		/// Deletes every node below _Rootnode. It recurses into each right subtree, then follows
		/// the left link in the loop and deletes the node it came from. It stops at a node whose
		/// nil flag at offset 4433 is set, so the head node is never freed here.
		/// </summary>
		internal unsafe static void EraseTree(std.map_tree* self, std.map_tree_nod._Node* _Rootnode)
		{
			std.map_tree_nod._Node* node = _Rootnode;
			if (*(sbyte*)((IntPtr)_Rootnode + 4433) == 0)
			{
				do
				{
					Module1.EraseTree(self, (std.map_tree_nod._Node*)*(int*)((IntPtr)node + 8));
					node = (std.map_tree_nod._Node*)*(int*)node;
					Module1.delete(_Rootnode);
					_Rootnode = node;
				}
				while (*(sbyte*)((IntPtr)node + 4433) == 0);
			}
		}

		internal unsafe static void SwapBytes(sbyte* _Left, sbyte* _Right)
		{
			sbyte saved = *_Left;
			*_Left = *_Right;
			*_Right = saved;
		}

		/// <summary>
		/// Passes the allocator stored at offset 12 and a default tag to
		/// UninitializedMovePathBuffers, and returns what that call returns.
		/// </summary>
		internal unsafe static _path_buffer* MovePathBuffers(std.path_buffer_vector* self, _path_buffer* _First, _path_buffer* _Last, _path_buffer* _Ptr)
		{
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			return Module1.UninitializedMovePathBuffers(_First, _Last, _Ptr, (std.path_buffer_allocator*)((IntPtr)self + 12), 0, tag);
		}

		/// <summary>
		/// Elements are 32 bytes apart. Each has only its wstring at offset 4 reset, as in
		/// DestroyPathBuffer, and an empty range does nothing.
		/// </summary>
		internal unsafe static void DestroyPathBufferRange(_path_buffer* _First, _path_buffer* _Last, std.path_buffer_allocator* _Al, std._Nonscalar_ptr_iterator_tag tag)
		{
			if (_First != _Last)
			{
				do
				{
					std.wstring* path = (std.wstring*)((IntPtr)_First + 4);
					if (8 <= *(int*)((IntPtr)path + 20))
					{
						Module1.delete((void*)*(int*)path);
					}
					*(int*)((IntPtr)path + 20) = 7;
					*(int*)((IntPtr)path + 16) = 0;
					*(short*)path = 0;
					_First = (_path_buffer*)((IntPtr)_First + 32);
				}
				while (_First != _Last);
			}
		}

		internal unsafe static void DestroyPathBufferAt(std.path_buffer_allocator* _Alval, _path_buffer* _Pdest)
		{
			std.wstring* path = (std.wstring*)((IntPtr)_Pdest + 4);
			if (8 <= *(int*)((IntPtr)path + 20))
			{
				Module1.delete((void*)*(int*)path);
			}
			*(int*)((IntPtr)path + 20) = 7;
			*(int*)((IntPtr)path + 16) = 0;
			*(short*)path = 0;
		}

		internal unsafe static void ConstructPathBuffer(std.path_buffer_allocator* _Alval, _path_buffer* _Pdest, _path_buffer* _Src)
		{
			Module1.CopyConstructPathBuffer(_Alval, _Pdest, _Src);
		}

		/// <summary>
		/// Placement form. The finally blocks call it when construction into an existing slot did
		/// not finish; there is nothing to free, so it does nothing.
		/// </summary>
		internal unsafe static void delete(void* pointer, void* place)
		{
		}

		/// <summary>
		/// nSrcLength -1 means "up to and including the terminator". Example: "abc" copies 4 chars.
		/// wmemcpy_s errno results are mapped to HRESULTs through AtlThrow.
		/// </summary>
		internal unsafe static void CopyCharsChecked(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
		{
			if (nSrcLength == -1)
			{
				char* end = pszSrc;
				if (*(short*)pszSrc != 0)
				{
					do
					{
						end = (char*)((IntPtr)end + 2);
					}
					while (*(short*)end != 0);
				}
				// The +1 counts the terminator, so the copy includes it.
				nSrcLength = (int)(((long)end - (long)pszSrc >> 1) + 1);
			}
			// Results 0 and 80 return quietly. Every other result reaches AtlThrow with the
			// HRESULT chosen by its case.
			switch (Module1.wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength))
			{
			case 0:
			case 80:
				return;
			case 12:
				Module1.AtlThrow(-2147024882);
				Module1.AtlThrow(-2147024809);
				Module1.AtlThrow(-2147467259);
				return;
			case 22:
			case 34:
				Module1.AtlThrow(-2147024809);
				Module1.AtlThrow(-2147467259);
				return;
			default:
				Module1.AtlThrow(-2147467259);
				return;
			}
		}

		internal unsafe static COnlineClientlog* ConstructLog(COnlineClientlog* self)
		{
			*(int*)self = 0;
			return self;
		}

		/// <summary>
		/// Closes the handle unless it is -1, but unlike CloseLog it does not reset the field.
		/// </summary>
		internal unsafe static void DestroyLog(COnlineClientlog* self)
		{
			uint handle = (uint)(*(int*)self);
			if (handle != uint.MaxValue)
			{
				Module1.CloseHandle((void*)handle);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool OpenLog(COnlineClientlog* self, char* pszPath)
		{
			// The handle is stored even when CreateFileW fails. After a failure the field holds
			// -1, so CloseLog and DestroyLog skip it. The access, share and creation arguments are
			// fixed values.
			void* handle = Module1.CreateFileW(pszPath, 3221225472u, 3u, null, 4u, 0u, null);
			*(int*)self = (int)handle;
			return (int)handle != -1;
		}

		internal unsafe static void CloseLog(COnlineClientlog* self)
		{
			uint handle = (uint)(*(int*)self);
			if (handle != uint.MaxValue)
			{
				Module1.CloseHandle((void*)handle);
			}
			*(int*)self = -1;
		}

		/// <summary>
		/// Sets the int at offset 12, which CancelProgressCallback returns when it is given this
		/// client as pUserData.
		/// </summary>
		internal unsafe static void CancelClient(COnlineClient* self)
		{
			*(int*)((IntPtr)self + 12) = 1;
		}

		/// <summary>
		/// Offset 4 holds the interface type. IsUserRegistered treats type 1 as meaning that offset
		/// 0 points at a CSkyDrive.
		/// </summary>
		internal unsafe static OnlineInterfaceType GetInterfaceType(COnlineClient* self)
		{
			return (OnlineInterfaceType)(*(int*)((IntPtr)self + 4));
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool Login(COnlineClient* self, char* username, char* pwd)
		{
			// Succeeds only when AF_Login returns 0; any other value is reduced to false.
			return Module1.AF_Login(username, pwd) == 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool ReadRemoteFile(COnlineClient* self, char* pFileID, byte* pBuff, int nBytesToRead, int* nBytesRead)
		{
			// The count is written even when it is 0 or negative, but only a positive count gives
			// true.
			int read = Module1.AF_ReadFile(pFileID, pBuff, nBytesToRead);
			*nBytesRead = read;
			return 0 < read;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool CloseRemoteFile(COnlineClient* self, char* pFileID)
		{
			// Succeeds only when AF_CloseFile returns 0.
			return 0 == Module1.AF_CloseFile(pFileID);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool CopyRemoteFile(COnlineClient* self, char* pSrcPathName, char* pDestPath, [MarshalAs(UnmanagedType.U1)] bool bOverWrite)
		{
			return false;
		}

		internal unsafe static long SetRemoteFilePointer(COnlineClient* self, char* pFileID, long nDist)
		{
			return Module1.AF_SetFilePointer(pFileID, nDist);
		}

		internal unsafe static long GetRemoteFilePointer(COnlineClient* self, char* pFileID)
		{
			return Module1.AF_GetFilePointer(pFileID);
		}

		internal unsafe static void ListPaths(COnlineClient* self, std.path_list* pathlist)
		{
		}

		/// <summary>
		/// Reads the int at offset 12 of pUserData, which is the flag CancelClient sets. With a
		/// COnlineClient as user data, it returns 1 once CancelClient has run. pUserData must point
		/// at memory at least 16 bytes long.
		/// </summary>
		internal unsafe static int CancelProgressCallback(long nTotal, long nDone, void* pUserData)
		{
			return *(int*)((IntPtr)pUserData + 12);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool TransferFile(COnlineClient* self, char* localpath, char* remotepath)
		{
			return false;
		}

		internal unsafe static int GetClientState(COnlineClient* self)
		{
			return 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsUserRegistered(COnlineClient* self, char* username)
		{
			// Interface type 1 means the int at offset 0 is a CSkyDrive pointer. Any other type
			// reports false without making a query.
			if (*(int*)((IntPtr)self + 4) == 1)
			{
				return Module1.IsRegistered((CSkyDrive*)*(int*)self, username);
			}
			return false;
		}

		/// <summary>
		/// Compares _Count 16-bit units as unsigned values and returns -1 or 1 at the first
		/// difference, or 0 if all of them match. Example: "abc" against "abd" gives -1 with count
		/// 3 and 0 with count 2.
		/// </summary>
		internal unsafe static int CompareChars(char* _First1, char* _First2, uint _Count)
		{
			ushort* left = (ushort*)_First1;
			ushort* right = (ushort*)_First2;
			for (uint remaining = _Count; 0u < remaining; remaining--)
			{
				if (*left != *right)
				{
					int result = -1;
					if (*left >= *right)
					{
						result = -result;
					}
					return result;
				}
				left++;
				right++;
			}
			return 0;
		}

		internal unsafe static node_type GetPathNodeType(PathNode* self)
		{
			return node_type.file;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool PathNodeHasChildren(PathNode* self)
		{
			return false;
		}

		internal unsafe static node_type GetDirectoryNodeType(DirectoryNode* self)
		{
			return node_type.directory;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool DirectoryNodeHasChildren(DirectoryNode* self)
		{
			// A directory reports children when the int at offset 28 is nonzero.
			return *(int*)((IntPtr)self + 28) != 0;
		}

		internal unsafe static CPathSearcher2* ConstructPathSearcher(CPathSearcher2* self)
		{
			// The searcher ends up as a root pointer at offset 0, char 47 ('/') at offset 4 and a
			// zero byte at offset 6. The root is built in a 36-byte DirectoryNode block.
			DirectoryNode* node = (DirectoryNode*)(Module1.@new(36u));
			bool constructed = false;
			DirectoryNode* root;
			try
			{
				if (node != null)
				{
					root = Module1.ConstructDirectoryNode(node);
				}
				else
				{
					root = null;
				}
				constructed = true;
			}
			finally
			{
				// If ConstructDirectoryNode throws, constructed is still false, so the raw block
				// is freed before the exception leaves. A null from @new skips construction and
				// leaves root null.
				if (!constructed)
				{
					Module1.delete(node);
				}
			}
			*(int*)self = (int)root;
			*(short*)((IntPtr)self + 4) = 47;
			*(sbyte*)((IntPtr)self + 6) = 0;
			return self;
		}

		/// <summary>
		/// There is no bounds check, so _Off must be at most the size; _Off equal to the size gives
		/// the terminator's address.
		/// </summary>
		internal unsafe static char* StringAt(std.wstring* self, uint _Off)
		{
			char* buffer;
			if (8 <= *(int*)((IntPtr)self + 20))
			{
				buffer = (char*)*(int*)self;
			}
			else
			{
				buffer = (char*)self;
			}
			return (char*)((long)((uint)(2 * _Off)) + (long)buffer);
		}

		/// <summary>
		/// Frees only the pointer array; the DirectoryNode objects it points to are not deleted
		/// here.
		/// </summary>
		internal unsafe static void TidyDirectoryVector(std.DirectoryNode_ptr_vector* self)
		{
			if (*(int*)self != 0)
			{
				Module1.OrphanAll((std._Container_base0*)self);
				Module1.delete((void*)*(int*)self);
			}
			*(int*)self = 0;
			*(int*)((IntPtr)self + 4) = 0;
			*(int*)((IntPtr)self + 8) = 0;
		}

		/// <summary>
		/// Same aliasing rule as PushPathBuffer, for an array of 4-byte pointers: the index is kept
		/// across the grow in ReserveDirectoryNodes and the source is re-read from the new base.
		/// </summary>
		internal unsafe static void PushDirectoryNode(std.DirectoryNode_ptr_vector* self, DirectoryNode** _Val)
		{
			uint last = (uint)(*(int*)((IntPtr)self + 4));
			bool inside = !((uint)_Val >= last) && !((uint)(*(int*)self) > (uint)_Val);
			if (inside)
			{
				// Index in 4-byte slots. Example: _Val at first+12 gives index 3, and the source
				// is read again at newfirst+12 after any grow.
				int index = (int)_Val - *(int*)self >> 2;
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReserveDirectoryNodes(self, 1u);
				}
				// Rebuilt from the possibly new base. The slot is the current last, which after
				// the reserve lies in spare capacity.
				DirectoryNode** source = (DirectoryNode**)(index * 4 + *(int*)self);
				DirectoryNode** slot = (DirectoryNode**)*(int*)((IntPtr)self + 4);
				bool constructed = false;
				try
				{
					if (slot != null)
					{
						*(int*)slot = *(int*)source;
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(slot, slot);
					}
				}
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 4;
			}
			else
			{
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReserveDirectoryNodes(self, 1u);
				}
				void* slot = (void*)*(int*)((IntPtr)self + 4);
				bool constructed = false;
				try
				{
					if (slot != null)
					{
						*(int*)slot = *(int*)_Val;
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(slot, slot);
					}
				}
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 4;
			}
		}

		/// <summary>
		/// Same aliasing rule for 28-byte strings. Each new slot is set to the empty inline state
		/// before MoveAssignString moves the text in.
		/// </summary>
		internal unsafe static void PushString(std.wstring_vector* self, std.wstring* _Val)
		{
			uint last = (uint)(*(int*)((IntPtr)self + 4));
			bool inside = !((uint)_Val >= last) && !((uint)(*(int*)self) > (uint)_Val);
			if (inside)
			{
				// Index in 28-byte strings; _Val at first+56 gives index 2.
				int index = ((int)_Val - *(int*)self) / 28;
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReserveStrings(self, 1u);
				}
				// The source is recomputed after ReserveStrings because growing may have moved the
				// element _Val pointed at.
				std.wstring* source = (std.wstring*)(index * 28 + *(int*)self);
				std.wstring* slot = (std.wstring*)*(int*)((IntPtr)self + 4);
				bool constructed = false;
				try
				{
					if (slot != null)
					{
						*(int*)((IntPtr)slot + 20) = 7;
						*(int*)((IntPtr)slot + 16) = 0;
						*(short*)slot = 0;
						// After the move the source element is left empty, because
						// MoveAssignString moves the text rather than copying it.
						Module1.MoveAssignString(slot, source);
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(slot, slot);
					}
				}
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 28;
			}
			else
			{
				if ((int)last == *(int*)((IntPtr)self + 8))
				{
					Module1.ReserveStrings(self, 1u);
				}
				std.wstring* slot = (std.wstring*)*(int*)((IntPtr)self + 4);
				bool constructed = false;
				try
				{
					if (slot != null)
					{
						*(int*)((IntPtr)slot + 20) = 7;
						*(int*)((IntPtr)slot + 16) = 0;
						*(short*)slot = 0;
						Module1.MoveAssignString(slot, _Val);
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(slot, slot);
					}
				}
				*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 28;
			}
		}

		internal unsafe static void DestroyStringVector(std.wstring_vector* self)
		{
			Module1.TidyStringVector(self);
		}

		/// <summary>
		/// Finds the first place where the _Count chars at _Ptr occur, starting at char _Off. It
		/// returns that char index, or uint.MaxValue when there is none. An empty pattern matches
		/// at _Off whenever _Off is at most the size.
		/// </summary>
		internal unsafe static uint FindInString(std.wstring* self, char* _Ptr, uint _Off, uint _Count)
		{
			if (_Count == 0 && _Off <= (uint)(*(int*)((IntPtr)self + 16)))
			{
				return _Off;
			}
			uint size = (uint)(*(int*)((IntPtr)self + 16));
			if (_Off < size)
			{
				uint remaining = size - _Off;
				if (_Count <= remaining)
				{
					// remaining becomes the number of start positions that still leave room for
					// the whole pattern. Example: size 5, _Off 1 and _Count 2 give 4, then 3
					// (positions 1, 2 and 3).
					remaining = 1u - _Count + remaining;
					uint capacity = (uint)(*(int*)((IntPtr)self + 20));
					char* buffer;
					if (8u <= capacity)
					{
						buffer = (char*)*(int*)self;
					}
					else
					{
						buffer = (char*)self;
					}
					char* searchFrom = (char*)((long)((uint)(2 * _Off)) + (long)buffer);
					while (remaining != 0u)
					{
						// Scans at most remaining positions for the pattern's first char, and
						// returns uint.MaxValue if it runs out.
						uint left = remaining;
						char* match = searchFrom;
						ushort firstChar = *(ushort*)_Ptr;
						while (*(ushort*)match != firstChar)
						{
							match = (char*)((IntPtr)match + 2);
							left--;
							if (left == 0u)
							{
								return uint.MaxValue;
							}
						}
						if (match == null)
						{
							return uint.MaxValue;
						}
						// Only a first-char hit is compared in full. Example: "abcab" searched for
						// "ab" from 1 skips "b" and "c", finds "a" at 3, matches in full and
						// returns 3.
						if (Module1.CompareChars(match, _Ptr, _Count) == 0)
						{
							char* start;
							if (8u <= capacity)
							{
								start = (char*)*(int*)self;
							}
							else
							{
								start = (char*)self;
							}
							return (uint)(int)((long)match - (long)start >> 1);
						}
						// After a failed compare, the positions used up, including the hit itself,
						// are taken off remaining, and the search resumes one char after the hit.
						remaining = (uint)(-1 - (int)((long)match - (long)searchFrom >> 1) + (int)remaining);
						searchFrom = (char*)((IntPtr)match + 2);
					}
				}
			}
			return uint.MaxValue;
		}

		/// <summary>
		/// Same walk as EraseTree, for set nodes. Their value is small, so the nil flag sits at
		/// offset 17 and the color byte at 16.
		/// </summary>
		internal unsafe static void EraseSetTree(std.set_tree* self, std.set_tree_nod._Node* _Rootnode)
		{
			std.set_tree_nod._Node* node = _Rootnode;
			if (*(sbyte*)((IntPtr)_Rootnode + 17) == 0)
			{
				do
				{
					Module1.EraseSetTree(self, (std.set_tree_nod._Node*)*(int*)((IntPtr)node + 8));
					node = (std.set_tree_nod._Node*)*(int*)node;
					Module1.delete(_Rootnode);
					_Rootnode = node;
				}
				while (*(sbyte*)((IntPtr)node + 17) == 0);
			}
		}

		/// <summary>
		/// The head pointer is at offset 4, and the root is the head's parent link.
		/// </summary>
		internal unsafe static std.set_tree_nod._Node** GetSetRoot(std.set_tree* self)
		{
			return (std.set_tree_nod._Node**)(*(int*)((IntPtr)self + 4) + 4);
		}

		internal unsafe static void FreeSetHead(std.set_tree_val* self)
		{
			Module1.delete((void*)*(int*)((IntPtr)self + 4));
		}

		/// <summary>
		/// Unlike TidyFileInfoVector, this releases each 28-byte string first, so heap text buffers
		/// are freed, and then frees the array. The three pointers end at 0.
		/// </summary>
		internal unsafe static void TidyStringVector(std.wstring_vector* self)
		{
			if (*(int*)self != 0)
			{
				Module1.OrphanAll((std._Container_base0*)self);
				std.wstring* end = (std.wstring*)*(int*)((IntPtr)self + 4);
				std.wstring* item = (std.wstring*)*(int*)self;
				if (item != end)
				{
					do
					{
						if (8 <= *(int*)((IntPtr)item + 20))
						{
							Module1.delete((void*)*(int*)item);
						}
						*(int*)((IntPtr)item + 20) = 7;
						*(int*)((IntPtr)item + 16) = 0;
						*(short*)item = 0;
						item = (std.wstring*)((IntPtr)item + 28);
					}
					while (item != end);
				}
				Module1.delete((void*)*(int*)self);
			}
			*(int*)self = 0;
			*(int*)((IntPtr)self + 4) = 0;
			*(int*)((IntPtr)self + 8) = 0;
		}

		/// <summary>
		/// Overwrites _Count chars from _Off with _Ch without changing the size or the terminator,
		/// so the range must already lie within the string. _Count 1 takes a direct store, and
		/// _Count 0 writes nothing.
		/// </summary>
		internal unsafe static void FillChars(std.wstring* self, uint _Off, uint _Count, [MarshalAs(UnmanagedType.U2)] char _Ch)
		{
			if (_Count == 1)
			{
				char* buffer;
				if (8 <= *(int*)((IntPtr)self + 20))
				{
					buffer = (char*)*(int*)self;
				}
				else
				{
					buffer = (char*)self;
				}
				*(char*)((long)((uint)(2 * _Off)) + (long)buffer) = _Ch;
			}
			else
			{
				char* buffer;
				if (8 <= *(int*)((IntPtr)self + 20))
				{
					buffer = (char*)*(int*)self;
				}
				else
				{
					buffer = (char*)self;
				}
				uint remaining = _Count;
				char* cursor = (char*)((long)((uint)(2 * _Off)) + (long)buffer);
				if (0u < _Count)
				{
					do
					{
						*cursor = _Ch;
						cursor = (char*)((IntPtr)cursor + 2);
						remaining--;
					}
					while (remaining > 0);
				}
			}
		}

		/// <summary>
		/// Set nodes keep left, parent and right links at 0, 4 and 8, the color byte at 16 and the
		/// nil flag at 17.
		/// </summary>
		internal unsafe static sbyte* SetNodeIsNil(std.set_tree_nod._Node* _Pnode)
		{
			return (sbyte*)((IntPtr)_Pnode + 17);
		}

		internal unsafe static std.set_tree_nod._Node** SetNodeLeft(std.set_tree_nod._Node* _Pnode)
		{
			return (std.set_tree_nod._Node**)(_Pnode);
		}

		internal unsafe static std.set_tree_nod._Node** SetNodeParent(std.set_tree_nod._Node* _Pnode)
		{
			return (std.set_tree_nod._Node**)((IntPtr)_Pnode + 4);
		}

		internal unsafe static std.set_tree_nod._Node** SetNodeRight(std.set_tree_nod._Node* _Pnode)
		{
			return (std.set_tree_nod._Node**)((IntPtr)_Pnode + 8);
		}

		internal unsafe static void DeallocateSetNode(std.set_node_allocator* self, std.set_tree_nod._Node* _Ptr, uint count)
		{
			Module1.delete(_Ptr);
		}

		internal unsafe static void DeallocateDirectoryNodes(std.DirectoryNode_ptr_allocator* self, DirectoryNode** _Ptr, uint count)
		{
			Module1.delete(_Ptr);
		}

		/// <summary>
		/// Releases each 28-byte string in [_First, _Last) without freeing the array; an empty
		/// range does nothing.
		/// </summary>
		internal unsafe static void DestroyStringRange(std.wstring_vector* self, std.wstring* _First, std.wstring* _Last)
		{
			std.wstring* item = _First;
			if (_First != _Last)
			{
				do
				{
					if (8 <= *(int*)((IntPtr)item + 20))
					{
						Module1.delete((void*)*(int*)item);
					}
					*(int*)((IntPtr)item + 20) = 7;
					*(int*)((IntPtr)item + 16) = 0;
					*(short*)item = 0;
					item = (std.wstring*)((IntPtr)item + 28);
				}
				while (item != _Last);
			}
		}

		internal unsafe static void DeallocateStrings(std.wstring_allocator* self, std.wstring* _Ptr, uint count)
		{
			Module1.delete(_Ptr);
		}

		internal unsafe static sbyte* SetNodeColor(std.set_tree_nod._Node* _Pnode)
		{
			return (sbyte*)((IntPtr)_Pnode + 16);
		}

		/// <summary>
		/// The target is set to the empty inline state (capacity 7, size 0, first char 0) before
		/// MoveAssignString runs. MoveAssignString frees the target's buffer when capacity is 8 or
		/// more, so that field must never hold leftover memory.
		/// </summary>
		internal unsafe static void ConstructString(std.wstring_allocator* _Alval, std.wstring* _Pdest, std.wstring* _Src)
		{
			bool constructed = false;
			try
			{
				if (_Pdest != null)
				{
					*(int*)((IntPtr)_Pdest + 20) = 7;
					*(int*)((IntPtr)_Pdest + 16) = 0;
					*(short*)_Pdest = 0;
					Module1.MoveAssignString(_Pdest, _Src);
				}
				constructed = true;
			}
			finally
			{
				// Reached with constructed false only if MoveAssignString threw. The placement
				// delete then runs and frees nothing.
				if (!constructed)
				{
					Module1.delete(_Pdest, _Pdest);
				}
			}
		}

		/// <summary>
		/// Moves raw pointers with memmove and returns the end of the destination. Example: 3
		/// pointers are 12 bytes, and the result is _Ptr + 3.
		/// </summary>
		internal unsafe static DirectoryNode** MoveDirectoryNodes(std.DirectoryNode_ptr_vector* self, DirectoryNode** _First, DirectoryNode** _Last, DirectoryNode** _Ptr)
		{
			uint byteCount = (uint)(int)((((long)_Last - (long)_First) >> 2) * 4);
			return (DirectoryNode**)((IntPtr)Module1.memmove(_Ptr, _First, byteCount) + (int)byteCount);
		}

		internal unsafe static std.wstring* MoveStrings(std.wstring_vector* self, std.wstring* _First, std.wstring* _Last, std.wstring* _Ptr)
		{
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			return Module1.UninitializedMoveStrings(_First, _Last, _Ptr, (std.wstring_allocator*)((IntPtr)self + 12), 0, tag);
		}

		/// <summary>
		/// A move, not a copy. A heap buffer is taken over by pointer and _Right is left as an empty
		/// inline string, so a caller must not use _Right's old text afterwards. Assigning a string
		/// to itself does nothing.
		/// </summary>
		internal unsafe static std.wstring* MoveAssignString(std.wstring* self, std.wstring* _Right)
		{
			if (self != _Right)
			{
				// self's own heap buffer is released first, because its pointer field is about to
				// be overwritten.
				if (8 <= *(int*)((IntPtr)self + 20))
				{
					Module1.delete((void*)*(int*)self);
				}
				*(int*)((IntPtr)self + 20) = 7;
				*(int*)((IntPtr)self + 16) = 0;
				*(short*)self = 0;
				// An inline source (capacity below 8) is copied by value, terminator included, so
				// size 3 moves 8 bytes. A heap source hands its pointer over and has its field
				// zeroed, so the buffer keeps a single owner.
				if ((uint)(*(int*)((IntPtr)_Right + 20)) < 8)
				{
					Module1.memmove(self, _Right, (uint)((*(int*)((IntPtr)_Right + 16) + 1) * 2));
				}
				else
				{
					*(int*)self = *(int*)_Right;
					*(int*)_Right = 0;
				}
				*(int*)((IntPtr)self + 16) = *(int*)((IntPtr)_Right + 16);
				*(int*)((IntPtr)self + 20) = *(int*)((IntPtr)_Right + 20);
				*(int*)((IntPtr)_Right + 20) = 7;
				*(int*)((IntPtr)_Right + 16) = 0;
				*(short*)_Right = 0;
			}
			return self;
		}

		/// <summary>
		/// Copies one PathNode pointer into the slot, and skips the store when _Pdest is null.
		/// </summary>
		internal unsafe static void ConstructPathNode(std.PathNode_ptr_allocator* _Alval, PathNode** _Pdest, PathNode** _Src)
		{
			bool constructed = false;
			try
			{
				if (_Pdest != null)
				{
					*(int*)_Pdest = *(int*)_Src;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(_Pdest, _Pdest);
				}
			}
		}

		internal unsafe static void DestroyString(std.wstring_allocator* _Alval, std.wstring* _Pdest)
		{
			if (8 <= *(int*)((IntPtr)_Pdest + 20))
			{
				Module1.delete((void*)*(int*)_Pdest);
			}
			*(int*)((IntPtr)_Pdest + 20) = 7;
			*(int*)((IntPtr)_Pdest + 16) = 0;
			*(short*)_Pdest = 0;
		}

		/// <summary>
		/// CSkyDrive keeps its last error at offset 4 and the IsRegister result at 8. The API
		/// gcroot is at 12, pointers to the download and upload FolderItemInfo gcroots are at 24
		/// and 28, and an upload string gcroot is at 32, as the helpers below read them.
		/// </summary>
		internal unsafe static uint GetSkyDriveLastError(CSkyDrive* self)
		{
			return (uint)(*(int*)((IntPtr)self + 4));
		}

		[return: MarshalAs(UnmanagedType.U2)]
		internal unsafe static char GetSkyDriveSeparator(CSkyDrive* self)
		{
			return '\\';
		}

		internal unsafe static char* GetSkyDriveRoot(CSkyDrive* self)
		{
			return null;
		}

		internal unsafe static void SetSkyDriveLastError(CSkyDrive* self, uint dwErrNo)
		{
			if ((int)dwErrNo != *(int*)((IntPtr)self + 4))
			{
				*(int*)((IntPtr)self + 4) = (int)dwErrNo;
			}
		}

		internal unsafe static void CancelTransfers(CSkyDrive* self)
		{
			// The ints at 24 and 28 point to gcroots, not the gcroots themselves. Each cancel
			// passes the item's ResourceId, plus the string at 32 for uploads. The pointer is then
			// zeroed, so a second call does nothing.
			uint downloadItem = (uint)(*(int*)((IntPtr)self + 24));
			if (downloadItem != 0u)
			{
				Module1.GetApiConst((gcroot_SkyDriveAPI*)((IntPtr)self + 12)).CancelDownloadFile(Module1.GetFolderItemConst((gcroot_FolderItemInfo*)downloadItem).ResourceId);
				*(int*)((IntPtr)self + 24) = 0;
			}
			if (*(int*)((IntPtr)self + 28) != 0)
			{
				Module1.GetApiConst((gcroot_SkyDriveAPI*)((IntPtr)self + 12)).CancelUploadFile(Module1.GetFolderItemConst((gcroot_FolderItemInfo*)*(int*)((IntPtr)self + 28)).ResourceId, Module1.GetStringTarget((gcroot_String*)((IntPtr)self + 32)));
				*(int*)((IntPtr)self + 28) = 0;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool SkyDriveMakeDir(CSkyDrive* self, char* dir)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool SkyDriveCopy(CSkyDrive* self, char* dest, char* src)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool SkyDriveRename(CSkyDrive* self, char* newfilename, char* oldfilepath)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsRegistered(CSkyDrive* self, char* username)
		{
			// Marshals the name to a managed String and stores the raw IsRegister result at offset
			// 8. It reports true only for the value 1.
			String name = new String(username);
			int registered = Module1.GetApiConst((gcroot_SkyDriveAPI*)((IntPtr)self + 12)).IsRegister(name);
			*(int*)((IntPtr)self + 8) = registered;
			return 1 == registered;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool SkyDriveReady(CSkyDrive* self)
		{
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool CancelSkyDriveFile(CSkyDrive* self, long FileID)
		{
			// FileID is ignored; both pending transfers are cancelled.
			Module1.CancelTransfers(self);
			return true;
		}

		/// <summary>
		/// Frees the pointer block with free and zeroes the ints at 4, 8 and 12, where offset 8 is
		/// the count read by GetPointerCount. The objects the pointers refer to are not released.
		/// </summary>
		internal unsafe static void RemoveAllPointers(CStdPtrArray* self)
		{
			uint data = (uint)(*(int*)((IntPtr)self + 4));
			if (data != 0u)
			{
				Module1.free((void*)data);
			}
			*(int*)((IntPtr)self + 4) = 0;
			*(int*)((IntPtr)self + 12) = 0;
			*(int*)((IntPtr)self + 8) = 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsPointerArrayEmpty(CStdPtrArray* self)
		{
			return *(int*)((IntPtr)self + 8) == 0;
		}

		internal unsafe static int GetPointerCount(CStdPtrArray* self)
		{
			return *(int*)((IntPtr)self + 8);
		}

		internal unsafe static void** GetPointerData(CStdPtrArray* self)
		{
			return (void**)*(int*)((IntPtr)self + 4);
		}

		internal unsafe static char* GetStdStringBuffer(CStdString* self)
		{
			return (char*)*(int*)((IntPtr)self + 4);
		}

		/// <summary>
		/// CStdString holds its text pointer at offset 4 and an inline buffer at offset 8. A
		/// pointer that differs from the inline buffer is a separate block and is released with
		/// free.
		/// </summary>
		internal unsafe static void EmptyStdString(CStdString* self)
		{
			CStdString* inlineBuffer = (CStdString*)((IntPtr)self + 8);
			uint buffer = (uint)(*(int*)((IntPtr)self + 4));
			if ((int)buffer != (int)inlineBuffer)
			{
				Module1.free((void*)buffer);
			}
			*(int*)((IntPtr)self + 4) = (int)inlineBuffer;
			*(short*)inlineBuffer = 0;
		}

		internal unsafe static char* GetStdStringText(CStdString* self)
		{
			return (char*)*(int*)((IntPtr)self + 4);
		}

		internal unsafe static CStdString* AssignStdString(CStdString* self, CStdString* src)
		{
			Module1.AssignStdStringChars(self, (char*)*(int*)((IntPtr)src + 4), -1);
			return self;
		}

		internal unsafe static CStdString* AssignStdString(CStdString* self, char* pstr)
		{
			Module1.AssignStdStringChars(self, pstr, -1);
			return self;
		}

		internal unsafe static CStdString* AssignStdString(CStdString* self, [MarshalAs(UnmanagedType.U2)] char ch)
		{
			// Drops any separate buffer, then stores the char and a terminator in the inline
			// buffer at offsets 8 and 10, so the inline buffer holds at least two chars.
			CStdString* inlineBuffer = (CStdString*)((IntPtr)self + 8);
			uint buffer = (uint)(*(int*)((IntPtr)self + 4));
			if ((int)buffer != (int)inlineBuffer)
			{
				Module1.free((void*)buffer);
			}
			*(int*)((IntPtr)self + 4) = (int)inlineBuffer;
			*(char*)inlineBuffer = ch;
			*(short*)((IntPtr)self + 10) = 0;
			return self;
		}

		internal unsafe static CStdString* AppendStdString(CStdString* self, CStdString* src)
		{
			Module1.AppendStdStringChars(self, (char*)*(int*)((IntPtr)src + 4));
			return self;
		}

		internal unsafe static CStdString* AppendStdString(CStdString* self, char* pstr)
		{
			Module1.AppendStdStringChars(self, pstr);
			return self;
		}

		/// <summary>
		/// These six comparison helpers only test the sign of CompareStdString's result against the
		/// given C string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringEquals(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) == 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringNotEquals(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringLessOrEqual(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) <= 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringLess(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) < 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringGreaterOrEqual(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) >= 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StdStringGreater(CStdString* self, char* str)
		{
			return Module1.CompareStdString(self, str) > 0;
		}

		/// <summary>
		/// Case-insensitive comparison of the current text through _wcsicmp.
		/// </summary>
		internal unsafe static int CompareNoCase(CStdString* self, char* pstr)
		{
			return Module1._wcsicmp((char*)*(int*)((IntPtr)self + 4), pstr);
		}

		/// <summary>
		/// _wcsupr and _wcslwr change the text in place, so no new buffer is made.
		/// </summary>
		internal unsafe static void MakeUpper(CStdString* self)
		{
			Module1._wcsupr((char*)*(int*)((IntPtr)self + 4));
		}

		internal unsafe static void MakeLower(CStdString* self)
		{
			Module1._wcslwr((char*)*(int*)((IntPtr)self + 4));
		}

		/// <summary>
		/// Returns the char index of the last ch, or -1 if there is none. Example: for the text
		/// a\b\c and '\\' the result is 3.
		/// </summary>
		internal unsafe static int ReverseFind(CStdString* self, [MarshalAs(UnmanagedType.U2)] char ch)
		{
			char* found = Module1.wcsrchr((char*)*(int*)((IntPtr)self + 4), ch);
			if (found == null)
			{
				return -1;
			}
			return (int)((long)found - *(int*)((IntPtr)self + 4) >> 1);
		}

		/// <summary>
		/// Sets the empty inline state before AssignStringChars fills in _Count chars from _Ptr.
		/// </summary>
		internal unsafe static std.wstring* ConstructWideString(std.wstring* self, char* _Ptr, uint _Count)
		{
			*(int*)((IntPtr)self + 20) = 7;
			*(int*)((IntPtr)self + 16) = 0;
			*(short*)self = 0;
			Module1.AssignStringChars(self, _Ptr, _Count);
			return self;
		}

		/// <summary>
		/// The length is measured up to the terminator, so "abc" assigns 3 chars.
		/// </summary>
		internal unsafe static std.wstring* ConstructWideString(std.wstring* self, char* _Ptr)
		{
			*(int*)((IntPtr)self + 20) = 7;
			*(int*)((IntPtr)self + 16) = 0;
			*(short*)self = 0;
			char* end = _Ptr;
			if (*(short*)_Ptr != 0)
			{
				do
				{
					end = (char*)((IntPtr)end + 2);
				}
				while (*(short*)end != 0);
			}
			uint length = (uint)((long)end - (long)_Ptr >> 1);
			Module1.AssignStringChars(self, _Ptr, length);
			return self;
		}

		/// <summary>
		/// Despite its name, this moves the text: _Right is left empty, exactly as MoveAssignString
		/// leaves it.
		/// </summary>
		internal unsafe static std.wstring* AssignStringFrom(std.wstring* self, std.wstring* _Right)
		{
			return Module1.MoveAssignString(self, _Right);
		}

		/// <summary>
		/// GCHandle helpers: each gcroot holds one GCHandle value in its first int. Free
		/// releases the handle and zeroes the field; after that the Get and Set helpers must not be
		/// used on that field.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static void FreeApiHandle(gcroot_SkyDriveAPI* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Free();
			*(int*)self = 0;
		}

		/// <summary>
		/// Retargets the existing handle rather than allocating one, so the handle must already
		/// exist.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static gcroot_SkyDriveAPI* SetApiTarget(gcroot_SkyDriveAPI* self, RaldeVik.SkyDriveAPI api)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Target = api;
			return self;
		}

		[SecuritySafeCritical]
		internal unsafe static RaldeVik.SkyDriveAPI GetApi(gcroot_SkyDriveAPI* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			return (RaldeVik.SkyDriveAPI)handle.Target;
		}

		[SecuritySafeCritical]
		internal unsafe static RaldeVik.SkyDriveAPI GetApiConst(gcroot_SkyDriveAPI* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			return (RaldeVik.SkyDriveAPI)handle.Target;
		}

		/// <summary>
		/// Allocates a new handle with a null target and stores its value in the first int.
		/// FreeFolderItemHandle releases it later.
		/// </summary>
		[DebuggerStepThrough]
		[SecuritySafeCritical]
		internal unsafe static gcroot_FolderItemInfo* AllocFolderItemHandle(gcroot_FolderItemInfo* self)
		{
			IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
			*(int*)self = (int)pointer.ToPointer();
			return self;
		}

		[SpecialName]
		internal unsafe static gcroot_FolderItemInfo* AllocFolderItemHandle(gcroot_FolderItemInfo* self, gcroot_FolderItemInfo* other)
		{
			// Creates a second, separate handle to the same target as other, so the two handles
			// must each be freed.
			IntPtr otherPointer = (IntPtr)(*(int*)other);
			GCHandle otherHandle = (GCHandle)otherPointer;
			IntPtr pointer = (IntPtr)GCHandle.Alloc(otherHandle.Target);
			*(int*)self = (int)pointer.ToPointer();
			return self;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static void FreeFolderItemHandle(gcroot_FolderItemInfo* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Free();
			*(int*)self = 0;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static gcroot_FolderItemInfo* SetFolderItem(gcroot_FolderItemInfo* self, RaldeVik.FolderItemInfo item)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Target = item;
			return self;
		}

		/// <summary>
		/// Points self's existing handle at other's object; no new handle is made.
		/// </summary>
		internal unsafe static gcroot_FolderItemInfo* SetFolderItem(gcroot_FolderItemInfo* self, gcroot_FolderItemInfo* other)
		{
			RaldeVik.FolderItemInfo item = Module1.GetFolderItem(other);
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Target = item;
			return self;
		}

		[SecuritySafeCritical]
		internal unsafe static RaldeVik.FolderItemInfo GetFolderItem(gcroot_FolderItemInfo* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			return (RaldeVik.FolderItemInfo)handle.Target;
		}

		[SecuritySafeCritical]
		internal unsafe static RaldeVik.FolderItemInfo GetFolderItemConst(gcroot_FolderItemInfo* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			return (RaldeVik.FolderItemInfo)handle.Target;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static void FreeStringHandle(gcroot_String* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Free();
			*(int*)self = 0;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal unsafe static gcroot_String* SetStringTarget(gcroot_String* self, String text)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			handle.Target = text;
			return self;
		}

		[SecuritySafeCritical]
		internal unsafe static String GetStringTarget(gcroot_String* self)
		{
			IntPtr pointer = (IntPtr)(*(int*)self);
			GCHandle handle = (GCHandle)pointer;
			return (String)handle.Target;
		}

		/// <summary>
		/// _Right's length is measured to its terminator and compared against the whole of _Left,
		/// so a prefix is not equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StringEquals(std.wstring* _Left, char* _Right)
		{
			char* end = _Right;
			if (*(short*)_Right != 0)
			{
				do
				{
					end = (char*)((IntPtr)end + 2);
				}
				while (*(short*)end != 0);
			}
			uint length = (uint)((long)end - (long)_Right >> 1);
			return Module1.CompareStringChars(_Left, 0u, (uint)(*(int*)((IntPtr)_Left + 16)), _Right, length) == 0;
		}

		/// <summary>
		/// Acts only when the new capacity can hold the current text and differs from the current
		/// one. After GrowString reallocates, the old size and terminator are restored.
		/// </summary>
		internal unsafe static void ReserveString(std.wstring* self, uint _Newcap)
		{
			// Example: size 10 with _Newcap 5 does nothing, and so does a _Newcap equal to the
			// current capacity.
			uint size = (uint)(*(int*)((IntPtr)self + 16));
			if (size <= _Newcap && *(int*)((IntPtr)self + 20) != (int)_Newcap)
			{
				uint oldSize = size;
				if (Module1.GrowString(self, _Newcap, true))
				{
					*(int*)((IntPtr)self + 16) = (int)oldSize;
					char* buffer;
					if (8 <= *(int*)((IntPtr)self + 20))
					{
						buffer = (char*)*(int*)self;
					}
					else
					{
						buffer = (char*)self;
					}
					*(short*)((long)((uint)(2 * oldSize)) + (long)buffer) = 0;
				}
			}
		}

		/// <summary>
		/// Registers ExitHandler on the module exit list through _atexit_m.
		/// </summary>
		internal unsafe static void RegisterExitHandler()
		{
			Module1._atexit_m((delegate* <void>)(&Module1.ExitHandler));
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool IsDllMainReasonSafe()
		{
			// Returns false only when the dllmain reason is 0 or 1 and the vcclrit reason is unset
			// (uint.MaxValue). An unset dllmain reason, or any set vcclrit reason, gives true.
			if (Module1.__native_dllmain_reason == uint.MaxValue)
			{
				return true;
			}
			if (Module1.__native_vcclrit_reason != uint.MaxValue)
			{
				return true;
			}
			return Module1.__native_dllmain_reason != 1u && Module1.__native_dllmain_reason != 0u;
		}

		/// <summary>
		/// Wraps a failure raised while cleaning up after a load failure, keeping both exceptions.
		/// </summary>
		internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
		{
			throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
		}

		internal static void ThrowModuleLoadException(String errorMessage)
		{
			throw new ModuleLoadException(errorMessage);
		}

		internal static void ThrowModuleLoadException(String errorMessage, Exception innerException)
		{
			throw new ModuleLoadException(errorMessage, innerException);
		}

		internal static void RegisterModuleUninitializer(EventHandler handler)
		{
			ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
		}

		/// <summary>
		/// Builds a Guid from a native 16-byte GUID, read in order as a 4-byte field, two 2-byte
		/// fields and eight single bytes.
		/// </summary>
		[SecuritySafeCritical]
		internal unsafe static Guid ToGuid(_GUID* guid)
		{
			Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((IntPtr)guid + 4), *(ushort*)((IntPtr)guid + 6), *(byte*)((IntPtr)guid + 8), *(byte*)((IntPtr)guid + 9), *(byte*)((IntPtr)guid + 10), *(byte*)((IntPtr)guid + 11), *(byte*)((IntPtr)guid + 12), *(byte*)((IntPtr)guid + 13), *(byte*)((IntPtr)guid + 14), *(byte*)((IntPtr)guid + 15));
			return result;
		}

		/// <summary>
		/// Returns 0 whatever the cookie.
		/// </summary>
		[SecuritySafeCritical]
		internal unsafe static int KeepAliveCallback(void* cookie)
		{
			GC.KeepAlive(int.MaxValue);
			return 0;
		}

		[SecuritySafeCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool NeedsNativeInitialization()
		{
			// True when the per-process part exists and its exit list is not set up yet. It is
			// also true when the native part exists, nativeInitialized is false and native startup
			// is still uninitialized.
			return Module1.HasPerProcessPart() && !Module1.processExitListInitialized || Module1.HasNativePart() && !Module1.nativeInitialized && Module1.__native_startup_state == __enative_startup_state.__uninitialized;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool IsNativeInitialized()
		{
			// Reports defaultDomainInitialized, not nativeInitialized.
			return Module1.defaultDomainInitialized;
		}

		/// <summary>
		/// The Reset helpers return the domain flags and the four stage states to their starting
		/// values: 0, false or NotStarted.
		/// </summary>
		internal static void ResetDomainInitialized()
		{
			Module1.domainInitialized = 0;
		}

		internal static void ResetDomainUninitialized()
		{
			Module1.domainUninitialized = 0;
		}

		internal static void ResetDefaultDomainFlag()
		{
			Module1.isDefaultDomain = false;
		}

		internal static void ResetThirdInitState()
		{
			Module1.thirdInitState = Progress.State.NotStarted;
		}

		internal static void ResetSecondInitState()
		{
			Module1.secondInitState = Progress.State.NotStarted;
		}

		internal static void ResetFourthInitState()
		{
			Module1.fourthInitState = Progress.State.NotStarted;
		}

		internal static void ResetFirstInitState()
		{
			Module1.firstInitState = Progress.State.NotStarted;
		}

		/// <summary>
		/// Each stage first writes its own message into the LanguageSupport's gcroot string. If the
		/// stage then throws, InitializeModule reports that stage's message.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void InitializeDefaultDomain(LanguageSupport* self)
		{
			Module1.SetStringTarget((gcroot_String*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
			Module1.InitializeProcessAndNative();
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static void RegisterUnloadEvents(LanguageSupport* self)
		{
			Module1.SetStringTarget((gcroot_String*)self, "The C++ module failed to load during registration for the unload events.\n");
			// DomainUnload becomes the uninitializer handler for this module.
			Module1.RegisterModuleUninitializer(new EventHandler(Module1.DomainUnload));
		}

		/// <summary>
		/// Runs the per-domain exit callbacks. DomainUnload and CleanupOnLoadFailure call it for
		/// every domain before acting on the last-domain result.
		/// </summary>
		[SecurityCritical]
		internal static void AppExitCallback()
		{
			Module1._app_exit_callback();
		}

		/// <summary>
		/// Runs the native exit callbacks, then the C runtime's _cexit only if nativeStartedHere is
		/// set, and resets the startup state so a later domain can initialize again.
		/// </summary>
		[SecurityCritical]
		internal unsafe static int UninitializeDefaultDomain(void* cookie)
		{
			// Native exit callbacks run before the C runtime shutdown. processExitListInitialized
			// is cleared so that NeedsNativeInitialization can report true again.
			Module1._exit_callback();
			Module1.processExitListInitialized = false;
			if (Module1.nativeStartedHere)
			{
				Module1._cexit();
				Module1.__native_startup_state = __enative_startup_state.__uninitialized;
				Module1.nativeStartedHere = false;
			}
			Module1.nativeInitialized = false;
			return 0;
		}

		/// <summary>
		/// Runs at most once per appdomain: only after initialization, and Interlocked.Exchange
		/// lets only the first caller through. The domain counter domainCount is decremented, and
		/// UninitializeLastDomain runs only when it reaches zero, so shared teardown happens with
		/// the last domain.
		/// </summary>
		[SecurityCritical]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[PrePrepareMethod]
		internal static void DomainUnload(object source, EventArgs arguments)
		{
			if (Module1.domainInitialized != 0 && Interlocked.Exchange(ref Module1.domainUninitialized, 1) == 0)
			{
				bool lastDomain = Interlocked.Decrement(ref Module1.domainCount) == 0;
				// The decrement happens first so lastDomain is known, but the per-domain callback
				// runs for every domain.
				Module1.AppExitCallback();
				if (lastDomain)
				{
					Module1.UninitializeLastDomain();
				}
			}
		}

		/// <summary>
		/// Undoes InitializeModule's domain count after a failed load. If that cleanup throws, the
		/// new exception is wrapped together with the first load failure.
		/// </summary>
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[DebuggerStepThrough]
		[SecurityCritical]
		internal unsafe static void CleanupOnLoadFailure(LanguageSupport* self, Exception innerException)
		{
			try
			{
				bool lastDomain = Interlocked.Decrement(ref Module1.domainCount) == 0;
				Module1.AppExitCallback();
				if (lastDomain)
				{
					Module1.UninitializeLastDomain();
				}
			}
			catch (Exception nestedException)
			{
				Module1.ThrowNestedModuleLoadException(innerException, nestedException);
			}
		}

		/// <summary>
		/// The handle is allocated here with a null target. Each stage fills it through
		/// SetStringTarget, and DestroyLanguageSupport frees it.
		/// </summary>
		[SecurityCritical]
		internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* self)
		{
			Module1.AllocStringHandle((gcroot_String*)self);
			return self;
		}

		[SecurityCritical]
		internal unsafe static void DestroyLanguageSupport(LanguageSupport* self)
		{
			Module1.FreeStringHandle((gcroot_String*)self);
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		internal unsafe static void InitializeModule(LanguageSupport* self)
		{
			// counted records whether domainCount was incremented, so failure cleanup only undoes
			// an increment that really happened.
			bool counted = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				Module1.SetStringTarget((gcroot_String*)self, "The C++ module failed to load.\n");
				RuntimeHelpers.PrepareConstrainedRegions();
				// The increment sits in the finally of an empty try inside a constrained region. A
				// thread abort cannot break into a finally block, so the increment and the setting
				// of counted happen together.
				try
				{
				}
				finally
				{
					Interlocked.Increment(ref Module1.domainCount);
					counted = true;
				}
				Module1.RunInitializationStages(self);
			}
			catch (Exception failure)
			{
				if (counted)
				{
					Module1.CleanupOnLoadFailure(self, failure);
				}
				// The thrown ModuleLoadException carries the last stage message stored in the
				// gcroot string, with the caught failure as its inner exception.
				Module1.ThrowModuleLoadException(Module1.GetStringTarget((gcroot_String*)self), failure);
			}
		}

		[DebuggerStepThrough]
		[SecuritySafeCritical]
		internal unsafe static gcroot_String* AllocStringHandle(gcroot_String* self)
		{
			IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
			*(int*)self = (int)pointer.ToPointer();
			return self;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static ValueType GetLockHandle()
		{
			// Returns the stored handle boxed as a GCHandle, or null when no lock object is
			// stored.
			if (Module1.lockObjectHandle != null)
			{
				IntPtr pointer = (IntPtr)Module1.lockObjectHandle;
				return GCHandle.FromIntPtr(pointer);
			}
			return null;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal unsafe static void SetLockObject(object value)
		{
			// The handle field is cleared before StoreLockObject runs.
			Module1.lockObjectHandle = null;
			Module1.StoreLockObject(value);
		}

		[DebuggerStepThrough]
		[return: MarshalAs(UnmanagedType.U1)]
		[SecuritySafeCritical]
		internal static bool HasLockObject()
		{
			return Module1.GetLockObject() != null;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void AddLockReference()
		{
			// The first reference creates the lock object and restarts the count at 0 before the
			// increment, so after that call the count is 1.
			if (!Module1.HasLockObject())
			{
				Module1.SetLockObject(new object());
				Module1.lockReferenceCount = 0;
			}
			Module1.lockReferenceCount++;
		}

		/// <summary>
		/// When the last reference is released the lock object is dropped through FreeLockObject.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void ReleaseLockReference()
		{
			// Each AddLockReference must be matched by exactly one call here.
			Module1.lockReferenceCount--;
			if (Module1.lockReferenceCount == 0)
			{
				Module1.FreeLockObject();
			}
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void EnterLock()
		{
			// Monitor.Enter on the shared object throws on null, which is why TryEnterLock checks
			// HasLockObject first.
			Monitor.Enter(Module1.GetLockObject());
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void ExitLock()
		{
			Monitor.Exit(Module1.GetLockObject());
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool TryEnterLock()
		{
			// Enters the monitor only when a lock object exists and reports whether it did, so a
			// true result must be paired with TryExitLock.
			bool entered = false;
			if (Module1.HasLockObject())
			{
				Module1.EnterLock();
				entered = true;
			}
			return entered;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool TryExitLock()
		{
			bool exited = false;
			if (Module1.HasLockObject())
			{
				Module1.ExitLock();
				exited = true;
			}
			return exited;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool AcquireLockReference()
		{
			// Reports whether a lock object exists after the reference has been added.
			Module1.AddLockReference();
			return Module1.HasLockObject();
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal static void ReleaseLock()
		{
			Module1.ReleaseLockReference();
		}

		/// <summary>
		/// Appends func to the exit list whose size, end and begin are passed by address. It
		/// returns 0 once the entry is stored, and -1 for a null func, a missing lock object or
		/// failed growth.
		/// </summary>
		[SecurityCritical]
		internal unsafe static int _atexit_helper(delegate* <void> func, uint* __pexit_list_size, void** __ponexitend_e, void** __ponexitbegin_e)
		{
			delegate* <void> added = null;
			if (func == null)
			{
				return -1;
			}
			if (Module1.TryEnterLock())
			{
				try
				{
					try
					{
						// Both stored pointers are encoded and must be decoded before the byte
						// distance is taken.
						void* begin = Module1.DecodePointer((void*)(*(int*)__ponexitbegin_e));
						void* end = Module1.DecodePointer((void*)(*(int*)__ponexitend_e));
						int usedBytes = (int)((long)end - (long)begin);
						// Grows when the used entries reach the capacity, that is when size - 1 <
						// used / 4. Example: size 32 with 32 entries used (128 bytes) grows, but
						// with 31 used it does not.
						if ((uint)(*(int*)__pexit_list_size - 1) < ((uint)usedBytes >> 2))
						{
							try
							{
								// Bytes grow by min(current bytes, 2048) and entries by min(size,
								// 512), which is the same amount. Example: 32 entries (128 bytes)
								// become 64 (256 bytes), and 1024 entries become 1536 (6144
								// bytes).
								uint oldBytes = (uint)(*(int*)__pexit_list_size * 4);
								uint growBytes;
								if (oldBytes < 2048u)
								{
									growBytes = oldBytes;
								}
								else
								{
									growBytes = 2048u;
								}
								IntPtr grown = Marshal.ReAllocHGlobal((IntPtr)begin, new IntPtr((int)(oldBytes + growBytes)));
								// end is rebuilt from the new block plus the old used bytes,
								// because ReAllocHGlobal may move the block.
								end = (void*)((long)grown.ToPointer() + usedBytes);
								begin = grown.ToPointer();
								uint oldSize = (uint)(*(int*)__pexit_list_size);
								uint growSize;
								if (512u < oldSize)
								{
									growSize = 512u;
								}
								else
								{
									growSize = oldSize;
								}
								*(int*)__pexit_list_size = (int)(oldSize + growSize);
							}
							catch (OutOfMemoryException)
							{
								// If the larger block cannot be had, a smaller reallocation of
								// four more entries is tried, and end is rebased to the new block.
								IntPtr grown = Marshal.ReAllocHGlobal((IntPtr)begin, new IntPtr(*(int*)__pexit_list_size * 4 + 16));
								end = (void*)((long)grown.ToPointer() - (long)begin + (long)end);
								begin = grown.ToPointer();
								*(int*)__pexit_list_size = *(int*)__pexit_list_size + 4;
							}
						}
						*(int*)end = (int)(void*)func;
						end = (void*)((IntPtr)end + 4);
						// added is set only after the store, so an OutOfMemoryException from
						// either reallocation leaves it null and the call returns -1.
						added = func;
						*(int*)__ponexitbegin_e = (int)Module1.EncodePointer(begin);
						*(int*)__ponexitend_e = (int)Module1.EncodePointer(end);
					}
					catch (OutOfMemoryException)
					{
					}
				}
				finally
				{
					// The lock is released on every path, including after a caught
					// OutOfMemoryException.
					Module1.TryExitLock();
				}
				if (added != null)
				{
					return 0;
				}
			}
			return -1;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal unsafe static int _initatexit_m()
		{
			// Allocates 128 bytes for 32 four-byte entries, with begin and end encoded and equal,
			// meaning an empty list. It returns 1 only when a lock object exists; otherwise no
			// block is made and 0 is returned.
			int result = 0;
			if (Module1.AcquireLockReference())
			{
				IntPtr block = Marshal.AllocHGlobal(128);
				Module1.__onexitbegin_m = Module1.EncodePointer(block.ToPointer());
				Module1.__onexitend_m = Module1.__onexitbegin_m;
				Module1.__exit_list_size_m = 32u;
				result = 1;
			}
			return result;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal unsafe static int _initatexit_app_domain()
		{
			// Same setup for the app-domain list, but it returns 1 even when no lock object exists
			// and no block was allocated.
			if (Module1.AcquireLockReference())
			{
				IntPtr block = Marshal.AllocHGlobal(128);
				Module1.__onexitbegin_app_domain = Module1.EncodePointer(block.ToPointer());
				Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
				Module1.__exit_list_size_app_domain = 32u;
			}
			return 1;
		}

		[DebuggerStepThrough]
		internal static ModuleHandle GetThisModuleHandle()
		{
			// The module that contains ThisModule supplies the handle used to resolve method
			// tokens.
			return typeof(ThisModule).Module.ModuleHandle;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal unsafe static delegate* <void*> ResolveMethodPointer(delegate* <void*> methodToken)
		{
			ModuleHandle module = Module1.GetThisModuleHandle();
			// The pointer's value is read as a metadata method token, resolved in this module, and
			// replaced by the method's native entry point.
			RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
			IntPtr pointer = method.GetFunctionPointer();
			return (delegate* <void*>)pointer.ToPointer();
		}
	}
}
