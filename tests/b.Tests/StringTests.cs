/*
 * Tests the module's three string kinds by building each one in memory and reading its fields at
 * fixed offsets with ModuleMemory. The std.wstring tests cover inline versus heap storage,
 * reserving, move assignment, comparing by offset and a vector of strings. The CString tests start
 * from a hand-built header to check growing, forking a shared buffer and trimming. The CStdString
 * test lays out a 12-byte object whose text pointer points at its own offset 8.
 */
using System;
using b;
using Xunit;

namespace b.Tests
{
    /// <summary>
    /// std::wstring (std.wstring), ATL CString and CStdString through Module1's functions.
    /// </summary>
    public unsafe class StringTests
    {
        private static void Construct(std.wstring* str, string text)
        {
            // The text is pinned so the module copies from a fixed address.
            fixed (char* chars = text)
            {
                Module1.ConstructWideString(str, chars);
            }
        }

        [Fact]
        public void ConstructWideStringIsInlineWhenShortAndOnTheHeapWhenLong()
        {
            std.wstring shortString;
            std.wstring longString;
            Construct(&shortString, "abc");
            Construct(&longString, "the quick brown fox");

            Assert.Equal("abc", ModuleMemory.Text(&shortString));
            // Three chars stay in the inline buffer, with room for 7 chars plus a terminator, so
            // StringAt(0) returns the object's own address.
            Assert.Equal(7, ModuleMemory.Capacity(&shortString));
            Assert.True(Module1.StringAt(&shortString, 0u) == (char*)&shortString);
            Assert.Equal("the quick brown fox", ModuleMemory.Text(&longString));
            // 19 chars exceed the inline 7, so the text moves to a heap buffer of at least that
            // size.
            Assert.True(ModuleMemory.Capacity(&longString) >= 19);

            fixed (char* brown = "brown")
            fixed (char* fox = "the quick brown fox")
            fixed (char* cat = "the quick brown cat")
            {
                // "brown" starts at index 10. A search from 11 finds nothing and returns
                // uint.MaxValue.
                Assert.Equal(10u, Module1.FindInString(&longString, brown, 0u, 5u));
                Assert.Equal(uint.MaxValue, Module1.FindInString(&longString, brown, 11u, 5u));
                Assert.True(Module1.StringEquals(&longString, fox));
                Assert.False(Module1.StringEquals(&longString, cat));
                // Equality needs the same length and content, so a different, shorter string is
                // unequal.
                Assert.False(Module1.StringEquals(&longString, brown));
            }
            // Only the long string holds a heap buffer to release.
            Module1.TidyString(&longString);
        }

        [Fact]
        public void ReserveStringGrowsAndTrimsBackInline()
        {
            std.wstring str;
            Construct(&str, "abc");

            Module1.ReserveString(&str, 20u);
            Assert.True(ModuleMemory.Capacity(&str) >= 20);
            Assert.Equal("abc", ModuleMemory.Text(&str));

            // A request of 3 fits within the inline 7, so the text moves back inline and the
            // capacity returns to 7.
            Module1.ReserveString(&str, 3u);
            Assert.Equal(7, ModuleMemory.Capacity(&str));
            Assert.Equal("abc", ModuleMemory.Text(&str));

            // A capacity below the size is ignored.
            Module1.ReserveString(&str, 2u);
            Assert.Equal("abc", ModuleMemory.Text(&str));
        }

        [Fact]
        public void AssignStringMovesAndAssignFromInsideKeepsTheTail()
        {
            std.wstring source;
            std.wstring target;
            Construct(&source, "a string on the heap");
            Construct(&target, "old");
            // The heap buffer address is recorded to show that the move hands over the pointer
            // instead of copying the text.
            int buffer = *(int*)&source;

            Module1.MoveAssignString(&target, &source);
            Assert.Equal("a string on the heap", ModuleMemory.Text(&target));
            Assert.Equal(buffer, *(int*)&target);
            Assert.Equal("", ModuleMemory.Text(&source));
            Assert.Equal(7, ModuleMemory.Capacity(&source));

            // The source lies inside the target's own buffer. The result keeps the 11-char tail
            // that starts at index 9.
            Module1.AssignStringChars(&target, Module1.StringAt(&target, 9u), 100u);
            Assert.Equal("on the heap", ModuleMemory.Text(&target));
            Module1.TidyString(&target);
        }

