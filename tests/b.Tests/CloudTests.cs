using System;
using System.IO;
using System.Runtime.InteropServices;
using b;
using RaldeVik;
using Xunit;

namespace b.Tests
{
    /// <summary>
    /// The online client over the AF and SkyDrive stand-ins, both serving the CLOUD_ROOT folder.
    /// </summary>
    public unsafe class CloudTests
    {
        private static string MakeCloud()
        {
            // A new Guid gives every call its own root, so files from another test cannot leak in.
            string root = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "alice"));
            File.WriteAllText(Path.Combine(root, "alice", "notes.txt"), "hello cloud");
            Environment.SetEnvironmentVariable("CLOUD_ROOT", root);
            return root;
        }

        private static string Read(COnlineClient* client, char* fileId, int count, out int read)
        {
            // 64 bytes is the largest count the tests pass.
            byte[] buffer = new byte[64];
            int bytesRead;
            fixed (byte* bytes = buffer)
            {
                Module1.ReadRemoteFile(client, fileId, bytes, count, &bytesRead);
            }
            read = bytesRead;
            // Clamping keeps a negative bytesRead from reaching GetString, which would throw on a
            // negative count.
            return System.Text.Encoding.ASCII.GetString(buffer, 0, Math.Max(bytesRead, 0));
        }

        /// <summary>
        /// A CSkyDrive whose client handle at 12 holds a SkyDriveAPI, and its cached answer
        /// at 8 set to 7.
        /// </summary>
        private static CSkyDrive* NewSkyDrive()
        {
            // 36 bytes covers the last field, the string handle at 32.
            CSkyDrive* drive = (CSkyDrive*)ModuleMemory.Alloc(36);
            *(int*)((byte*)drive + 12) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new SkyDriveAPI()));
            *(int*)((byte*)drive + 8) = 7;
            return drive;
        }

        [Fact]
        public void CloudFileIsReadSoughtAndClosed()
        {
            string root = MakeCloud();
            COnlineClient client = default(COnlineClient);
            int read;

            fixed (char* user = "alice")
            fixed (char* nobody = "nobody")
            fixed (char* password = "secret")
            fixed (char* fileId = "alice/notes.txt")
            {
                // "nobody" has no folder in the cloud root, so this login is expected to fail.
                Assert.False(Module1.Login(&client, nobody, password));
                Assert.True(Module1.Login(&client, user, password));

                // Traced through "hello cloud": reading 5 bytes leaves the pointer at 5, and
                // seeking to 6 skips the space. The 64-byte read returns the remaining "cloud",
                // and a read at the end returns 0 bytes.
                Assert.Equal("hello", Read(&client, fileId, 5, out read));
                Assert.Equal(5L, Module1.GetRemoteFilePointer(&client, fileId));
                Assert.Equal(6L, Module1.SetRemoteFilePointer(&client, fileId, 6L));
                Assert.Equal("cloud", Read(&client, fileId, 64, out read));
                Assert.Equal("", Read(&client, fileId, 64, out read));
                Assert.Equal(0, read);

                // The first close succeeds. The second finds the file already closed and returns
                // false.
                Assert.True(Module1.CloseRemoteFile(&client, fileId));
                Assert.False(Module1.CloseRemoteFile(&client, fileId));
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void CancelClientSetsTheFlagThatTheProgressCallbackReturns()
        {
            COnlineClient client = default(COnlineClient);

            // A zeroed client has the cancel flag clear, so the callback returns 0. After
            // CancelClient it returns 1.
            Assert.Equal(0, Module1.CancelProgressCallback(100L, 10L, &client));
            Module1.CancelClient(&client);
            Assert.Equal(1, Module1.CancelProgressCallback(100L, 10L, &client));
        }

        [Fact]
        public void IsUserRegisteredAsksTheSkyDriveClientOnlyForTypeOne()
        {
            string root = MakeCloud();
            CSkyDrive* drive = NewSkyDrive();
            COnlineClient client = default(COnlineClient);
            *(int*)&client = (int)drive;

            fixed (char* user = "alice")
            fixed (char* nobody = "nobody")
            {
                // The interface type is still 0, not skydrive, so the cached answer stays at the 7
                // that NewSkyDrive wrote. This shows that SkyDriveAPI was not asked.
                Assert.False(Module1.IsUserRegistered(&client, user));
                Assert.Equal(7, *(int*)((byte*)drive + 8));

                *(int*)((byte*)&client + 4) = (int)OnlineInterfaceType.skydrive;
                // With type skydrive, each call stores IsRegister's answer at offset 8: 1 for
                // alice and 0 for nobody.
                Assert.True(Module1.IsUserRegistered(&client, user));
                Assert.Equal(1, *(int*)((byte*)drive + 8));
                Assert.False(Module1.IsUserRegistered(&client, nobody));
                Assert.Equal(0, *(int*)((byte*)drive + 8));
            }
            // Frees the GCHandle that NewSkyDrive allocated.
            Module1.FreeApiHandle((gcroot_SkyDriveAPI*)((byte*)drive + 12));
            Directory.Delete(root, true);
        }

        [Fact]
        public void CancelSkyDriveFileZeroesBothTransferHandles()
        {
            CSkyDrive* drive = NewSkyDrive();
            gcroot_FolderItemInfo* download = (gcroot_FolderItemInfo*)ModuleMemory.Alloc(4);
            gcroot_FolderItemInfo* upload = (gcroot_FolderItemInfo*)ModuleMemory.Alloc(4);
            Module1.AllocFolderItemHandle(download);
            Module1.SetFolderItem(download, new FolderItemInfo { ResourceId = "file.1" });
            Module1.AllocFolderItemHandle(upload);
            Module1.SetFolderItem(upload, new FolderItemInfo { ResourceId = "file.2" });
            Module1.AllocStringHandle((gcroot_String*)((byte*)drive + 32));
            Module1.SetStringTarget((gcroot_String*)((byte*)drive + 32), "notes.txt");
            *(int*)((byte*)drive + 24) = (int)download;
            *(int*)((byte*)drive + 28) = (int)upload;

            // The cancel clears both transfer fields. A second cancel with both fields zero still
            // returns true.
            Assert.True(Module1.CancelSkyDriveFile(drive, 1L));
            Assert.Equal(0, *(int*)((byte*)drive + 24));
            Assert.Equal(0, *(int*)((byte*)drive + 28));
            Assert.True(Module1.CancelSkyDriveFile(drive, 1L));

            // The handles are freed through the local pointers, because the drive's copies were
            // zeroed by the cancel.
            Module1.FreeFolderItemHandle(download);
            Module1.FreeFolderItemHandle(upload);
            Module1.FreeStringHandle((gcroot_String*)((byte*)drive + 32));
            Module1.FreeApiHandle((gcroot_SkyDriveAPI*)((byte*)drive + 12));
        }
    }
}
