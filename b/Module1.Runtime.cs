using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using b;

namespace b
{
	/// <summary>
	/// The standard library, ATL and C++/CLI runtime pieces that Module1 calls, on the 32-bit
	/// layouts that its comments give. Memory comes only from the module's own imports.
	/// </summary>
	internal partial class Module1
	{
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool processExitListInitialized;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool defaultDomainInitialized;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool nativeInitialized;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int domainCount;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool nativeStartedHere;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static uint __exit_list_size_m;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static unsafe void* __onexitbegin_m;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static unsafe void* __onexitend_m;

		internal static uint __native_dllmain_reason = uint.MaxValue;

		internal static uint __native_vcclrit_reason = uint.MaxValue;

		internal static __enative_startup_state __native_startup_state;

		/// <summary>
		/// The module constructor: a LanguageSupport on the stack carries the message of the stage
		/// that runs, and is destroyed whatever happens.
		/// </summary>
		[SecuritySafeCritical]
		unsafe static Module1()
		{
			LanguageSupport languageSupport;
			Module1.ConstructLanguageSupport(&languageSupport);
			try
			{
				Module1.InitializeModule(&languageSupport);
			}
			finally
			{
				Module1.DestroyLanguageSupport(&languageSupport);
			}
		}

		/// <summary>
		/// std::wstring assign(ptr, count). A source inside this string keeps the part from its
		/// offset, at most count chars, as assign(*this, offset, count) does.
		/// </summary>
		internal unsafe static std.wstring* AssignStringChars(std.wstring* self, char* _Ptr, uint _Count)
		{
			if (Module1.IsInsideString(self, _Ptr))
			{
				uint offset = (uint)((long)_Ptr - (long)Module1.StringAt(self, 0u) >> 1);
				uint available = (uint)(*(int*)((IntPtr)self + 16)) - offset;
				if (_Count > available)
				{
					_Count = available;
				}
				Module1.MoveChars(Module1.StringAt(self, 0u), _Ptr, _Count);
				Module1.SetStringSize(self, _Count);
				return self;
			}
			if (Module1.GrowString(self, _Count, false))
			{
				Module1.MoveChars(Module1.StringAt(self, 0u), _Ptr, _Count);
				Module1.SetStringSize(self, _Count);
			}
			return self;
		}

		/// <summary>
		/// std::wstring _Grow: makes room for _Newsize chars and keeps the text. Growth is by half
		/// the capacity, or to _Newsize rounded up to 8 chars less one when that is more. With
		/// _Trim, a size below 8 moves the text back inline. True when _Newsize is above 0.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool GrowString(std.wstring* self, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
		{
			const uint maxSize = 2147483646u;
			if (maxSize < _Newsize)
			{
				throw new ArgumentOutOfRangeException("_Newsize", "string too long");
			}
			uint size = (uint)(*(int*)((IntPtr)self + 16));
			uint capacity = (uint)(*(int*)((IntPtr)self + 20));
			if (capacity < _Newsize)
			{
				uint newCapacity = _Newsize | 7u;
				if (maxSize < newCapacity)
				{
					newCapacity = _Newsize;
				}
				else if (capacity / 2u > newCapacity / 3u)
				{
					newCapacity = capacity <= maxSize - capacity / 2u ? capacity + capacity / 2u : maxSize;
				}
				char* buffer = (char*)Module1.@new((newCapacity + 1u) * 2u);
				if (buffer == null)
				{
					Module1.ThrowOutOfMemory();
				}
				if (size > 0u)
				{
					Module1.MoveChars(buffer, Module1.StringAt(self, 0u), size);
				}
				Module1.TidyString(self);
				*(int*)self = (int)buffer;
				*(int*)((IntPtr)self + 20) = (int)newCapacity;
				Module1.SetStringSize(self, size);
			}
			else if (_Trim && _Newsize < 8u)
			{
				uint kept = _Newsize < size ? _Newsize : size;
				if (8u <= capacity)
				{
					// The heap pointer is saved first: the text is copied over it into the inline
					// area.
					char* heap = (char*)*(int*)self;
					if (kept > 0u)
					{
						Module1.MoveChars((char*)self, heap, kept);
					}
					Module1.delete(heap);
				}
				*(int*)((IntPtr)self + 20) = 7;
				Module1.SetStringSize(self, kept);
			}
			else if (_Newsize == 0u)
			{
				Module1.SetStringSize(self, 0u);
			}
			return 0u < _Newsize;
		}

