/*
 * A parameter entry whose IsChecked setter raises PropertyChanged so bound controls refresh.
 * Parameter holds the parameter instance, and the two visibility properties hold further
 * instances.
 */
using System.ComponentModel;

using Knx.Ets.Sdk.Project;

namespace PrisaTix
{
    class ParameterValue : IParameter, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so a subscriber leaving between the check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        private bool _isChecked;

        public ParameterInstanceRef Parameter { get; set; }
        public ParameterInstanceRef ParameterVisibility0 { get; set; }
        public ParameterInstanceRef ParameterVisibility1 { get; set; }

        public bool IsChecked 
        {
            get { return _isChecked;}
            // The event is raised even when the value is unchanged.
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }

    }
}
