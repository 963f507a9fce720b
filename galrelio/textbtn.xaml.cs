/*
 * Text button control whose text, font size and enabled state are string dependency properties. On
 * load, the inner grid's DataContext is set to the control itself, so bindings inside it can reach
 * these properties. A left-button release raises RT_Click with the control as sender. Changing
 * RT_IsEnabled disables the grid and shows the bd overlay when the value is "false" in any letter
 * case, and enables the grid and hides the overlay otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galrelio
{
    /// <summary>
    /// TextBtn.xaml 的互動邏輯
    /// </summary>
    public partial class TextBtn : UserControl
    {
        public TextBtn()
        {
            InitializeComponent();

           
        }
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

            // Done on Loaded rather than in the constructor. Until then, bindings inside grd have
            // no source.
            grd.DataContext = this;
        }
        
        public event RoutedEventHandler RT_Click;
        
        private void textBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RT_Click!=null)
            RT_Click(this, e);
        }

        public static readonly DependencyProperty RT_Text_Property = DependencyProperty.Register("RT_Text", typeof(string), typeof(TextBtn), new PropertyMetadata(null, OnRT_TextChanged));  

        public string RT_Text {
            get { return (string)(GetValue(RT_Text_Property)); }
            set { SetValue(RT_Text_Property, value); }
        }

        private static void OnRT_TextChanged(object sender, DependencyPropertyChangedEventArgs args)  
        {  
            if (sender != null)  
            {  

            }  
        }

        public static readonly DependencyProperty RT_FontSize_Property = DependencyProperty.Register("RT_FontSize", typeof(string), typeof(TextBtn), new PropertyMetadata(null, OnRT_FontSizeChanged));

        public string RT_FontSize
        {
            get { return (string)(GetValue(RT_FontSize_Property)); }
            set { SetValue(RT_FontSize_Property, value); }
        }

        private static void OnRT_FontSizeChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender != null)
            {

            }
        }


        public static readonly DependencyProperty RT_IsEnabled_Property = DependencyProperty.Register("RT_IsEnabled", typeof(string), typeof(TextBtn), new PropertyMetadata(null, OnRT_IsEnabledChanged));

        public string RT_IsEnabled
        {
            get { return (string)(GetValue(RT_IsEnabled_Property)); }
            set { SetValue(RT_IsEnabled_Property, value); }
        }

        private static void OnRT_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // The value is lowered before comparing, so "False" or "FALSE" disable the button. Any
            // other string, such as "no" or "0", enables it.
            if (sender != null && sender is TextBtn) { 
                TextBtn btn = ((TextBtn) sender); 
                string val = (string)args.NewValue;
                // A null new value, such as after ClearValue, enables the button.
                if (val != null && val.ToLower().CompareTo("false") == 0) { 
                    btn.grd.IsEnabled = false;
                    btn.bd.Visibility = Visibility.Visible;
                }
                else { 
                    btn.grd.IsEnabled = true;
                    btn.bd.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