		/// <summary>
		/// std::wstring compare(_Off, _N0, _Ptr, _Count): at most _N0 chars from _Off against
		/// _Count chars, then the shorter sorts first. An offset past the size is out of range.
		/// </summary>
		internal unsafe static int CompareStringChars(std.wstring* self, uint _Off, uint _N0, char* _Ptr, uint _Count)
		{
			uint size = (uint)(*(int*)((IntPtr)self + 16));
			if (size < _Off)
			{
				throw new ArgumentOutOfRangeException("_Off", "invalid string position");
			}
			if (size - _Off < _N0)
			{
				_N0 = size - _Off;
			}
			int result = Module1.CompareChars(Module1.StringAt(self, _Off), _Ptr, _N0 < _Count ? _N0 : _Count);
			if (result != 0)
			{
				return result;
			}
			if (_N0 < _Count)
			{
				return -1;
			}
			return _N0 == _Count ? 0 : 1;
		}

		/// <summary>
		/// The capacity, in elements, that a vector must grow to so that _Count more fit, or 0
		/// when they already fit: half as much again, or the size needed when that is more.
		/// </summary>
		private unsafe static uint GetGrownCapacity(void* self, uint elementSize, uint _Count)
		{
			uint first = (uint)(*(int*)self);
			uint size = ((uint)(*(int*)((IntPtr)self + 4)) - first) / elementSize;
			uint capacity = ((uint)(*(int*)((IntPtr)self + 8)) - first) / elementSize;
			uint maxSize = uint.MaxValue / elementSize;
			if (maxSize - _Count < size)
			{
				throw new ArgumentOutOfRangeException("_Count", "vector<T> too long");
			}
			size += _Count;
			if (size <= capacity)
			{
				return 0u;
			}
			uint grown = maxSize - capacity / 2u < capacity ? 0u : capacity + capacity / 2u;
			return grown < size ? size : grown;
		}

		/// <summary>
		/// vector of std.wstring: makes room for _Count more, moving the strings to a new block.
		/// </summary>
		internal unsafe static void ReserveStrings(std.wstring_vector* self, uint _Count)
		{
			uint capacity = Module1.GetGrownCapacity(self, 28u, _Count);
			if (capacity == 0u)
			{
				return;
			}
			std.wstring* block = (std.wstring*)Module1.@new(capacity * 28u);
			if (block == null)
			{
				Module1.ThrowOutOfMemory();
			}
			std.wstring* first = (std.wstring*)*(int*)self;
			std.wstring* last = (std.wstring*)*(int*)((IntPtr)self + 4);
			int size = (int)(((long)last - (long)first) / 28);
			Module1.MoveStrings(self, first, last, block);
			if (first != null)
			{
				Module1.DestroyStringRange(self, first, last);
				Module1.OrphanAll((std._Container_base0*)self);
				Module1.DeallocateStrings((std.wstring_allocator*)((IntPtr)self + 12), first, 0u);
			}
			*(int*)self = (int)block;
			*(int*)((IntPtr)self + 4) = (int)block + size * 28;
			*(int*)((IntPtr)self + 8) = (int)block + (int)capacity * 28;
		}

		/// <summary>
		/// Moves the strings of [_First, _Last) into the raw slots at _Dest and returns the end of
		/// the moved range. Each source is left empty.
		/// </summary>
		internal unsafe static std.wstring* UninitializedMoveStrings(std.wstring* _First, std.wstring* _Last, std.wstring* _Dest, std.wstring_allocator* _Al, int _Valty, std._Nonscalar_ptr_iterator_tag tag)
		{
			for (; _First != _Last; _First = (std.wstring*)((IntPtr)_First + 28))
			{
				Module1.ConstructString(_Al, _Dest, _First);
				_Dest = (std.wstring*)((IntPtr)_Dest + 28);
			}
			return _Dest;
		}

		/// <summary>
		/// vector of DirectoryNode*: makes room for _Count more.
		/// </summary>
		internal unsafe static void ReserveDirectoryNodes(std.DirectoryNode_ptr_vector* self, uint _Count)
		{
			uint capacity = Module1.GetGrownCapacity(self, 4u, _Count);
			if (capacity == 0u)
			{
				return;
			}
			DirectoryNode** block = (DirectoryNode**)Module1.@new(capacity * 4u);
			if (block == null)
			{
				Module1.ThrowOutOfMemory();
			}
			DirectoryNode** first = (DirectoryNode**)*(int*)self;
			DirectoryNode** last = (DirectoryNode**)*(int*)((IntPtr)self + 4);
			int size = (int)((long)last - (long)first >> 2);
			Module1.MoveDirectoryNodes(self, first, last, block);
			if (first != null)
			{
				Module1.OrphanAll((std._Container_base0*)self);
				Module1.DeallocateDirectoryNodes((std.DirectoryNode_ptr_allocator*)((IntPtr)self + 12), first, 0u);
			}
			*(int*)self = (int)block;
			*(int*)((IntPtr)self + 4) = (int)block + size * 4;
			*(int*)((IntPtr)self + 8) = (int)block + (int)capacity * 4;
		}

