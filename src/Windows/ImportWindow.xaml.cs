using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft;
using Microsoft.Win32;
using TextInflate;
using TextInflate.Datas;
using static TextInflate.Windows.ImportWindow;

namespace TextInflate.Windows
{
    /*
     * Поля (заголовки):  
     * Поля могут быть:
           Строковыми (в кавычках "")
           Числовыми (без кавычек)
           Логическими (TRUE или FALSE, без кавычек)
     * Запятые внутри полей:
     *     Если запятая входит в состав значения, вся запись должна быть заключена в кавычки, например:
     *             "Деталь, сборка"
     * Кавычки внутри текстового поля:
     * Только в случае, когда запись заключена в кавычки, внутренние кавычки удваиваются. Например:
           Вы можете видеть в верхнем левом углу 12" экран. 
           становится строкой: 
           "Вы можете видеть в верхнем левом углу 12"" экран." 
     * Значения NULL (пустота):
     * В случае, когда поле пусто, оно становится именно пустым, между запятыми. Например:
           2,"Стапель для деталей основного вала крупнотоннажных 100 м. контейнеров проекта ""Сириус""",
     * Переносы строк:
     * Внутри текстового поля перенос строки определяется как CRLF (код Windows - 0D 0A, \r\n) :
           "Будьте внимательны при заказе \r\nпозиции 8710012107 - это крайне важно!"
     */

    public partial class ImportWindow
    {
        public ObservableCollection<ImportItem> ImportItems { get; set; } = new ObservableCollection<ImportItem>();

        public class ImportItem
        {
            public string FirstValue { get; set; } = "";
            public string SecondValue { get; set; } = "";
            public string ThirdValue { get; set; } = "";
        }

        public ImportWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list itself is the data context, so bindings resolve against ImportItems, not
            // the window.
            DataContext = this.ImportItems;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var d = new OpenFileDialog();
            if (d.ShowDialog().Value)
            {
                this.FilePathBox.Text = d.FileName;
            }
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            string import;
            try
            {
                import = System.IO.File.ReadAllText(FilePathBox.Text);
            }
            catch (System.Exception ex)
            {
                // A path that is empty or cannot be read is only shown to the user.
                MessageBox.Show(ex.Message, Properties.Resources.AppName);
                return;
            }
            // A field is either a quoted run, where a doubled quote, a comma and a line break stay
            // inside the value, or a run of characters up to a comma or a line end (CRLF or LF),
            // and it ends there or at the end of the file. An empty field at the end of the file is
            // only taken after a comma, so no empty field is invented after the last line.
            string pattern = "(?:(?<=,)|(?!\\z))(?:\"((?:\"\"|[^\"])*)\"|([^,\\r\\n]*))(?:,|\\r?\\n|\\z)";
            RegexOptions options = RegexOptions.Multiline;
            var values = new List<string>();

            foreach (Match m in Regex.Matches(import, pattern, options))
            {
                // A quoted value loses its quotes, and a doubled quote inside it becomes one.
                values.Add(m.Groups[1].Success ? m.Groups[1].Value.Replace("\"\"", "\"") : m.Groups[2].Value);
            }

            int n = 0;
            this.ImportItems.Clear();
            var b = new ImportItem();

            // Fields are grouped in threes in file order and line breaks are ignored. For example,
            // seven fields give two items, and the seventh is never added.
            foreach (var v in values)
            {
                switch (n)
                {
                    case 0:
                        b.FirstValue = v;
                        break;
                    case 1:
                        b.SecondValue = v;
                        break;
                    case 2:
                        b.ThirdValue = v;
                        this.ImportItems.Add(b);
                        // A fresh item is needed because the added one stays referenced by the
                        // collection.
                        b = new ImportItem();
                        // Set to -1 so the n++ below brings the next field back to slot 0.
                        n = -1;
                        break;
                    default:
                        break;
                }
                n++;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The items become keywords of the folder selected in the tree, while the limits allow.
            var folder = Licensing.Session.ActiveFolder as Folder;
            if (folder != null)
            {
                foreach (var item in this.ImportItems)
                {
                    if (!Licensing.Session.Limits.CanAddKeyword()) break;
                    EntryFactory.AddKeyword(folder, item.FirstValue, item.SecondValue, item.ThirdValue);
                }
            }
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
