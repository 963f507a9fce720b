/*
 * Builds AF_FileInfo records and vectors of _path_buffer by hand and checks the conversion, tidy,
 * push and destroy routines. A _path_buffer is 32 bytes: an int flag at 0 and a wstring at 4. An
 * AF_FileInfo is 4320 bytes, with its name at 2056 and a flag byte at 4312. A vector's three ints
 * point to its first element, its end and its capacity end.
 */
using System;
using b;
using Xunit;

namespace b.Tests
{
    public unsafe class FileListTests
    {
        private static void SetName(AF_FileInfo* info, string name)
        {
            // The name is UTF-16 and ends with a zero unit.
            char* text = (char*)((byte*)info + 2056);
            for (int i = 0; i < name.Length; i++)
            {
                text[i] = name[i];
            }
            text[name.Length] = '\0';
        }

        private static void MakePathBuffer(_path_buffer* buffer, int isFile, string path)
        {
            *(int*)buffer = isFile;
            fixed (char* text = path)
            {
                Module1.ConstructWideString((std.wstring*)((byte*)buffer + 4), text);
            }
        }

        private static string PathAt(std.path_buffer_vector* vector, int index)
        {
            // Element index times 32 from the first pointer, plus 4, reaches that element's
            // wstring.
            return ModuleMemory.Text((std.wstring*)((byte*)*(int*)vector + index * 32 + 4));
        }

        [Fact]
        public void FileInfoBecomesAPathBufferAndTheVectorIsTidied()
        {
            AF_FileInfo* info = (AF_FileInfo*)ModuleMemory.Alloc(2 * 4320);
            _path_buffer buffer;
            MakePathBuffer(&buffer, 0, "");

            SetName(info, "quarterly-report.doc");
            Module1.AF_FileInfo2path_buffer(info, &buffer);
            Assert.Equal("quarterly-report.doc", ModuleMemory.Text((std.wstring*)((byte*)&buffer + 4)));
            // The plain name gives flag 1.
            Assert.Equal(1, *(int*)&buffer);

            SetName(info, "photos");
            *((byte*)info + 4312) = 1;
            // With byte 4312 set to 1, the same conversion gives flag 0 for "photos".
            Module1.AF_FileInfo2path_buffer(info, &buffer);
            Assert.Equal("photos", ModuleMemory.Text((std.wstring*)((byte*)&buffer + 4)));
            Assert.Equal(0, *(int*)&buffer);
            Module1.DestroyPathBuffer(&buffer);

            std.AF_FileInfo_vector files;
            *(int*)&files = (int)info;
            *(int*)((byte*)&files + 4) = (int)info + 4320;
            *(int*)((byte*)&files + 8) = (int)info + 2 * 4320;
            // The vector spans two full records, and tidying sets all three pointers back to zero.
            Module1.TidyFileInfoVector(&files);
            Assert.Equal(0, *(int*)&files);
            Assert.Equal(0, *(int*)((byte*)&files + 4));
            Assert.Equal(0, *(int*)((byte*)&files + 8));
        }

        [Fact]
        public void PushPathBufferGrowsAndCopiesAnElementOfTheSameVector()
        {
            std.path_buffer_vector vector = default(std.path_buffer_vector);
            _path_buffer buffer;
            // The third path is longer than an inline wstring, so it needs its own storage.
            // Destroying the source after each push shows that the vector keeps its own copy.
            string[] paths = { "one", "two", "a path longer than inline", "four", "five" };
            // Capacity grows by half, and by at least one: 1, 2, 3, 4, then 4+2=6, and later
            // 6+3=9.
            int[] capacities = { 1, 2, 3, 4, 6 };

            for (int i = 0; i < paths.Length; i++)
            {
                MakePathBuffer(&buffer, i, paths[i]);
                Module1.PushPathBuffer(&vector, &buffer);
                Module1.DestroyPathBuffer(&buffer);
                Assert.Equal(capacities[i], ModuleMemory.VectorCapacity(&vector, 32));
            }
            for (int i = 0; i < paths.Length; i++)
            {
                Assert.Equal(paths[i], PathAt(&vector, i));
            }

            // Six fit, so this push fills the vector; the next reallocates while _Val points into
            // the old block.
            Module1.PushPathBuffer(&vector, (_path_buffer*)(*(int*)&vector + 2 * 32));
            // Growing from 6 to 9 moves the block while the source still points into the old one.
            // Element 6 must still get element 2's text and flag, and element 2 must stay intact.
            Module1.PushPathBuffer(&vector, (_path_buffer*)(*(int*)&vector + 2 * 32));
            Assert.Equal(7, ModuleMemory.VectorSize(&vector, 32));
            Assert.Equal(9, ModuleMemory.VectorCapacity(&vector, 32));
            Assert.Equal(paths[2], PathAt(&vector, 6));
            Assert.Equal(paths[2], PathAt(&vector, 2));
            // The flag 2 is the i that MakePathBuffer wrote for the third path.
            Assert.Equal(2, *(int*)(*(int*)&vector + 6 * 32));

            _path_buffer* first = (_path_buffer*)*(int*)&vector;
            // Destroys every element from first to end, and then the block itself is freed with
            // delete.
            Module1.DestroyPathBufferRange(first, (_path_buffer*)*(int*)((byte*)&vector + 4), null, default(std._Nonscalar_ptr_iterator_tag));
            Module1.delete((void*)first);
        }
    }
}
