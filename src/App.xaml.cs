using System.Windows;
using TextInflate.Datas;
using TextInflate.Services;
using TextInflate.Windows;

namespace TextInflate
{
    public partial class App : Application
    {
        /// <summary>
        /// The tables that the repositories read and write, created when missing.
        /// </summary>
        private static readonly string[] Schema =
        {
            "CREATE TABLE IF NOT EXISTS `groups` (`id` TEXT PRIMARY KEY, `name` TEXT, `is_active` INTEGER)",
            "CREATE TABLE IF NOT EXISTS `folders` (`id` TEXT PRIMARY KEY, `name` TEXT, `is_active` INTEGER, `parent_id` TEXT)",
            "CREATE TABLE IF NOT EXISTS `keywords` (`id` TEXT PRIMARY KEY, `parent_id` TEXT, `keyword` TEXT, `description` TEXT, `full_text` TEXT, `type` TEXT)"
        };

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The first access loads settings.json, or writes it from the defaults.
            _ = AppSettings.Instance;
            Database.GetInstance().SetConnection(AppPaths.WordsFile);
            foreach (string statement in Schema)
            {
                Database.GetInstance().Execute(statement);
            }
            new MainWindow().Show();
        }
    }
}
