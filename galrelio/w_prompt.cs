/*
 * Shows a message with an icon, an optional title and a chosen button set, and records which
 * button closed it as a MessageBoxResult. As in the plain message box, the constructors only store
 * their arguments and the Loaded handler applies them, using the packaged warning image when no
 * icon was passed. Each close path sets the result before closing, and the result stays Cancel
 * when nothing else set it. The format-drive dialog opens it with OK and Cancel and goes on only
 * when the result is OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace galrelio
{
    /// <summary>
    /// Interaction logic for w_prompt.xaml
    /// </summary>
    public partial class w_prompt : Window
    {
        /// <summary>
        /// This is built for every prompt, even one given its own icon, and Loaded uses it only
        /// when no icon was passed in.
        /// </summary>
        private BitmapImage img_icon_warning = new BitmapImage(new Uri("/PridaTro;component/skin/warning.png", UriKind.Relative));
        public MessageBoxResult m_nResult = MessageBoxResult.Cancel;        
        private String m_sMessage = "";
        private String m_sTitle = "";
        /// <summary>
        /// The one-, two- and three-argument constructors leave the icon null, and the first two
        /// also leave this at OK, so those prompts show the warning image and an OK button.
        /// </summary>
        private MessageBoxButton m_nButton;
        private BitmapImage m_icon;

        public w_prompt(String sMessage)
        {
            InitializeComponent();
            m_sMessage = sMessage;
        }
        public w_prompt(String sMessage, String sTitle)
        {
            InitializeComponent();
            m_sMessage = sMessage;
            m_sTitle = sTitle;
        }
        public w_prompt(String sMessage, String sTitle, MessageBoxButton nButton)
        {
            InitializeComponent();
            m_sMessage = sMessage;
            m_sTitle = sTitle;
            m_nButton = nButton;
        }
        public w_prompt(String sMessage, String sTitle, MessageBoxButton nButton, BitmapImage icon)
        {
            InitializeComponent();
            m_sMessage = sMessage;
            m_sTitle = sTitle;
            m_nButton = nButton;
            m_icon = icon;
        }
        /// <summary>
        /// Without the main window the font and the button captions keep their defaults.
        /// </summary>
        private void w_prompt_Loaded(object sender, RoutedEventArgs e)
        {
            if (global.m_wnd != null)
            {
                FontFamily = new System.Windows.Media.FontFamily(global.m_wnd.m_data_mui.m_mui.FontFamily);
            }
            // The background starts in hidden mode for every button set; only YesNoCancel switches
            // it to close mode in the switch below.
            bg_child.set2HiddenMode();

            if (m_icon == null)
            {
                m_icon = img_icon_warning;
            }

            img_icon.Source = m_icon;

            if (m_sTitle == "")
            {
                tb_title.Visibility = Visibility.Hidden;
            }
            else
            {
                tb_title.Visibility = Visibility.Visible;
            }
            tb_title.Text = m_sTitle;
            tb_msg.Text = m_sMessage;

            switch (m_nButton)
            {
                case MessageBoxButton.OK:
                    btn_ok.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OKCancel:
                    btn_ok.Visibility = Visibility.Visible;
                    // Copying the placement of Yes and No puts OK and Cancel in their slots.
                    btn_ok.HorizontalAlignment = btn_yes.HorizontalAlignment;
                    btn_ok.Margin = btn_yes.Margin;

                    btn_cancel.Visibility = Visibility.Visible;
                    btn_cancel.HorizontalAlignment = btn_no.HorizontalAlignment;
                    btn_cancel.Margin = btn_no.Margin;
                    break;
                case MessageBoxButton.YesNoCancel:
                    btn_yes.Visibility = Visibility.Visible;
                    btn_no.Visibility = Visibility.Visible;
                    bg_child.set2CloseMode();
                    break;
                case MessageBoxButton.YesNo:
                    btn_yes.Visibility = Visibility.Visible;
                    btn_no.Visibility = Visibility.Visible;
                    break;
                // Any value not named above, such as an out-of-range cast, falls back to a single
                // OK button.
                default:
                    btn_ok.Visibility = Visibility.Visible;
                    break;
            }

            // The captions are set last, so the text, icon and buttons above are already set even
            // when no main window exists.
            if (global.m_wnd == null)
            {
                return;
            }
            btn_ok.DataContext = global.m_wnd.m_data_mui.m_w_message_box_OK;
            btn_cancel.DataContext = global.m_wnd.m_data_mui.m_w_message_box_Cancel;
            btn_yes.DataContext = global.m_wnd.m_data_mui.m_w_message_box_Yes;
            btn_no.DataContext = global.m_wnd.m_data_mui.m_w_message_box_No;
        }

        private void bkgd_RT_DragMove(object sender, RoutedEventArgs e)
        {
            DragMove();
        }

        private void bkgd_RT_Close(object sender, RoutedEventArgs e)
        {
            // Closing through the background counts as Cancel, the same as the Cancel button.
            m_nResult = MessageBoxResult.Cancel;
            this.Close();
        }
        private void btn_ok_RT_Click(object sender, RoutedEventArgs e)
        {
            // Each handler sets the result before Close, so it is already there when the caller
            // reads it after the window has closed.
            m_nResult = MessageBoxResult.OK;
            this.Close();
        }

        private void btn_cancel_RT_Click(object sender, RoutedEventArgs e)
        {
            m_nResult = MessageBoxResult.Cancel;
            this.Close();
        }

        private void btn_yes_RT_Click(object sender, RoutedEventArgs e)
        {
            m_nResult = MessageBoxResult.Yes;
            this.Close();
        }

        private void btn_no_RT_Click(object sender, RoutedEventArgs e)
        {
            m_nResult = MessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// Cancel unless a button of this prompt set another result.
        /// </summary>
        public MessageBoxResult getResult()
        {
            return m_nResult;
        }
    }
}
