/*
 * User control that draws a background with image buttons and passes their left-button releases to
 * its owner through the CLR events RT_Close, RT_Submit, RT_Restore, RT_Cancel and RT_Print. A
 * left-button press on the background raises the bubbling routed event RT_DragMove instead. The
 * set2…Mode methods choose which action button is visible. Hidden, Restoring and Close modes also
 * set the close button, while Submit, Restore and Print modes leave it as the previous mode set
 * it. Clicking the logo opens a fixed web address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galrelio
{
    /// <summary>
    /// background_child.xaml 的互動邏輯
    /// </summary>
    public partial class background_child : UserControl
    {
        public background_child()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bubble routing sends the event from this control up through its ancestors, so a handler
        /// on any enclosing element receives it.
        /// </summary>
        public static readonly RoutedEvent DragMoveEvent =EventManager.RegisterRoutedEvent("RT_DragMove", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(background_child));

        /// <summary>
        /// CLR wrapper that adds and removes handlers for the routed event on this element.
        /// </summary>
        public event RoutedEventHandler RT_DragMove {
            add { this.AddHandler(DragMoveEvent, value); }
            remove { this.RemoveHandler(DragMoveEvent, value); } 
        }
        
        private void img_background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
            this.RaiseEvent(new RoutedEventArgs(background_child.DragMoveEvent));
        }

        private void img_btn_logo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any failure to start the handler for the address is swallowed, so a logo click
                // cannot throw out of the control.
                System.Diagnostics.Process.Start("http://www.zentrix.example");
            }
            catch (Exception) { }
        }

        public event RoutedEventHandler RT_Close;    
        private void img_btn_close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Skips the call when nobody has subscribed. The clicked image and its mouse arguments
            // are passed on as sender and e.
            if (RT_Close!=null)
                RT_Close(sender,e);
        }

        public event RoutedEventHandler RT_Submit;
        private void img_btn_submit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RT_Submit != null)
                RT_Submit(sender, e);
        }

        public event RoutedEventHandler RT_Restore;
        private void img_btn_restore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RT_Restore != null)
                RT_Restore(sender, e);
        }

        public event RoutedEventHandler RT_Cancel;
        private void img_btn_cancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RT_Cancel != null)
                RT_Cancel(sender, e);
        }

        public event RoutedEventHandler RT_Print;
        private void img_btn_print_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RT_Print != null)
                RT_Print(sender, e);
        }

        /// <summary>
        /// Hides all five buttons, the close button included.
        /// </summary>
        public void set2HiddenMode()
        {
            this.img_btn_close.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_submit.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_print.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Leaves img_btn_close untouched, so after set2HiddenMode the close button stays hidden in
        /// this mode.
        /// </summary>
        public void set2SubmitMode()
        {
            this.img_btn_submit.Visibility = System.Windows.Visibility.Visible;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_print.Visibility = System.Windows.Visibility.Hidden;
        }

        public void set2RestoreMode()
        {
            this.img_btn_submit.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Visible;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_print.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Only cancel stays visible, and close is hidden as well.
        /// </summary>
        public void set2RestoringMode()
        {
            this.img_btn_close.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_submit.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Visible;
            this.img_btn_print.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Like Submit and Restore modes, this one leaves the close button as it was.
        /// </summary>
        public void set2PrintMode()
        {
            this.img_btn_submit.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_print.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The only mode that makes the close button visible again after Hidden or Restoring mode.
        /// </summary>
        public void set2CloseMode()
        {
            this.img_btn_close.Visibility = System.Windows.Visibility.Visible;
            this.img_btn_submit.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_restore.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_cancel.Visibility = System.Windows.Visibility.Hidden;
            this.img_btn_print.Visibility = System.Windows.Visibility.Hidden;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // global.m_wnd is set in MainWindow.init. If this control loads before that, the close
            // button gets no tooltip data context.
            if (global.m_wnd != null) {
                this.img_btn_close.DataContext = global.m_wnd.m_data_mui.m_tooltip_close;
            }
        }
    }
}
