using System;
using b;

namespace b.Tests
{
    /// <summary>
    /// Inputs laid out as Module1's comments say. A block whose address the module keeps in a
    /// 32-bit field comes from the module's own allocator.
    /// </summary>
    internal static unsafe class ModuleMemory
    {
        internal static byte* Alloc(int size)
        {
            byte* block = (byte*)Module1.@new((uint)size);
            for (int i = 0; i < size; i++)
            {
                block[i] = 0;
            }
            return block;
        }

        internal static string Text(std.wstring* str)
        {
            return new string(Module1.StringAt(str, 0u), 0, *(int*)((byte*)str + 16));
        }

        internal static int Capacity(std.wstring* str)
        {
            return *(int*)((byte*)str + 20);
        }

        /// <summary>
        /// Elements between first and end, for a vector of elementSize-byte elements.
        /// </summary>
        internal static int VectorCapacity(void* vector, int elementSize)
        {
            return (*(int*)((byte*)vector + 8) - *(int*)vector) / elementSize;
        }

        internal static int VectorSize(void* vector, int elementSize)
        {
            return (*(int*)((byte*)vector + 4) - *(int*)vector) / elementSize;
        }

        /// <summary>
        /// A CString of allocLength chars holding text, with its CStringData header (manager 0,
        /// length, allocated length, references) from the module's malloc. Returns the text.
        /// </summary>
        internal static char* NewCString(string text, int allocLength, int references)
        {
            byte* data = (byte*)Module1.malloc((uint)(16 + (allocLength + 1) * 2));
            *(int*)data = 0;
            *(int*)(data + 4) = text.Length;
            *(int*)(data + 8) = allocLength;
            *(int*)(data + 12) = references;
            char* chars = (char*)(data + 16);
            for (int i = 0; i < text.Length; i++)
            {
                chars[i] = text[i];
            }
            chars[text.Length] = '\0';
            return chars;
        }

        internal static int CStringHeader(char* text, int offset)
        {
            return *(int*)((byte*)text - 16 + offset);
        }
    }
}
