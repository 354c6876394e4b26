// Stand-in for the maker's Clarity control library: each control is its WPF base control, and the message
// box hands on to WPF's MessageBox.
using System.Windows;
using System.Windows.Controls;

namespace Torritix.Clarity.Controls
{
    public class Torritix_Window : Window
    {
    }

    public class Torritix_WindowHeader : ContentControl
    {
    }

    public class Torritix_Button : Button
    {
    }

    public class Torritix_IconButton : Button
    {
    }

    public class Torritix_RadioButton : RadioButton
    {
    }

    public class Torritix_CheckBox : CheckBox
    {
    }

    public class Torritix_TextBox : TextBox
    {
    }

    public class Torritix_Slider : Slider
    {
    }

    public class Torritix_ScrollViewer : ScrollViewer
    {
    }

    public class Torritix_TabControl : TabControl
    {
    }

    public class SizeResponsiveTextBlock : TextBlock
    {
    }

    public static class Torritix_MessageBox
    {
        public static MessageBoxResult Show(Torritix_Window owner, string caption, string message, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool rightToLeft)
        {
            MessageBoxOptions options = rightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : MessageBoxOptions.None;
            return MessageBox.Show(owner, message, caption, button, icon, defaultResult, options);
        }
    }
}
