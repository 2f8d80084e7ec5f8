/*
 * Holds the application's user settings as one shared instance that is filled from a JSON settings
 * file on first use and written back with SaveSettings. Each setting is a property stored through
 * setProperty; the two sound path setters also rebuild a MediaPlayer for their file, which
 * PlayOnOffSound and PlayReplaceSound play when their flags are on. Loading deserializes the file
 * into a temporary object and copies it property by property through the setters, so the sound
 * players are opened along the way. When no file exists, the defaults are kept, the players are
 * opened directly and the defaults are saved.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using TextInflate.Properties;
using TextInflate.Services;

namespace TextInflate.Datas
{
    /// <summary>
    /// 設定資料。
    /// </summary>
    public class AppSettings : ObservableObject
    {
        /// <summary>
        /// 音楽プレイヤー
        /// </summary>
        private MediaPlayer switchMediaPlayer = null;

        /// <summary>
        /// 音楽プレイヤー
        /// </summary>
        private MediaPlayer finishMediaPlayer = null;

        /// <summary>
        /// 静的インスタンス
        /// </summary>
        private static AppSettings settingInstance = null;

        /// <summary>
        /// 静的データ
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public static AppSettings Instance
        {
            get
            {
                // The instance is created lazily on the first read of Instance, so the settings
                // file is not touched until some code asks for settings.
                if ( settingInstance == null )
                {
                    // The field is assigned before load runs because load may call SaveSettings,
                    // which reads Instance; that read must find this object rather than create and
                    // load a second one.
                    settingInstance = new AppSettings();
                    settingInstance.load();
                }
                // Later reads return the same object even when loading failed, so a failed load is
                // not retried.
                return settingInstance;
            }
        }

        /// <summary>
        /// 起動時に変換を有効にするか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "startup" )]
        public bool Startup
        {
            get
            {
                return _enable;
            }
            set
            {
                setProperty( ref _enable, value );
            }
        }
        /// <summary>
        /// Backing field of Startup; this default true is what gets saved when no settings file
        /// exists yet.
        /// </summary>
        private bool _enable = true;

        /// <summary>
        /// 起動時に設定画面を開く。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "startup_window" )]
        public bool StartupWindow
        {
            get
            {
                return _startupWindow;
            }
            set
            {
                setProperty( ref _startupWindow, value );
            }
        }
        private bool _startupWindow = false;

        /// <summary>
        /// 起動時にプロセスを監視するか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "startup_monitoring" )]
        public bool StartupMonitoring
        {
            get
            {
                return _startupMonitoring;
            }
            set
            {
                setProperty( ref _startupMonitoring, value );
            }
        }
        private bool _startupMonitoring = true;

        /// <summary>
        /// 設定画面を最小化したときに、タスクトレイに格納するようにするか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "minimize_tray" )]
        public bool MinimizeToTray
        {
            get
            {
                return _minimizeToTray;
            }
            set
            {
                setProperty( ref _minimizeToTray, value );
            }
        }
        private bool _minimizeToTray = true;

        /// <summary>
        /// 設定画面を閉じたときに、タスクトレイに格納するようにするか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "close_tray" )]
        public bool CloseToTray
        {
            get
            {
                return _closeToTray;
            }
            set
            {
                setProperty( ref _closeToTray, value );
            }
        }
        private bool _closeToTray = true;

        /// <summary>
        /// 長い文字列の場合は分離を待つようにするか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "wait_separator" )]
        public bool WaitSeparator
        {
            get
            {
                return _waitSeparator;
            }
            set
            {
                setProperty( ref _waitSeparator, value );
            }
        }
        private bool _waitSeparator = true;

        /// <summary>
        /// ホットキーが押されたときに音楽を鳴らすか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "play_sound" )]
        public bool PlaySound
        {
            get
            {
                return _playSound;
            }
            set
            {
                setProperty( ref _playSound, value );
            }
        }
        private bool _playSound = true;


        /// <summary>
        /// 設定画面を閉じたときに終了確認するか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "confirm_exit" )]
        public bool ConfirmExit
        {
            get
            {
                return _confirmExit;
            }
            set
            {
                setProperty( ref _confirmExit, value );
            }
        }
        private bool _confirmExit = true;

        /// <summary>
        /// 変換モードのオンオフ時に、音楽を鳴らすか。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "play_sound_on_off" )]
        public bool PlaySoundOnOff
        {
            get
            {
                return _playSoundOnOff;
            }
            set
            {
                setProperty( ref _playSoundOnOff, value );
            }
        }
        private bool _playSoundOnOff = true;


        /// <summary>
        /// ホットキー
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "hot_key" )]
        public HotKey Shortcut
        {
            get
            {
                return _hotKey;
            }
            set
            {
                setProperty( ref _hotKey, value );
            }
        }
        /// <summary>
        /// Default hot key used until a loaded file supplies one; setData takes over the HotKey
        /// value deserialized from the file.
        /// </summary>
        private HotKey _hotKey = new HotKey();

        /// <summary>
        /// ファイルパス（確定音楽ファイル）。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "sound_replace" )]
        public string SoundReplaceFile
        {
            get
            {
                return _soundReplace;
            }
            set
            {
                setProperty( ref _soundReplace, value );
                // Setting the path rebuilds the player at once. The field initializer below does
                // not go through this setter, so load opens the default file itself when no
                // settings file exists.
                finishSoundReload();
            }
        }
        /// <summary>
        /// Default file name, resolved against the executable's folder by finishSoundReload.
        /// </summary>
        private string _soundReplace = "sound 1.wav";

        /// <summary>
        /// ファイルパス（切り替え音楽ファイル）。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "sound_on_off" )]
        public string SoundOnOffFile
        {
            get
            {
                return _soundOnOff;
            }
            set
            {
                setProperty( ref _soundOnOff, value );
                // Runs even when setProperty found the value unchanged, so assigning the same path
                // still builds a new player.
                switchSoundReload();
            }
        }
        private string _soundOnOff = "onoff 1.wav";

        /// <summary>
        /// 分離文字。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "separator" )]
        public SeparatorType Separator
        {
            get
            {
                return _separator;
            }
            set
            {
                setProperty( ref _separator, value );
            }
        }
        /// <summary>
        /// Default All accepts any of the separators listed in SeparatorType rather than a single
        /// one.
        /// </summary>
        private SeparatorType _separator = SeparatorType.All;

        /// <summary>
        /// 折り返しモード。
        /// </summary>
        [Newtonsoft.Json.JsonProperty( PropertyName = "wrap_text" )]
        public string wrapMode
        {
            get
            {
                return _wrapMode;
            }
            set
            {
                setProperty( ref _wrapMode, value );
            }

        }
        /// <summary>
        /// Kept as a free string rather than a bool; the only value set here is "yes", and any
        /// other string read from the file is copied as is by setData.
        /// </summary>
        private string _wrapMode = "yes";

        /// <summary>
        /// 設定読み込み済みフラグ。
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsSettingsLoaded
        {
            get
            {
                return _isSettingsLoaded;
            }
            set
            {
                setProperty( ref _isSettingsLoaded, value );
            }
        }
        /// <summary>
        /// Marked JsonIgnore, so it is never written to the file and a deserialized object carries
        /// false here.
        /// </summary>
        private bool _isSettingsLoaded = false;


        /// <summary>
        /// 切り替え音楽ファイルアクセス
        /// </summary>
        private void switchSoundReload()
        {
            // A null or empty name skips straight to clearing the player, which turns
            // PlayOnOffSound into a no-op.
            if ( string.IsNullOrEmpty( SoundOnOffFile ) == false )
            {
                // Path.Combine joins a relative name to the executable's folder, so "onoff 1.wav"
                // becomes that folder plus "onoff 1.wav"; an absolute path in the setting replaces
                // the folder entirely.
                string path = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), SoundOnOffFile );
                if ( File.Exists( path ) == true )
                {
                    switchMediaPlayer = new MediaPlayer();
                    // Open only prepares the media; playback starts later in PlayOnOffSound.
                    switchMediaPlayer.Open( new System.Uri( path ) );
                    return;
                }
            }
            // Reached when the name is empty or the file does not exist, so a missing sound file
            // stays silent rather than raising an error.
            switchMediaPlayer = null;
        }

        /// <summary>
        /// 切り替え音楽ファイル再生
        /// </summary>
        public void PlayOnOffSound()
        {
            // Both conditions must hold: a player exists, meaning the file was found, and
            // PlaySoundOnOff is on.
            if ( switchMediaPlayer == null ) return;
            if ( PlaySoundOnOff == true )
            {
                // Rewinding to zero makes a repeated toggle restart the sound from the beginning
                // instead of resuming it or doing nothing once it has finished.
                switchMediaPlayer.Position = TimeSpan.Zero;
                switchMediaPlayer.Play();
            }
        }

        /// <summary>
        /// 確定音楽ファイルアクセス
        /// </summary>
        private void finishSoundReload()
        {
            if ( string.IsNullOrEmpty( SoundReplaceFile ) == false )
            {
                // Same resolution as the switch sound: "sound 1.wav" by default, looked up in the
                // executable's folder.
                string path = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), SoundReplaceFile );
                if ( File.Exists( path ) == true )
                {
                    finishMediaPlayer = new MediaPlayer();
                    finishMediaPlayer.Open( new System.Uri( path ) );
                    return;
                }
            }
            // Clears the player for an empty name or a missing file, so PlayReplaceSound then
            // returns at once.
            finishMediaPlayer = null;
        }

        /// <summary>
        /// 確定音楽ファイル再生
        /// </summary>
        public void PlayReplaceSound()
        {
            if ( finishMediaPlayer == null ) return;
            // Gated by PlaySound, a separate flag from PlaySoundOnOff, so the finish sound and the
            // toggle sound can be turned off independently.
            if ( PlaySound == true )
            {
                finishMediaPlayer.Position = TimeSpan.Zero;
                finishMediaPlayer.Play();
            }
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        private void load()
        {
            // The same AppPaths.SettingsFile is read here and written in SaveSettings.
            string path = AppPaths.SettingsFile;

            if ( File.Exists( path ) == true )
            {
                try
                {
                    string json = File.ReadAllText( path );
                    // Deserializing builds a temporary AppSettings whose setters run for each key
                    // present; keys missing from the file leave that object's field defaults,
                    // which setData then copies onto this instance.
                    setData( Newtonsoft.Json.JsonConvert.DeserializeObject<AppSettings>( json ) );
                }
                catch ( Exception ex )
                {
                    // On a read or parse error the message is shown, this instance keeps whatever
                    // values it had reached, including its defaults, and the file is not
                    // overwritten.
                    MessageBox.Show( ex.Message, Resources.AppName );
                }
            }
            else
            {
                // No setter has run for the default sound paths, so their players are opened here.
                switchSoundReload();
                finishSoundReload();
                // Writes the default values out so the next start takes the file-reading branch.
                SaveSettings();
            }
        }

        /// <summary>
        /// データ反映
        /// </summary>
        private void setData( AppSettings setting )
        {
            // A null result, such as from JSON text that is just null, leaves every current value
            // in place.
            if ( setting != null )
            {
                Shortcut = setting.Shortcut;
                CloseToTray = setting.CloseToTray;
                ConfirmExit = setting.ConfirmExit;
                MinimizeToTray = setting.MinimizeToTray;
                // Because IsSettingsLoaded is never serialized, this copies the temporary object's
                // initial false.
                IsSettingsLoaded = setting.IsSettingsLoaded;
                StartupMonitoring = setting.StartupMonitoring;
                PlaySound = setting.PlaySound;
                PlaySoundOnOff = setting.PlaySoundOnOff;
                StartupWindow = setting.StartupWindow;
                WaitSeparator = setting.WaitSeparator;
                Startup = setting.Startup;
                Separator = setting.Separator;
                // The sound paths go through their setters, which reopen both players from the
                // loaded names; this is how a start from an existing file gets its players.
                SoundOnOffFile = setting.SoundOnOffFile;
                SoundReplaceFile = setting.SoundReplaceFile;
                wrapMode = setting.wrapMode;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void SaveSettings()
        {
            string path = AppPaths.SettingsFile;
            try
            {
                // Serializes Instance rather than this; for the shared object they are the same,
                // and JsonIgnore keeps IsSettingsLoaded out of the output.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject( Instance, Newtonsoft.Json.Formatting.Indented );
                // WriteAllText replaces the whole file on each save with the indented JSON.
                File.WriteAllText( path, json );
            }
            catch ( Exception ex )
            {
                // Save failures are reported in a message box and not rethrown, so callers cannot
                // tell whether the file was written.
                MessageBox.Show( ex.Message, Resources.AppName );
            }
        }

        /// <summary>
        /// 分離モード
        /// </summary>
        public enum SeparatorType
        {
            /// <summary>
            /// スペースまたはタブ改行
            /// </summary>
            All,

            /// <summary>
            /// スペースのみ
            /// </summary>
            Space,

            /// <summary>
            /// タブのみ
            /// </summary>
            Tab,

            /// <summary>
            /// 改行のみ
            /// </summary>
            Enter,
        }
    }
}
