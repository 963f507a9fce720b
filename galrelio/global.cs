/*
 * Holds constants and static state shared across windows: job-type codes, custom window message
 * IDs, the main window and its handle, and the INI path. It also has helpers to dim the main
 * window around modal dialogs, convert between job-type codes and job IDs, and test whether a
 * second named mutex already exists. m_wnd must be assigned before AnimationShowDialog is called
 * or any control reads it.
 */
using System;
using System.IO;
using System.Threading;

using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Net.Sockets;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;

using System.Xml.Serialization;


using System.Runtime.InteropServices;


namespace galrelio
{
    class global
    {
        public const int WHO_CLOUD = 0;
        public const int WHO_FILES = 1;
        public const int WHO_IMAGE = 2;

        public const string APP_CAPTION = "Zentrix Backup Now EZ";
        public const string APP_PID = "{9272A782-9B4E-4C3D-8F31-A145BA698CD0}";

        //customized window messages
        public const int WM_OPEN_RESTORE = 1025;
        /// <summary>
        /// These IDs sit just above WM_USER (1024). MainWindow.WndProc acts on WM_SHOW_WINDOW and
        /// WM_SHUTDOWN_WINDOW.
        /// </summary>
        public const int WM_SHOW_WINDOW = 1026;
        public const int WM_SHOW_DEBUGOPTION = 1027;
        public const int WM_SHUTDOWN_WINDOW = 1028;

        /// <summary>
        /// Returns the full path of IShadow.ini in the application base directory, or an empty
        /// string when the file is absent, which callers test before reading.
        /// </summary>
        public static string getAppIni() {
            string sIniFile = AppDomain.CurrentDomain.BaseDirectory + "IShadow.ini";
            if (File.Exists(sIniFile) == false)
                sIniFile = "";
            return sIniFile;
        }

        public static MainWindow m_wnd;
        public static IntPtr hWnd;

        /// <summary>
        /// Fades the main window to half opacity over one second and shows the child modally,
        /// blocking until it closes. It then fades the main window back to full opacity over 200
        /// ms.
        /// </summary>
        public static void AnimationShowDialog(System.Windows.Window wnd_child)
        {
            DoubleAnimation anim_dark = new DoubleAnimation(1, 0.5, new Duration(TimeSpan.FromSeconds(1)));
            global.m_wnd.BeginAnimation(System.Windows.Window.OpacityProperty, anim_dark);

            wnd_child.Owner = global.m_wnd;
            wnd_child.ShowDialog();

            global.m_wnd.Opacity = 1;

            DoubleAnimation anim_bright = new DoubleAnimation(0.5, 1, new Duration(TimeSpan.FromMilliseconds(200)));
            global.m_wnd.BeginAnimation(System.Windows.Window.OpacityProperty, anim_bright);
        }

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(System.IntPtr hWnd, int msg, System.IntPtr wP, System.IntPtr lP);

        /// <summary>
        /// Example: WHO_FILES (1) becomes 0, WHO_IMAGE (2) becomes 1 and WHO_CLOUD (0) becomes 2.
        /// Any other value passes through unchanged.
        /// </summary>
        public static int getJobID(int nWho)
        {
            switch (nWho)
            {
                case WHO_FILES: return 0;
                case WHO_IMAGE: return 1;
                case WHO_CLOUD: return 2;
                default: return nWho;
            }
        }

        /// <summary>
        /// Inverse of getJobID for 0 to 2, but unknown IDs become WHO_CLOUD, so
        /// getWhoFromJobID(getJobID(5)) returns 0, not 5.
        /// </summary>
        public static int getWhoFromJobID(int nJobID)
        {
            switch (nJobID)
            {
                case 0: return WHO_FILES;
                case 1: return WHO_IMAGE;
                case 2: return WHO_CLOUD;
                default: return WHO_CLOUD;
            }
        }

        public static bool isBunezv4Exist() {

            string appName = @global.APP_PID + ".Bunezv4";
            bool bCreatedNew;

            Mutex mutex = new Mutex(true, appName, out bCreatedNew);
            Trace.WriteLineIf(true, "BunezLite: mutex->" + bCreatedNew);
            // A newly created mutex means no other process holds the name, so the result is false.
            // In either case the probe's handle is released before returning.
            if (bCreatedNew)
            {
                mutex.Dispose();                
                mutex.Close();

                return false;
            }
            else
            {
                mutex.Dispose();
                mutex.Close();

                return true;
            }
        }
    }
} // namespace
