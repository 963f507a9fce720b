/*
 * Calls Module1 functions on memory laid out by the tests. It covers name ordering, search in an
 * inline wstring, a drive's stored error code, and a reference-counted lock object that is shared
 * static state.
 */
using System;
using b;
using Xunit;

namespace b.Tests
{
    /// <summary>
    /// Module1's functions that need no native import.
    /// </summary>
    public unsafe class ManagedTests
    {
        /// <summary>
        /// Lays text out as an inline std.wstring (7 chars at most): text at 0, size at 16,
        /// capacity 7.
        /// </summary>
        internal static void MakeInlineString(std.wstring* str, string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                ((char*)str)[i] = text[i];
            }
            ((char*)str)[text.Length] = '\0';
            *(int*)((byte*)str + 16) = text.Length;
            *(int*)((byte*)str + 20) = 7;
        }

        private static void SetFileInfoName(AF_FileInfo* info, string name)
        {
            // Here the name is written starting at byte 8 of the record, and CompareFileInfo is
            // tested against that layout.
            char* text = (char*)((byte*)info + 8);
            for (int i = 0; i < name.Length; i++)
            {
                text[i] = name[i];
            }
            text[name.Length] = '\0';
        }

        [Fact]
        public void CompareFileInfoOrdersNamesDescending()
        {
            AF_FileInfo left;
            AF_FileInfo right;

            SetFileInfoName(&left, "b");
            SetFileInfoName(&right, "a");
            // The result is true when the left name sorts after the right one, which gives
            // descending order. Equal names give false.
            Assert.True(Module1.CompareFileInfo(null, &left, &right));
            Assert.False(Module1.CompareFileInfo(null, &right, &left));

            SetFileInfoName(&right, "b");
            Assert.False(Module1.CompareFileInfo(null, &left, &right));

            // Units are compared as signed 16-bit values, so one from 0x8000 sorts below ASCII.
            SetFileInfoName(&left, "\u8000");
            SetFileInfoName(&right, "a");
            Assert.False(Module1.CompareFileInfo(null, &left, &right));
            Assert.True(Module1.CompareFileInfo(null, &right, &left));
        }

        [Fact]
        public void FindInStringOnAnInlineString()
        {
            std.wstring str;
            MakeInlineString(&str, "abcabc");

            fixed (char* pattern = "ca")
            {
                // In "abcabc", "ca" occurs only at index 2. A search from 3 finds nothing and
                // returns uint.MaxValue.
                Assert.Equal(2u, Module1.FindInString(&str, pattern, 0u, 2u));
                Assert.Equal(uint.MaxValue, Module1.FindInString(&str, pattern, 3u, 2u));
                // A count of 0 matches the empty pattern at the start position 4.
                Assert.Equal(4u, Module1.FindInString(&str, pattern, 4u, 0u));
                // Position 7 lies past the six-character string, so the result is uint.MaxValue
                // even for an empty pattern.
                Assert.Equal(uint.MaxValue, Module1.FindInString(&str, pattern, 7u, 0u));
            }
        }

        [Fact]
        public void DriveKeepsItsLastErrorAndRefusesCopies()
        {
            CallaRix drive;
            *(int*)((byte*)&drive + 4) = 0;

            Module1.SetDriveLastError(&drive, 5u);
            Assert.Equal(5u, Module1.GetDriveLastError(&drive));
            Assert.Equal('\\', Module1.GetDriveSeparator(&drive));

            // The copy is refused and leaves -12003 as the drive's last error, replacing the 5.
            Assert.False(Module1.DriveCopyFile(&drive, null, null));
            Assert.Equal(unchecked((uint)-12003), Module1.GetDriveLastError(&drive));
        }

        [Fact]
        public void LockObjectLivesFromTheFirstReferenceToTheLast()
        {
            // The lock object and its count are static and shared with other tests. They are saved
            // and then freed, so this test starts with no object, and they are restored at the
            // end.
            object saved = Module1.GetLockObject();
            int savedCount = Module1.lockReferenceCount;
            Module1.FreeLockObject();

            Module1.AddLockReference();
            // The first reference creates the object, and the second gets the same instance.
            object first = Module1.GetLockObject();
            Assert.NotNull(first);
            Module1.AddLockReference();
            Assert.Same(first, Module1.GetLockObject());
            Module1.ReleaseLockReference();
            // The object lives until the count drops back to zero.
            Assert.True(Module1.HasLockObject());
            Module1.ReleaseLockReference();
            Assert.False(Module1.HasLockObject());

            if (saved != null)
            {
                Module1.SetLockObject(saved);
            }
            Module1.lockReferenceCount = savedCount;
        }
    }
}
