using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TextInflate.Datas
{
    /// <summary>
    /// 変更通知の基底クラス。
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property, only when the
        /// value changes.
        /// </summary>
        protected void setProperty<T>( ref T field, T value, [CallerMemberName] string propertyName = null )
        {
            if ( EqualityComparer<T>.Default.Equals( field, value ) == true ) return;
            field = value;
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
        }
    }
}
