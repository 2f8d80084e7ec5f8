using System.Windows.Controls;
using System.Windows.Input;
using TextInflate.Datas;

namespace TextInflate.Controls
{
    /// <summary>
    /// A text box that takes the key combination pressed in it as its Hotkey and shows it.
    /// </summary>
    public class HotkeyBox : TextBox
    {
        public HotKey Hotkey
        {
            get { return _hotkey; }
            set
            {
                _hotkey = value;
                Text = value?.ToString();
            }
        }
        private HotKey _hotkey = new HotKey();

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape is left to the window, which saves and closes on it.
            if (e.Key == Key.Escape) return;
            e.Handled = true;
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            switch (key)
            {
                // A modifier alone is not a combination yet: wait for the key that goes with it.
                case Key.LeftCtrl: case Key.RightCtrl: case Key.LeftShift: case Key.RightShift:
                case Key.LeftAlt: case Key.RightAlt: case Key.LWin: case Key.RWin:
                    return;
            }
            Hotkey = new HotKey(key, Keyboard.Modifiers);
        }
    }
}
