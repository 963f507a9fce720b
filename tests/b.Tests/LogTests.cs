/*
 * Opens, closes and destroys the module's log objects on real files in a fresh temporary folder.
 * The handle sits at offset 0 and returns to -1 on close, so a later close or destroy does not
 * close a handle that the system has since reused.
 */
using System;
using System.IO;
using b;
using Xunit;

namespace b.Tests
{
    public unsafe class LogTests
    {
        private static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void* Open(string path)
        {
            fixed (char* name = path)
            {
                // The numbers are the Win32 values for read and write access, shared reading and
                // writing, and OPEN_ALWAYS.
                return Module1.CreateFileW(name, 3221225472u, 3u, null, 4u, 0u, null);
            }
        }

        [Fact]
        public void OpenLogCreatesTheFileAndKeepsItsHandle()
        {
            string folder = MakeFolder();
            string path = Path.Combine(folder, "client.log");
            COnlineClientlog log;
            Module1.ConstructLog(&log);

            fixed (char* name = path)
            {
                Assert.True(Module1.OpenLog(&log, name));
            }
            Assert.True(File.Exists(path));
            // -1 is INVALID_HANDLE_VALUE. An open log holds anything else.
            Assert.NotEqual(-1, *(int*)&log);
            Module1.CloseLog(&log);
            Assert.Equal(-1, *(int*)&log);

            fixed (char* missing = Path.Combine(folder, "missing", "client.log"))
            {
                // A missing folder makes the open fail, and the handle stays -1.
                Assert.False(Module1.OpenLog(&log, missing));
            }
            Assert.Equal(-1, *(int*)&log);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A second close, or the destroy after a close, must not close a handle that another file
        /// has been given since.
        /// </summary>
        [Fact]
        public void ClosingTwiceClosesOnce()
        {
            string folder = MakeFolder();
            COnlineClientlog clientLog;
            CDriveLog driveLog;

            fixed (char* name = Path.Combine(folder, "client.log"))
            {
                Module1.OpenLog(&clientLog, name);
            }
            Module1.CloseLog(&clientLog);
            // "other" may be given the handle value that was just freed.
            void* other = Open(Path.Combine(folder, "other.log"));
            Module1.CloseLog(&clientLog);
            Module1.DestroyLog(&clientLog);
            // If the second close or the destroy had closed that reused handle, CloseHandle would
            // return 0 here.
            Assert.Equal(1, Module1.CloseHandle(other));

            *(int*)&driveLog = (int)Open(Path.Combine(folder, "drive.log"));
            Module1.CloseDriveLog(&driveLog);
            other = Open(Path.Combine(folder, "other.log"));
            Module1.CloseDriveLog(&driveLog);
            Assert.Equal(1, Module1.CloseHandle(other));
            Directory.Delete(folder, true);
        }
    }
}
