using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galrelio
{
    /// <summary>
    /// Interaction logic for w_format_drive.xaml
    /// </summary>
    public partial class w_format_drive : Window
    {
        /// <summary>
        /// Codes: 1 format, 5 skip, 2 cancel. Starts at 2 in each dialog, so a dialog closed
        /// without a button reports cancel.
        /// </summary>
        private int m_nResult = 2;
        // This dialog's text: its path in place of "%1", which the shared text keeps.
        private dataXml_mui_text_item m_info = new dataXml_mui_text_item();
        public w_format_drive(String sPath)
        {
            // This runs before the null check in the Loaded handler, so the main window must
            // exist.
            m_info.Text = global.m_wnd.m_data_mui.m_w_format_drive_Click_Format_to_.Text.Replace("%1", sPath);            

            InitializeComponent();
        }

        private void w_format_drive_Loaded(object sender, RoutedEventArgs e)
        {
            if (global.m_wnd == null)
            {
                return;
            }

            FontFamily = new System.Windows.Media.FontFamily(global.m_wnd.m_data_mui.m_mui.FontFamily);

            tb_info.DataContext = m_info;
            btn_format.DataContext = global.m_wnd.m_data_mui.m_w_format_drive_Format;
            btn_skip.DataContext = global.m_wnd.m_data_mui.m_w_format_drive_Skip;
            btn_cancel.DataContext = global.m_wnd.m_data_mui.m_w_message_box_Cancel;
        }

        /// <summary>
        /// Hidden mode is set once the control loads, before the window is shown.
        /// </summary>
        private void background_child_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as background_child).set2HiddenMode();
        }

        private void bkgd_RT_DragMove(object sender, RoutedEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Formatting goes ahead only after the user confirms the erase warning with OK; anything
        /// else leaves this dialog open.
        /// </summary>
        private void btn_format_RT_Click(object sender, RoutedEventArgs e)
        {
            String sText = global.m_wnd.m_data_mui.m_w_format_drive_Formatting_will_erase_.Text;
            // The prompt's own result, so a prompt closed without a button is not taken as OK.
            w_prompt w = new w_prompt(sText, global_string.WARNING, MessageBoxButton.OKCancel);
            w.Owner = this;
            w.ShowDialog();
            if (w.getResult() != MessageBoxResult.OK)
            {
                return;
            }
            m_nResult = 1;
            Close();
        }

        private void btn_skip_RT_Click(object sender, RoutedEventArgs e)
        {
            m_nResult = 5;
            Close();
        }

        private void btn_cancel_RT_Click(object sender, RoutedEventArgs e)
        {
            m_nResult = 2;
            Close();
        }

        public int getResult()
        {
            return m_nResult;
        }
    }
}
