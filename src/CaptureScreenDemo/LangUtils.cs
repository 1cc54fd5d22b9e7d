/*
 * Holds one shared, lazily created language index and raises PropertyChanged whenever it changes,
 * so listeners bound to it can react.
 */
using System.ComponentModel;

namespace CaptureScreenDemo
{
    public class LangUtils : INotifyPropertyChanged
    {
        private static LangUtils _instance;
        private int _langIndex;

        private LangUtils()
        {
        }

        public static LangUtils Instance
        {
            get
            {
                // Created on first access; later reads return the same object, and the private
                // constructor leaves this getter as the only way to create one.
                if (_instance == null)
                {
                    _instance = new LangUtils();
                }
                return _instance;
            }
        }

        public int LangIndex
        {
            get => _langIndex;
            set
            {
                // Assigning the current value again raises no event.
                if (_langIndex != value)
                {
                    _langIndex = value;
                    OnPropertyChanged("LangIndex");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // When nothing has subscribed, the null-conditional call skips raising the event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