		/// <summary>
		/// vector of _path_buffer: makes room for _Count more, moving the elements to a new block.
		/// </summary>
		internal unsafe static void ReservePathBuffers(std.path_buffer_vector* self, uint _Count)
		{
			uint capacity = Module1.GetGrownCapacity(self, 32u, _Count);
			if (capacity == 0u)
			{
				return;
			}
			_path_buffer* block = (_path_buffer*)Module1.@new(capacity * 32u);
			if (block == null)
			{
				Module1.ThrowOutOfMemory();
			}
			_path_buffer* first = (_path_buffer*)*(int*)self;
			_path_buffer* last = (_path_buffer*)*(int*)((IntPtr)self + 4);
			int size = (int)((long)last - (long)first >> 5);
			Module1.MovePathBuffers(self, first, last, block);
			if (first != null)
			{
				Module1.DestroyPathBufferRange(first, last, (std.path_buffer_allocator*)((IntPtr)self + 12), default(std._Nonscalar_ptr_iterator_tag));
				Module1.OrphanAll((std._Container_base0*)self);
				Module1.DeallocatePathBuffers((std.path_buffer_allocator*)((IntPtr)self + 12), first, 0u);
			}
			*(int*)self = (int)block;
			*(int*)((IntPtr)self + 4) = (int)block + size * 32;
			*(int*)((IntPtr)self + 8) = (int)block + (int)capacity * 32;
		}

		/// <summary>
		/// Builds a copy of the element at _Src in the raw slot at _Pdest (addresses as ints).
		/// </summary>
		internal unsafe static void ConstructPathBufferFromElement(std.path_buffer_allocator* _Alval, int _Pdest, int _Src)
		{
			Module1.CopyConstructPathBuffer(_Alval, (_path_buffer*)_Pdest, (_path_buffer*)_Src);
		}

		/// <summary>
		/// Builds a copy of _Val in the raw slot at _Pdest (an address as an int).
		/// </summary>
		internal unsafe static void ConstructPathBufferFromValue(int _Pdest, _path_buffer* _Val)
		{
			Module1.CopyConstructPathBuffer(null, (_path_buffer*)_Pdest, _Val);
		}

		/// <summary>
		/// Copy-constructs a _path_buffer: the isFile flag and a copy of the path, so _Src keeps
		/// its text.
		/// </summary>
		internal unsafe static void CopyConstructPathBuffer(std.path_buffer_allocator* _Alval, _path_buffer* _Pdest, _path_buffer* _Src)
		{
			if (_Pdest != null)
			{
				*(int*)_Pdest = *(int*)_Src;
				std.wstring* path = (std.wstring*)((IntPtr)_Pdest + 4);
				std.wstring* source = (std.wstring*)((IntPtr)_Src + 4);
				*(int*)((IntPtr)path + 20) = 7;
				*(int*)((IntPtr)path + 16) = 0;
				*(short*)path = 0;
				Module1.AssignStringChars(path, Module1.StringAt(source, 0u), (uint)(*(int*)((IntPtr)source + 16)));
			}
		}

		/// <summary>
		/// Moves the elements of [_First, _Last) into the raw slots at _Dest and returns the end of
		/// the moved range. Each source path is left empty.
		/// </summary>
		internal unsafe static _path_buffer* UninitializedMovePathBuffers(_path_buffer* _First, _path_buffer* _Last, _path_buffer* _Dest, std.path_buffer_allocator* _Al, int _Valty, std._Nonscalar_ptr_iterator_tag tag)
		{
			for (; _First != _Last; _First = (_path_buffer*)((IntPtr)_First + 32))
			{
				*(int*)_Dest = *(int*)_First;
				std.wstring* path = (std.wstring*)((IntPtr)_Dest + 4);
				*(int*)((IntPtr)path + 20) = 7;
				*(int*)((IntPtr)path + 16) = 0;
				*(short*)path = 0;
				Module1.MoveAssignString(path, (std.wstring*)((IntPtr)_First + 4));
				_Dest = (_path_buffer*)((IntPtr)_Dest + 32);
			}
			return _Dest;
		}

