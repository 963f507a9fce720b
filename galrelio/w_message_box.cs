/*
 * Shows a message with an optional title and one of four button sets, and records which button
 * closed the window. The constructors only store the text and the button choice; the Loaded
 * handler applies them, setting the text, the button visibility and the localized captions once
 * the window loads. Each button handler writes a MessageBoxResult and then closes the window, and
 * callers read that value through getResult after the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace galrelio
{
    /// <summary>
    /// Interaction logic for w_message_box.xaml
    /// </summary>
    public partial class w_message_box : Window
    {
        /// <summary>
        /// Cancel until a button sets another result; the title-bar close also records Cancel here.
        /// </summary>
        public MessageBoxResult m_nResult = MessageBoxResult.Cancel;
        private String m_sMessage = "";
        private String m_sTitle = "";
        /// <summary>
        /// The shorter constructors leave this unset, so it keeps the enum default OK and those
        /// boxes show only the OK button.
        /// </summary>
        private MessageBoxButton m_nButton;

        public w_message_box(String sMessage)
        {
            InitializeComponent();
            m_sMessage = sMessage;
        }
        public w_message_box(String sMessage, String sTitle)
        {
            InitializeComponent();
            m_sMessage = sMessage;
            m_sTitle = sTitle;
        }
        public w_message_box(String sMessage, String sTitle, MessageBoxButton nButton)
        {
            InitializeComponent();
            m_sMessage = sMessage;
            m_sTitle = sTitle;
            m_nButton = nButton;
        }

        private void w_message_box_Loaded(object sender, RoutedEventArgs e)
        {
            // Without the main window, the font and captions keep what the markup gives them,
            // while the title, message and buttons are still set below.
            if (global.m_wnd != null)
            {
                FontFamily = new System.Windows.Media.FontFamily(global.m_wnd.m_data_mui.m_mui.FontFamily);

                btn_ok.DataContext = global.m_wnd.m_data_mui.m_w_message_box_OK;
                btn_cancel.DataContext = global.m_wnd.m_data_mui.m_w_message_box_Cancel;
                btn_yes.DataContext = global.m_wnd.m_data_mui.m_w_message_box_Yes;
                btn_no.DataContext = global.m_wnd.m_data_mui.m_w_message_box_No;
            }
            // Only the exact empty string hides the title; Hidden still keeps the block's space in
            // the layout, unlike Collapsed.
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
                // OK and Cancel take the alignment and margin of Yes and No, so the pair sits
                // where Yes and No would.
                case MessageBoxButton.OKCancel:
                    btn_ok.Visibility = Visibility.Visible;
                    btn_ok.HorizontalAlignment = btn_yes.HorizontalAlignment;
                    btn_ok.Margin = btn_yes.Margin;
                    btn_cancel.Visibility = Visibility.Visible;
                    btn_cancel.HorizontalAlignment = btn_no.HorizontalAlignment;
                    btn_cancel.Margin = btn_no.Margin;
                    break;
                case MessageBoxButton.YesNoCancel:
                    btn_yes.Visibility = Visibility.Visible;
                    btn_no.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNo:
                    btn_yes.Visibility = Visibility.Visible;
                    btn_no.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OK:
                    btn_ok.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held, which is true here because this
            // runs on the left-button press.
            DragMove();
        }

        private void btn_close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_nResult = MessageBoxResult.Cancel;
            this.Close();
        }

        private void btn_ok_RT_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close, so it is already in place when the caller reads it
            // after the window has closed.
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
        /// Returns this box's result, Cancel when it closed without a button.
        /// </summary>
        public MessageBoxResult getResult()
        {
            return m_nResult;
        }
    }
}
