/*
 * Code-behind for the wizard's screens; each screen only loads its XAML. The Peachtree screen also
 * copies the PasswordBox's password to its view model on every change, which assumes its
 * DataContext is a DSNCreator.
 */
using System.Windows;
using System.Windows.Controls;

namespace CCTNextGen.View
{
    public partial class welcome : UserControl { public welcome() { InitializeComponent(); } }
    public partial class selectToConvert : UserControl { public selectToConvert() { InitializeComponent(); } }
    public partial class QBDTProperty : UserControl { public QBDTProperty() { InitializeComponent(); } }
    public partial class ReadyToConvert : UserControl { public ReadyToConvert() { InitializeComponent(); } }
    public partial class ProgrssBar : UserControl { public ProgrssBar() { InitializeComponent(); } }
    public partial class GenericErrorMsgWindow : UserControl { public GenericErrorMsgWindow() { InitializeComponent(); } }
}

namespace CCTNextGen.View.QBO
{
    public partial class QBOwindow : UserControl { public QBOwindow() { InitializeComponent(); } }
}

namespace CCTNextGen.View.PeachtreeView
{
    public partial class PeachtreeUserControl : UserControl
    {
        public PeachtreeUserControl() { InitializeComponent(); }

        // A PasswordBox's password cannot be bound: hand it to the view model's DBPassword
        void Password_Changed(object sender, RoutedEventArgs e)
        {
            ((CCTNextGen.ViewModel.Peachtree.DSNCreator)DataContext).DBPassword = ((PasswordBox)sender).Password;
        }
    }
}