		/// <summary>
		/// Builds an empty DirectoryNode, with no children, in the 36 bytes at self.
		/// </summary>
		internal unsafe static DirectoryNode* ConstructDirectoryNode(DirectoryNode* self)
		{
			for (int offset = 0; offset < 36; offset += 4)
			{
				*(int*)((IntPtr)self + offset) = 0;
			}
			return self;
		}

		/// <summary>
		/// CSimpleString SetLength: a length outside [0, allocated length] is an invalid argument.
		/// </summary>
		internal unsafe static void SetLength(ATL.CSimpleStringT* self, int nLength)
		{
			ATL.CStringData* data = (ATL.CStringData*)(*(int*)self - 16);
			if (nLength < 0 || nLength > *(int*)((IntPtr)data + 8))
			{
				Module1.AtlThrow(-2147024809);
			}
			*(int*)((IntPtr)data + 4) = nLength;
			*(short*)(*(int*)self + nLength * 2) = 0;
		}

		/// <summary>
		/// CSimpleString Fork: copies a shared buffer into a private one of nLength chars and
		/// drops this string's reference to the old one, which is freed with its last reference.
		/// </summary>
		internal unsafe static void Fork(ATL.CSimpleStringT* self, int nLength)
		{
			ATL.CStringData* oldData = (ATL.CStringData*)(*(int*)self - 16);
			int oldLength = *(int*)((IntPtr)oldData + 4);
			ATL.CStringData* newData = (ATL.CStringData*)Module1.malloc((uint)(16 + (nLength + 1) * 2));
			if (newData == null)
			{
				Module1.ThrowOutOfMemory();
			}
			*(int*)newData = *(int*)oldData;
			*(int*)((IntPtr)newData + 4) = oldLength;
			*(int*)((IntPtr)newData + 8) = nLength;
			*(int*)((IntPtr)newData + 12) = 1;
			// The terminator is copied too.
			int copied = (oldLength < nLength ? oldLength : nLength) + 1;
			Module1.CopyCharsChecked((char*)((IntPtr)newData + 16), copied, (char*)*(int*)self, copied);
			if (Interlocked.Decrement(ref *(int*)((IntPtr)oldData + 12)) <= 0)
			{
				Module1.free(oldData);
			}
			*(int*)self = (int)newData + 16;
		}

		/// <summary>
		/// CSimpleString Reallocate: grows an unshared buffer to nLength chars, keeping the text.
		/// </summary>
		internal unsafe static void Reallocate(ATL.CSimpleStringT* self, int nLength)
		{
			ATL.CStringData* oldData = (ATL.CStringData*)(*(int*)self - 16);
			if (*(int*)((IntPtr)oldData + 8) >= nLength || nLength <= 0)
			{
				Module1.ThrowOutOfMemory();
			}
			ATL.CStringData* newData = (ATL.CStringData*)Module1.realloc(oldData, (uint)(16 + (nLength + 1) * 2));
			if (newData == null)
			{
				Module1.ThrowOutOfMemory();
			}
			*(int*)((IntPtr)newData + 8) = nLength;
			*(int*)self = (int)newData + 16;
		}

		/// <summary>
		/// Throws the exception for hr and never returns.
		/// </summary>
		internal static void AtlThrow(int hr)
		{
			Marshal.ThrowExceptionForHR(hr);
			throw new COMException(null, hr);
		}

		/// <summary>
		/// The number of chars before the terminator.
		/// </summary>
		private unsafe static int CountChars(char* text)
		{
			char* end = text;
			while (*(short*)end != 0)
			{
				end = (char*)((IntPtr)end + 2);
			}
			return (int)((long)end - (long)text >> 1);
		}

		/// <summary>
		/// CStdString assign: nLength chars of pszSrc, or up to its terminator for -1. One char
		/// fits the inline buffer at +8; more take a malloc block. pszSrc may be this string's own
		/// text, so the old buffer is freed only after the copy.
		/// </summary>
		internal unsafe static void AssignStdStringChars(CStdString* self, char* pszSrc, int nLength)
		{
			if (nLength == -1)
			{
				nLength = Module1.CountChars(pszSrc);
			}
			char* inlineBuffer = (char*)((IntPtr)self + 8);
			char* old = (char*)*(int*)((IntPtr)self + 4);
			char* text = inlineBuffer;
			if (nLength > 1)
			{
				text = (char*)Module1.malloc((uint)(nLength + 1) * 2u);
				if (text == null)
				{
					Module1.ThrowOutOfMemory();
				}
			}
			Module1.MoveChars(text, pszSrc, (uint)nLength);
			*(short*)((IntPtr)text + nLength * 2) = 0;
			if ((int)old != (int)inlineBuffer && (int)old != (int)text)
			{
				Module1.free(old);
			}
			*(int*)((IntPtr)self + 4) = (int)text;
		}

