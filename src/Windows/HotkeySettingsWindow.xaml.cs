/*
 * Shows and edits the app's hotkey, trigger key, sound choices and start-with-Windows setting, all
 * held in the shared AppSettings.Instance. The constructor fills the fixed choice lists,
 * Window_Loaded copies the stored shortcut and separator into their controls, and Save (or Escape)
 * writes them back, persists the settings and closes. The startup check box edits the current
 * user's Run registry key at once, apart from Save. The preview handlers play the chosen wav file
 * from the executable's folder.
 */
using TextInflate.Controls;
using TextInflate.Datas;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace TextInflate.Windows
{
    public partial class HotkeySettingsWindow : Window
    {
        /// <summary>
        /// Returns its argument unchanged, so the trigger key names appear as written.
        /// </summary>
        private static string _L(string _l) { return _l; }

        public HotkeySettingsWindow()
        {
            InitializeComponent();
            // The item order must match SeparatorType, because load and save convert between
            // SelectedIndex and the enum by casting; index 0, "All", becomes the member with value
            // 0.
            TriggerKeyBox.ItemsSource = new[]
            {
                _L("All"),
                _L("Space"),
                _L("Tab"),
                _L("Enter")
            };

            SoundBox.ItemsSource = new[]
            {
                "sound 1.wav",
                "sound 2.wav",
                "sound 3.wav",
                "sound 4.wav",
                "sound 5.wav",
                "sound 6.wav",
                "sound 7.wav"
            };
            OnOffSoundBox.ItemsSource = new[]
            {
                "onoff 1.wav",
                "onoff 2.wav"
            };

            // Makes the shared settings object the binding source for the window's controls.
            this.DataContext = AppSettings.Instance;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The hotkey and trigger key are copied by hand here, just as Window_Loaded sets them
            // by hand.
            AppSettings.Instance.Shortcut = HotkeyInput.Hotkey;
            AppSettings.Instance.Separator = (AppSettings.SeparatorType)TriggerKeyBox.SelectedIndex;
            AppSettings.Instance.SaveSettings();
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HotkeyInput.Hotkey = AppSettings.Instance.Shortcut;
            // The trigger key list holds SeparatorType's members in their order.
            TriggerKeyBox.SelectedIndex = (int)AppSettings.Instance.Separator;
        }

        private void EnableStartup()
        {
            try
            {
                // The Run key is opened writable; any failure, including a key that cannot be
                // opened, is swallowed by the empty catch and leaves registration as it was.
                using var runKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The value is named after the assembly, and its data is the quoted assembly path
                // followed by --startup.
                runKey.SetValue(assembly.GetName().Name, "\"" + assembly.Location + "\" --startup");
            }
            catch { }
        }

        private void DisableStartup()
        {
            try
            {
                using var runKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Deletes only when the value exists, so unchecking without an entry does nothing.
                if (runKey.GetValue(assembly.GetName().Name) != null)
                {
                    runKey.DeleteValue(assembly.GetName().Name);
                }
            }
            catch { }
        }

        private void StartupCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The registry change happens immediately, whether or not Save is pressed later.
            EnableStartup();
        }

        private void StartupCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisableStartup();
        }

        private void PlayOnOffSound(object sender, RoutedEventArgs e)
        {
            if (OnOffSoundBox.SelectedItem == null)
            {
                return;
            }
            // The item text is a file name looked up beside the executable; if the file is
            // missing, nothing plays.
            string fileName = OnOffSoundBox.SelectedItem.ToString();
            string filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
            if (File.Exists(filePath))
            {
                // Each click makes a new player, and an earlier preview is not stopped.
                var player = new System.Windows.Media.MediaPlayer();
                player.Open(new System.Uri(filePath));
                player.Play();
            }
        }

        private void PlayReplaceSound(object sender, RoutedEventArgs e)
        {
            if (SoundBox.SelectedItem == null)
            {
                return;
            }
            // Same lookup and playback as the on/off preview, for the replacement sound list.
            string fileName = SoundBox.SelectedItem.ToString();
            string filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
            if (File.Exists(filePath))
            {
                var player = new System.Windows.Media.MediaPlayer();
                player.Open(new System.Uri(filePath));
                player.Play();
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape saves and closes like the Save button; the nulls are never read by that
                // handler.
                SaveButton_Click(null, null);
            }
        }
    }
}