        [Fact]
        public void StringComparesByOffsetAndRejectsAnOffsetPastTheSize()
        {
            std.wstring str;
            Construct(&str, "abcdef");

            fixed (char* cd = "cd")
            fixed (char* cdx = "cdx")
            {
                // Two chars at offset 2 give "cd", which is equal. A count of 4 gives "cdef",
                // which is longer, so 1. "cdx" is longer than "cd", so -1.
                Assert.Equal(0, Module1.CompareStringChars(&str, 2u, 2u, cd, 2u));
                Assert.Equal(1, Module1.CompareStringChars(&str, 2u, 4u, cd, 2u));
                Assert.Equal(-1, Module1.CompareStringChars(&str, 2u, 2u, cdx, 3u));
                // Addresses pass through IntPtr because the lambda cannot use a fixed local or
                // take the address of a captured one.
                IntPtr strAddress = (IntPtr)(&str);
                IntPtr cdAddress = (IntPtr)cd;
                // Offset 7 is past the size of 6, so the call throws.
                Assert.Throws<ArgumentOutOfRangeException>(() => Module1.CompareStringChars((std.wstring*)strAddress, 7u, 1u, (char*)cdAddress, 2u));
            }
        }

        [Fact]
        public void PushStringGrowsTheVectorAndMovesTheStrings()
        {
            std.wstring_vector vector = default(std.wstring_vector);
            std.wstring str;
            string[] texts = { "one", "two", "a string longer than inline", "four", "five" };
            // Growth is by half the capacity, or by the one element needed when that is more.
            int[] capacities = { 1, 2, 3, 4, 6 };

            for (int i = 0; i < texts.Length; i++)
            {
                Construct(&str, texts[i]);
                // The push moves str into the vector and leaves it empty, so the next Construct
                // can reuse it without tidying.
                Module1.PushString(&vector, &str);
                Assert.Equal("", ModuleMemory.Text(&str));
                // Elements are 28 bytes each. Capacity goes 0→1, 1→2 and 2→3 by the one element
                // needed, 3→4 by half of 3 rounded down, and 4→6 by half of 4.
                Assert.Equal(capacities[i], ModuleMemory.VectorCapacity(&vector, 28));
            }
            for (int i = 0; i < texts.Length; i++)
            {
                // Element i sits at first + i*28. The long third string must survive each
                // regrowth.
                Assert.Equal(texts[i], ModuleMemory.Text((std.wstring*)(*(int*)&vector + i * 28)));
            }
            Module1.TidyStringVector(&vector);
            Assert.Equal(0, *(int*)&vector);
        }

        [Fact]
        public void GetBufferGrowsOrForksTheCString()
        {
            // The header holds length 5, allocated length 100 and one reference.
            char* text = ModuleMemory.NewCString("hello", 100, 1);
            // The CSimpleStringT is made by copying the text pointer into it.
            ATL.CSimpleStringT str = *(ATL.CSimpleStringT*)&text;

            // 50 fits in the 100 allocated, and the buffer is not shared, so the same pointer
            // comes back.
            Assert.True(Module1.GetBuffer(&str, 50) == text);
            char* grown = Module1.GetBuffer(&str, 120);
            // A request of 120 gives 150, which is half again the old 100 and more than the 120
            // asked for.
            Assert.Equal(150, ModuleMemory.CStringHeader(grown, 8));
            Assert.Equal("hello", new string(grown));

            char* other = ModuleMemory.NewCString("hello", 100, 1);
            ATL.CSimpleStringT second = *(ATL.CSimpleStringT*)&other;
            // Half again 100 is only 150, less than 200, so exactly 200 is allocated.
            Module1.PrepareWrite(&second, 200);
            Assert.Equal(200, ModuleMemory.CStringHeader(Module1.GetStringPointer(&second), 8));

            char* shared = ModuleMemory.NewCString("shared", 10, 2);
            ATL.CSimpleStringT third = *(ATL.CSimpleStringT*)&shared;
            // With two references, even 8 chars (under 10) forces a copy into a new buffer with
            // one reference. The old buffer keeps its text and drops to one reference.
            char* forked = Module1.GetBuffer(&third, 8);
            Assert.True(forked != shared);
            Assert.Equal("shared", new string(forked));
            Assert.Equal(1, ModuleMemory.CStringHeader(forked, 12));
            Assert.Equal(1, ModuleMemory.CStringHeader(shared, 12));
            Assert.Equal("shared", new string(shared));

            IntPtr thirdAddress = (IntPtr)(&third);
            // A negative length is rejected.
            Assert.Throws<ArgumentException>(() => Module1.GetBuffer((ATL.CSimpleStringT*)thirdAddress, -1));
        }

