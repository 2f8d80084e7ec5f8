using System.Windows;

namespace TextInflate.Windows
{
    /// <summary>
    /// Asks for one name. Cancel, being IsCancel, closes it with DialogResult false.
    /// </summary>
    public partial class TextEntryDialog : Window
    {
        public TextEntryDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
