using System.Collections.Generic;
using System.Windows.Input;

namespace TextInflate.Datas
{
    /// <summary>
    /// ホットキー（キーと修飾キー）。
    /// </summary>
    public class HotKey
    {
        [Newtonsoft.Json.JsonProperty( PropertyName = "key" )]
        public Key Key { get; set; } = Key.None;

        [Newtonsoft.Json.JsonProperty( PropertyName = "modifiers" )]
        public ModifierKeys Modifiers { get; set; } = ModifierKeys.None;

        public HotKey()
        {
        }

        public HotKey( Key key, ModifierKeys modifiers )
        {
            Key = key;
            Modifiers = modifiers;
        }

        /// <summary>
        /// The modifiers, then the key, joined by "+", such as "Ctrl+Shift+K".
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if ( Modifiers.HasFlag( ModifierKeys.Control ) ) parts.Add( "Ctrl" );
            if ( Modifiers.HasFlag( ModifierKeys.Shift ) ) parts.Add( "Shift" );
            if ( Modifiers.HasFlag( ModifierKeys.Alt ) ) parts.Add( "Alt" );
            if ( Modifiers.HasFlag( ModifierKeys.Windows ) ) parts.Add( "Win" );
            if ( Key != Key.None ) parts.Add( Key.ToString() );
            return string.Join( "+", parts );
        }
    }
}
