/*
 * A modal purchase prompt: one button opens the order address from the resources, and OK or Cancel
 * set DialogResult to true or false, which closes the dialog with that answer.
 */
using TextInflate.Properties;
using System.Windows;

namespace TextInflate.Windows
{
    public partial class OrderDialog : Window
    {
        public OrderDialog()
        {
            InitializeComponent();
        }

        private void OrderButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Properties.Resources.OrderUrl);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
