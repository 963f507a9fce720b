/*
 * Runs one hidden main window per mutex name. The constructor takes a named mutex and shuts the
 * application down if the name already exists. Once the window is loaded, init registers the
 * window and its handle in global, hooks a message procedure, and loads localized text
 * asynchronously, using the language code from the INI file. The window stays hidden until
 * WM_SHOW_WINDOW arrives, and WM_SHUTDOWN_WINDOW closes it and ends the application.
 */
using System;
using System.Windows;


using System.Windows.Controls;

using System.Windows.Interop;


using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Media.Animation;


namespace galrelio
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kept in a field so the named mutex stays open while this window lives, which makes any
        /// later instance see bCreatedNew as false.
        /// </summary>
        private Mutex mutex;

        public MainWindow()
        {

            string appName = @global.APP_PID + ".Bunezv4.Lite";
            bool bCreatedNew;

            // Requests initial ownership. bCreatedNew comes back false when a mutex of this name
            // already exists.
            mutex = new Mutex(true, appName, out bCreatedNew);

            if (!bCreatedNew)
            {
                // Another instance holds the name, so this one exits without building its UI.
                App.Current.Shutdown();
            }
            else
            {
                InitializeComponent();
            }
        }

        public delegate void initDelegate();
        public dataXml_mui m_data_mui = new dataXml_mui();

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
			init();               
            schedule_msg.initMsg();
			// Hidden only after init, which needs the window handle that exists by the time Loaded
			// fires.
			this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns hWnd and leaves bHandled unchanged, so every message still goes on to default
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool bHandled)
        {
            switch (msg)
            {
                case global.WM_SHOW_WINDOW:
                    {
                        this.Visibility = Visibility.Visible;
                        this.Topmost = true;
                        this.WindowState = WindowState.Normal;
                        // Setting Topmost on and then off brings the window to the front without
                        // keeping it pinned above other windows.
                        this.Topmost = false;
                    }
                    break;
                case global.WM_SHUTDOWN_WINDOW:
                    {
                        this.Close();
                        App.Current.Shutdown();
                    }
                    break;
                default: break;
            }
            return hWnd;
        }

        public void save_hwnd(IntPtr hWnd) {
            string sHwnd = hWnd.ToString();
            // Stores the handle as a decimal string under section AppLite, key Handle.
            INIOperationClass.INIWriteValue(global.getAppIni(), "AppLite", "Handle", sHwnd);
        }

        public void init()
        {
            try
            {
                global.m_wnd = this;

                //get window handle
                WindowInteropHelper helper = new WindowInteropHelper(this);
                IntPtr hWnd = helper.Handle;

                global.hWnd = hWnd;

                HwndSource hwndSource = HwndSource.FromHwnd(helper.Handle);

                if (hwndSource != null)
                {
                    hwndSource.AddHook(new HwndSourceHook(WndProc));
                }
            }
            catch (Exception)
            {
            }

            initDelegate d = init_back;
            // BeginInvoke runs init_back off the UI thread, so loading the language XML does not
            // delay the window. Any exception there is swallowed.
            d.BeginInvoke(null, d);
        }
        
        public void init_back() {

            try {
                // This default code is used when the INI file is missing or lacks the Language
                // key.
                string sLanguage = "0409";
                string tmpIni = global.getAppIni();
                if ("" != tmpIni)
                    sLanguage = INIOperationClass.INIGetStringValue(tmpIni, "AppInfo", "Language", "0409");

                m_data_mui.loadXML(sLanguage);
            }
            catch (Exception) { 
            }
        }      
    }
}