		/// <summary>
		/// CStdString append of pszSrc up to its terminator, which may be this string's own text.
		/// </summary>
		internal unsafe static void AppendStdStringChars(CStdString* self, char* pszSrc)
		{
			char* inlineBuffer = (char*)((IntPtr)self + 8);
			char* old = (char*)*(int*)((IntPtr)self + 4);
			int oldLength = Module1.CountChars(old);
			int addedLength = Module1.CountChars(pszSrc);
			int length = oldLength + addedLength;
			char* text = inlineBuffer;
			if (length > 1)
			{
				text = (char*)Module1.malloc((uint)(length + 1) * 2u);
				if (text == null)
				{
					Module1.ThrowOutOfMemory();
				}
			}
			if ((int)text != (int)old)
			{
				Module1.MoveChars(text, old, (uint)oldLength);
			}
			Module1.MoveChars((char*)((IntPtr)text + oldLength * 2), pszSrc, (uint)addedLength);
			*(short*)((IntPtr)text + length * 2) = 0;
			if ((int)old != (int)inlineBuffer && (int)old != (int)text)
			{
				Module1.free(old);
			}
			*(int*)((IntPtr)self + 4) = (int)text;
		}

		/// <summary>
		/// CStdString compare, as wcscmp: below 0, 0 or above 0 as the text sorts before, equal
		/// to or after str, by unsigned code unit.
		/// </summary>
		internal unsafe static int CompareStdString(CStdString* self, char* str)
		{
			ushort* left = (ushort*)*(int*)((IntPtr)self + 4);
			ushort* right = (ushort*)str;
			while (*left == *right && *left != 0)
			{
				left++;
				right++;
			}
			if (*left == *right)
			{
				return 0;
			}
			return *left < *right ? -1 : 1;
		}

		/// <summary>
		/// The module has a per-process part: the process exit list.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool HasPerProcessPart()
		{
			return true;
		}

		/// <summary>
		/// The module has a native part, whose C runtime is shut down with _cexit.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool HasNativePart()
		{
			return true;
		}

		/// <summary>
		/// The default domain's start: the process exit list (processExitListInitialized marks it
		/// done) and the native start-up state (nativeInitialized; nativeStartedHere when this start
		/// moved it to initialized, so that the unload runs _cexit).
		/// </summary>
		[SecurityCritical]
		internal static void InitializeProcessAndNative()
		{
			if (Module1.HasPerProcessPart() && !Module1.processExitListInitialized)
			{
				Module1._initatexit_m();
				Module1.processExitListInitialized = true;
			}
			if (Module1.HasNativePart() && !Module1.nativeInitialized)
			{
				if (Module1.__native_startup_state == __enative_startup_state.__uninitialized)
				{
					Module1.__native_startup_state = __enative_startup_state.__initializing;
					Module1.__native_startup_state = __enative_startup_state.__initialized;
					Module1.nativeStartedHere = true;
				}
				Module1.nativeInitialized = true;
			}
			Module1.defaultDomainInitialized = true;
		}

		/// <summary>
		/// Runs the start's stages in order; each one's state goes from Started to Finished.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void RunInitializationStages(LanguageSupport* self)
		{
			Module1.isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
			Module1.firstInitState = Progress.State.Started;
			if (Module1.isDefaultDomain && Module1.NeedsNativeInitialization())
			{
				Module1.InitializeDefaultDomain(self);
			}
			Module1.firstInitState = Progress.State.Finished;

			Module1.SetStringTarget((gcroot_String*)self, "The C++ module failed to load during appdomain initialization.\n");
			Module1.secondInitState = Progress.State.Started;
			Module1._initatexit_app_domain();
			Module1.secondInitState = Progress.State.Finished;

			Module1.thirdInitState = Progress.State.Started;
			Module1.domainInitialized = 1;
			Module1.thirdInitState = Progress.State.Finished;

			Module1.fourthInitState = Progress.State.Started;
			Module1.RegisterUnloadEvents(self);
			Module1.fourthInitState = Progress.State.Finished;
		}

