using System.Windows;
using TextInflate.Datas;

namespace TextInflate.Windows
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            categoryPanel.DataContext = EntryFactory.Groups;
        }

        private void SettingsMenu_Click(object sender, RoutedEventArgs e)
        {
            new HotkeySettingsWindow() { Owner = this }.ShowDialog();
        }

        private void ImportMenu_Click(object sender, RoutedEventArgs e)
        {
            new ImportWindow() { Owner = this }.ShowDialog();
        }

        private void OrderMenu_Click(object sender, RoutedEventArgs e)
        {
            new OrderDialog() { Owner = this }.ShowDialog();
        }
    }
}
