using System;

namespace galrelio
{
    /// <summary>
    /// After start-up the main window is hidden, and only WM_SHOW_WINDOW or WM_SHUTDOWN_WINDOW,
    /// posted by another program, bring it back or close it. That program finds the window
    /// through the handle saved in IShadow.ini.
    /// </summary>
    class schedule_msg
    {
        /// <summary>
        /// Runs right after MainWindow.init, which has set global.m_wnd and global.hWnd.
        /// </summary>
        public static void initMsg()
        {
            global.m_wnd.save_hwnd(global.hWnd);
        }
    }
}