		/// <summary>
		/// The last domain's teardown: the default domain's process list and C runtime.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void UninitializeLastDomain()
		{
			if (Module1.isDefaultDomain)
			{
				Module1.UninitializeDefaultDomain(null);
			}
		}

		/// <summary>
		/// The exit function that RegisterExitHandler puts on the process list. The module holds
		/// no process-wide object of its own to destroy, so it has nothing to do.
		/// </summary>
		internal static void ExitHandler()
		{
		}

		/// <summary>
		/// Sets the lock object, making its handle on first use.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void StoreLockObject(object value)
		{
			ValueType boxed = Module1.GetLockHandle();
			if (boxed == null)
			{
				GCHandle handle = GCHandle.Alloc(value);
				Module1.lockObjectHandle = GCHandle.ToIntPtr(handle).ToPointer();
			}
			else
			{
				GCHandle handle = (GCHandle)boxed;
				handle.Target = value;
			}
		}

		/// <summary>
		/// The lock object, or null when there is none.
		/// </summary>
		[SecuritySafeCritical]
		internal static object GetLockObject()
		{
			ValueType boxed = Module1.GetLockHandle();
			if (boxed == null)
			{
				return null;
			}
			return ((GCHandle)boxed).Target;
		}

		/// <summary>
		/// Drops the lock object and frees its handle.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void FreeLockObject()
		{
			ValueType boxed = Module1.GetLockHandle();
			if (boxed != null)
			{
				((GCHandle)boxed).Free();
				Module1.lockObjectHandle = null;
			}
		}

		/// <summary>
		/// Adds func to the process exit list (__exit_list_size_m entries, begin __onexitbegin_m,
		/// end __onexitend_m); 0 on success.
		/// </summary>
		[SecurityCritical]
		internal unsafe static int _atexit_m(delegate* <void> func)
		{
			fixed (uint* size = &Module1.__exit_list_size_m)
			{
				fixed (void** end = &Module1.__onexitend_m)
				{
					fixed (void** begin = &Module1.__onexitbegin_m)
					{
						return Module1._atexit_helper(func, size, end, begin);
					}
				}
			}
		}

		/// <summary>
		/// Runs the app-domain exit list, last added first, then frees it.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void _app_exit_callback()
		{
			fixed (uint* size = &Module1.__exit_list_size_app_domain)
			{
				fixed (void** begin = &Module1.__onexitbegin_app_domain)
				{
					fixed (void** end = &Module1.__onexitend_app_domain)
					{
						Module1.RunExitList(size, begin, end);
					}
				}
			}
		}

		/// <summary>
		/// Runs the process exit list, last added first, then frees it.
		/// </summary>
		[SecurityCritical]
		internal unsafe static void _exit_callback()
		{
			fixed (uint* size = &Module1.__exit_list_size_m)
			{
				fixed (void** begin = &Module1.__onexitbegin_m)
				{
					fixed (void** end = &Module1.__onexitend_m)
					{
						Module1.RunExitList(size, begin, end);
					}
				}
			}
		}

		/// <summary>
		/// Calls each 4-byte entry of an encoded list once, from the end, re-reading the list
		/// after each call since a function may add to it. Then the list's lock reference is
		/// released, the block freed and the list emptied. A list never set up does nothing.
		/// </summary>
		[SecurityCritical]
		private unsafe static void RunExitList(uint* size, void** begin, void** end)
		{
			if (*size == 0u)
			{
				return;
			}
			int* first = (int*)Module1.DecodePointer((void*)*(int*)begin);
			try
			{
				int* last = (int*)Module1.DecodePointer((void*)*(int*)end);
				int* entry = last;
				while (first != null && (long)entry > (long)first)
				{
					entry--;
					int function = *entry;
					*entry = 0;
					if (function != 0)
					{
						((delegate* <void>)(void*)function)();
						int* newFirst = (int*)Module1.DecodePointer((void*)*(int*)begin);
						int* newLast = (int*)Module1.DecodePointer((void*)*(int*)end);
						if (newFirst != first || newLast != last)
						{
							first = newFirst;
							last = newLast;
							entry = newLast;
						}
					}
				}
			}
			finally
			{
				Module1.ReleaseLock();
				Marshal.FreeHGlobal((IntPtr)first);
				*begin = null;
				*end = null;
				*size = 0u;
			}
		}
	}
}
