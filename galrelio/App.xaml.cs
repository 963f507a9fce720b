/*
 * Handles application startup and exit. At startup it looks through the command-line arguments for
 * one equal to APP_PID, ignoring letter case.
 */
using System.Windows;

namespace galrelio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            bool checkForSetup = false;

            if (e.Args.Length > 0)
            { 
                foreach (string s in e.Args)
                { 
                    // With ignoreCase true, string.Compare returns 0 on a match, so an argument
                    // that differs only in case still sets checkForSetup. With no arguments the
                    // flag stays false.
                    if (string.Compare(s, global.APP_PID, true) == 0)         
                    { 
                        checkForSetup = true;
                    }
                }
            }
        }       

        private void Application_Exit(object sender, ExitEventArgs e)
        {
        }
    }
}
