/*
 * Builds a dialog in code: a wrapped message above a right-aligned row of buttons, centred over
 * the main window. UpdateErrorMessage sets the text and title and adds the buttons for the given
 * type. Each button records its flag in OverwriteFlag and closes the dialog, so the caller reads
 * OverwriteFlag after ShowDialog returns. Each call to UpdateErrorMessage appends buttons, so a
 * second call leaves the earlier buttons in place.
 */
using System.Windows;
using System.Windows.Controls;

namespace CCTNextGen.View
{
    public enum ENUM_MSG_BUTTON_ICON
    {
        OK_ERROR,
        OK_WARRNING,
        YES_NO_WARRNING,
        RETRY_EXIT_MSG,
        RETRY_EXIT_ERROR,
        EXIT_ERROR
    }

    // The tool's message box: OverwriteFlag tells whether the user chose Yes / Retry
    public class CCTNextGenMessageBox : Window
    {
        StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        TextBlock message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12) };

        public bool OverwriteFlag { get; private set; }

        public CCTNextGenMessageBox()
        {
            Width = 460;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The owner is set only when an application and a main window exist and this dialog is
            // not itself the main window, because a window cannot own itself.
            if (Application.Current != null && Application.Current.MainWindow != this) Owner = Application.Current.MainWindow;
            StackPanel panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public void UpdateErrorMessage(string msg, string title, ENUM_MSG_BUTTON_ICON type, bool showContact)
        {
            message.Text = msg;
            Title = title;
            switch (type)
            {
                // OK_ERROR and OK_WARRNING fall to the default case and get a single OK button.
                case ENUM_MSG_BUTTON_ICON.YES_NO_WARRNING:
                    AddButton("Yes", true);
                    AddButton("No", false);
                    break;
                case ENUM_MSG_BUTTON_ICON.RETRY_EXIT_MSG:
                case ENUM_MSG_BUTTON_ICON.RETRY_EXIT_ERROR:
                    AddButton("Retry", true);
                    AddButton("Exit", false);
                    break;
                case ENUM_MSG_BUTTON_ICON.EXIT_ERROR:
                    // With only Exit offered, OverwriteFlag always ends up false.
                    AddButton("Exit", false);
                    break;
                default:
                    AddButton("OK", true);
                    break;
            }
        }

        void AddButton(string text, bool flag)
        {
            Button button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(6) };
            // OverwriteFlag starts false, so closing the dialog from its title bar reads the same
            // as No or Exit.
            button.Click += (s, e) => { OverwriteFlag = flag; Close(); };
            buttons.Children.Add(button);
        }
    }
}
