/*
 * Takes a user and file id, logs in with an empty password, gathers the file in 4096-byte chunks
 * and prints it as UTF-8; exit code 2 means bad usage, 1 a failed login or read, and 0 success.
 */
using System;
using System.IO;
using System.Text;
using b;

namespace b.Example
{
    /// <summary>
    /// Logs in to the cloud that CLOUD_ROOT names through module b's online client, reads a file
    /// through ReadRemoteFile and prints it.
    /// </summary>
    internal static class Program
    {
        private unsafe static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono b.Example.exe USER FILE_ID");
                return 2;
            }
            COnlineClient client = default(COnlineClient);
            byte[] buffer = new byte[4096];
            MemoryStream text = new MemoryStream();
            int read = 0;
            // Pinning gives the native calls stable pointers for the login, the reads and the
            // close.
            fixed (char* user = args[0])
            fixed (char* password = "")
            fixed (char* fileId = args[1])
            fixed (byte* bytes = buffer)
            {
                if (!Module1.Login(&client, user, password))
                {
                    Console.Error.WriteLine("cannot log in as " + args[0]);
                    return 1;
                }
                // Each true result appends read bytes; the loop stops at the first false.
                while (Module1.ReadRemoteFile(&client, fileId, bytes, buffer.Length, &read))
                {
                    text.Write(buffer, 0, read);
                }
                Module1.CloseRemoteFile(&client, fileId);
            }
            // A negative final count means the read failed. It is checked only after the file is
            // closed.
            if (read < 0)
            {
                Console.Error.WriteLine("cannot read " + args[1]);
                return 1;
            }
            Console.Write(Encoding.UTF8.GetString(text.ToArray()));
            return 0;
        }
    }
}