        [Fact]
        public void TrimRightCharDropsOnlyTheTrailingRun()
        {
            char* text = ModuleMemory.NewCString("a//b//", 10, 1);
            ATL.CStringT str = *(ATL.CStringT*)&text;

            // Only the trailing run of slashes goes, so the inner "//" stays and the header length
            // drops from 6 to 4.
            Module1.TrimRightChar(&str, '/');
            Assert.Equal("a//b", new string(Module1.GetStringPointer((ATL.CSimpleStringT*)&str)));
            Assert.Equal(4, ModuleMemory.CStringHeader(text, 4));
        }

        [Fact]
        public void CopyCharsCheckedCopiesTheTerminatorAndThrowsOnAnErrno()
        {
            // 20 zeroed bytes hold 10 chars.
            char* dest = (char*)ModuleMemory.Alloc(20);
            // The 'x' shows whether the terminator after "abc" gets written.
            dest[3] = 'x';

            fixed (char* abc = "abc")
            {
                // A count of -1 copies the whole source, terminator included.
                Module1.CopyCharsChecked(dest, 10, abc, -1);
                Assert.Equal("abc", new string(dest));
                Assert.Equal('\0', dest[3]);

                IntPtr destAddress = (IntPtr)dest;
                IntPtr abcAddress = (IntPtr)abc;
                // Two chars cannot hold "abc" plus a terminator, and a null source with count 3
                // also throws.
                Assert.Throws<ArgumentException>(() => Module1.CopyCharsChecked((char*)destAddress, 2, (char*)abcAddress, -1));
                Assert.Throws<ArgumentException>(() => Module1.CopyCharsChecked((char*)destAddress, 10, null, 3));
            }
        }

        [Fact]
        public void CStdStringAssignsAppendsComparesAndChangesCase()
        {
            // The 12 zeroed bytes get their offset-4 field set to the address of offset 8, so the
            // text pointer starts at the object's own storage.
            CStdString* str = (CStdString*)ModuleMemory.Alloc(12);
            *(int*)((byte*)str + 4) = (int)str + 8;

            fixed (char* hello = "Hello")
            fixed (char* world = " World")
            fixed (char* helloWorld = "Hello World")
            fixed (char* lower = "hello world")
            fixed (char* after = "Hello Xorld")
            {
                Module1.AssignStdString(str, hello);
                Module1.AppendStdString(str, world);
                Assert.Equal("Hello World", new string(Module1.GetStdStringText(str)));
                Assert.True(Module1.StdStringEquals(str, helloWorld));
                // 'W' sorts before 'X', so the string is less than "Hello Xorld". It is greater
                // than its own prefix "Hello".
                Assert.True(Module1.StdStringLess(str, after));
                Assert.True(Module1.StdStringGreater(str, hello));
                // Zero means equal once case is ignored.
                Assert.Equal(0, Module1.CompareNoCase(str, lower));
                // The last 'l' in "Hello World" is at index 9, and a missing char gives -1.
                Assert.Equal(9, Module1.ReverseFind(str, 'l'));
                Assert.Equal(-1, Module1.ReverseFind(str, 'z'));

                Module1.MakeUpper(str);
                Assert.Equal("HELLO WORLD", new string(Module1.GetStdStringText(str)));
                Module1.MakeLower(str);
                Assert.Equal("hello world", new string(Module1.GetStdStringText(str)));
            }

            // One char is kept inline; appending the string to itself reads its own text.
            Module1.AssignStdString(str, 'x');
            // A single char keeps the text pointer at offset 8.
            Assert.Equal((int)str + 8, *(int*)((byte*)str + 4));
            Module1.AppendStdString(str, str);
            Assert.Equal("xx", new string(Module1.GetStdStringText(str)));
            // After emptying, the text reads as an empty string.
            Module1.EmptyStdString(str);
            Assert.Equal("", new string(Module1.GetStdStringText(str)));
        }
    }
}
