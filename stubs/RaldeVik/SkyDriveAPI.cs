// Stand-in for the SkyDrive client library (RaldeVik.SkyDriveAPI) that module b calls: a sign-in
// service, so only a plain replacement. It answers from the local folder named by the
// environment variable CLOUD_ROOT, the folder that the AF stand-in (stubs/native/AF.c) serves:
// a user is registered when that folder holds a folder of the user's name. It starts no
// transfers, so there is never one to cancel.
using System;
using System.IO;

namespace RaldeVik
{
    public class SkyDriveAPI
    {
        /// <summary>
        /// 1 when CLOUD_ROOT holds a folder named username, else 0.
        /// </summary>
        public int IsRegister(String username)
        {
            string root = Environment.GetEnvironmentVariable("CLOUD_ROOT");
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(username))
            {
                return 0;
            }
            return Directory.Exists(Path.Combine(root, username)) ? 1 : 0;
        }

        public void CancelDownloadFile(String resourceId)
        {
        }

        public void CancelUploadFile(String resourceId, String fileName)
        {
        }
    }

    public class FolderItemInfo
    {
        public String ResourceId { get; set; }
    }
}
