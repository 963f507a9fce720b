/*
 * Exercises the module's path-tree helpers through raw pointers. The first test constructs a path
 * searcher and reads its root pointer and separator fields at fixed offsets. The second grows a
 * vector of DirectoryNode pointers one push at a time.
 */
using System;
using b;
using Xunit;

namespace b.Tests
{
    public unsafe class PathTreeTests
    {
        [Fact]
        public void ConstructPathSearcherMakesAnEmptyRoot()
        {
            CPathSearcher2 searcher;
            Module1.ConstructPathSearcher(&searcher);

            // The searcher's first four bytes hold the root node pointer, the char at offset 4 is
            // the separator, and the byte at offset 6 is expected to be zero.
            DirectoryNode* root = (DirectoryNode*)*(int*)&searcher;
            Assert.True(root != null);
            Assert.Equal('/', *(char*)((byte*)&searcher + 4));
            Assert.Equal(0, *((byte*)&searcher + 6));
            Assert.Equal(node_type.directory, Module1.GetDirectoryNodeType(root));
            Assert.False(Module1.DirectoryNodeHasChildren(root));
            Module1.delete((void*)root);
        }

        [Fact]
        public void PushDirectoryNodeGrowsAndCopiesAnElementOfTheSameVector()
        {
            std.DirectoryNode_ptr_vector vector = default(std.DirectoryNode_ptr_vector);
            int[] capacities = { 1, 2, 3 };

            for (int i = 0; i < 3; i++)
            {
                // These addresses are never dereferenced; they are distinct values that show the
                // order in which elements are copied.
                DirectoryNode* node = (DirectoryNode*)(0x1000 * (i + 1));
                Module1.PushDirectoryNode(&vector, &node);
                Assert.Equal(capacities[i], ModuleMemory.VectorCapacity(&vector, 4));
            }
            // The vector is full here (size 3, capacity 3), and the pushed value lives in its own
            // first element. The push must read 0x1000 before the old buffer is released, or
            // element 3 would be wrong.
            Module1.PushDirectoryNode(&vector, (DirectoryNode**)*(int*)&vector);

            int* nodes = (int*)*(int*)&vector;
            Assert.Equal(4, ModuleMemory.VectorSize(&vector, 4));
            Assert.Equal(new[] { 0x1000, 0x2000, 0x3000, 0x1000 }, new[] { nodes[0], nodes[1], nodes[2], nodes[3] });
            Module1.TidyDirectoryVector(&vector);
            // Tidying releases the buffer and leaves the first pointer at zero.
            Assert.Equal(0, *(int*)&vector);
        }
    }
}
