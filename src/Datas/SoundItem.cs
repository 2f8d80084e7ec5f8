/*
 * Pairs a sound file path with an enabled flag, each stored through setProperty of
 * ObservableObject. Until they are set, FilePath is null and IsEnabled is false, since the
 * parameterless constructor assigns nothing.
 */
namespace TextInflate.Datas
{
    /// <summary>
    /// 音楽ファイル項目。
    /// </summary>
    public class SoundItem : ObservableObject
    {
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                setProperty( ref _filePath, value );
            }
        }
        private string _filePath;

        /// <summary>
        /// 有効かどうか。
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                setProperty( ref _isEnabled, value );
            }
        }
        private bool _isEnabled;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SoundItem()
        {
        }
    }
}
