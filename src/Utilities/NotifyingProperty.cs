/*
 * Holds one value of type T and raises PropertyChanged on every assignment to Value, even when the
 * new value equals the old one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Norvetor.Common.Utilities
{
    public class NotifyingProperty<T> : INotifyPropertyChanged
    {
        private T _value;
        public T Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _value = value;
                // The field is written before the event fires, so handlers that read Value see the
                // new value.
                NotifyPropertyChanged(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(7678));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call raises nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NotifyingProperty()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.cY46Wz();
        }
    }
}
