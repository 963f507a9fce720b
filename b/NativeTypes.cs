using System;
using System.Runtime.InteropServices;

// The native types of module b, as opaque value types of the 32-bit size that Module1.cs reads
// them at. Module1 reaches every field by offset, so a type holds no fields; each size follows
// the offsets and comments in Module1.cs.
namespace std
{
	/// <summary>
	/// std::wstring: text or heap pointer at 0, size at 16, capacity at 20.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct wstring
	{
	}

	/// <summary>
	/// std::exception: vtable, message and ownership flag.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct exception
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Container_base0
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Nonscalar_ptr_iterator_tag
	{
	}

	/// <summary>
	/// Vectors: first, last and end at 0, 4 and 8, allocator at 12. path_list is the list of
	/// paths that ListPaths fills.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct path_buffer_vector
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct AF_FileInfo_vector
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct path_list
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct wstring_vector
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct DirectoryNode_ptr_vector
	{
	}

	/// <summary>
	/// Allocators, which hold no state.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct path_buffer_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct wstring_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct DirectoryNode_ptr_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct PathNode_ptr_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct map_node_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct set_node_allocator
	{
	}

	/// <summary>
	/// Map trees (map_tree, its bases map_tree_val and map_tree_nod): the head node pointer at 4
	/// and the size at 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct map_tree
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct map_tree_val
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct map_tree_nod
	{
		/// <summary>
		/// Left, parent and right at 0, 4 and 8, the color byte at 4432 and the sentinel flag at
		/// 4433.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 4436)]
		internal struct _Node
		{
		}
	}

	/// <summary>
	/// Set trees (set_tree, its bases set_tree_val and set_tree_nod), laid out as the map trees.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct set_tree
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct set_tree_val
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct set_tree_nod
	{
		/// <summary>
		/// Left, parent and right at 0, 4 and 8, the value at 12, color at 16 and the sentinel
		/// flag at 17.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 20)]
		internal struct _Node
		{
		}
	}
}

namespace ATL
{
	/// <summary>
	/// CStringData, the 16-byte header before a CString's text: string manager at 0, length at
	/// 4, allocated length at 8, reference count at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct CStringData
	{
	}

	/// <summary>
	/// CStringT and its base CSimpleStringT: one pointer to the text at 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CStringT
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CSimpleStringT
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 60)]
	internal struct CAtlBaseModule
	{
	}
}

namespace b
{
	/// <summary>
	/// A cloud file's details: the id at 0, the name compared by CompareFileInfo at 8, the name
	/// taken into a path buffer at 2056 and the folder flag byte at 4312.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4320)]
	internal struct AF_FileInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct AF_FileInfoComp
	{
	}

	/// <summary>
	/// isFile at 0, the path string at 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct _path_buffer
	{
	}

	/// <summary>
	/// A drive: vtable at 0, last error at 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CallaRix
	{
	}

	/// <summary>
	/// A SkyDrive drive: vtable at 0, last error at 4, the cached IsRegister answer at 8, the
	/// client at 12, the download item (gcroot_FolderItemInfo*) at 24, the upload item at 28 and
	/// the upload's name at 32.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 36)]
	internal struct CSkyDrive
	{
	}

	/// <summary>
	/// The drive (a CSkyDrive* for interface type 1) at 0, the interface type at 4 and the cancel
	/// flag at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct COnlineClient
	{
	}

	/// <summary>
	/// Log files: the file handle at 0, -1 when not open.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct COnlineClientlog
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CDriveLog
	{
	}

	/// <summary>
	/// The text pointer at 4 and a two-char inline buffer at 8, where the pointer points while
	/// the text is short.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct CStdString
	{
	}

	/// <summary>
	/// Data (malloc) at 4, count at 8, capacity at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct CStdPtrArray
	{
	}

	/// <summary>
	/// The root DirectoryNode* at 0, the separator at 4 and a flag byte at 6.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CPathSearcher2
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct PathNode
	{
	}

	/// <summary>
	/// A PathNode with children; the field at 28 is non-zero once it has any.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 36)]
	internal struct DirectoryNode
	{
	}

	/// <summary>
	/// Handles to managed objects, one GCHandle value in an int, as gcroot keeps them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct gcroot_SkyDriveAPI
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct gcroot_FolderItemInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct gcroot_String
	{
	}

	/// <summary>
	/// The module's start-up state: the handle (gcroot_String) to the message of the stage that
	/// runs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct HINSTANCE__
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct HRSRC__
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _SYSTEMTIME
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _FILETIME
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct _SECURITY_ATTRIBUTES
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _GUID
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct _RTL_CRITICAL_SECTION
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _EXCEPTION_POINTERS
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _s__ThrowInfo
	{
	}

	internal enum node_type
	{
		file,
		directory
	}

	internal enum OnlineInterfaceType
	{
		none,
		skydrive
	}

	internal enum __enative_startup_state
	{
		__uninitialized,
		__initializing,
		__initialized
	}

	internal static class Progress
	{
		internal enum State
		{
			NotStarted,
			Started,
			Finished
		}
	}
}
