/*
 * Holds the values that the WPF view binds to: the device shown as Title, groups of KNX
 * parameters, SMI table rows and outputs, four SMI setting codes, and flags that show or hide SMI
 * table columns. Every property is a field with a get and a set, and each setter raises
 * PropertyChanged through NotifyPropertyChanged with the property's own name. That event is how
 * bound controls learn that a value was replaced. Code that fills the model only has to assign
 * properties; the view updates itself with no further calls.
 */
namespace PrisaTix
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;

    using Knx.Ets.Sdk.Project;

    /// <summary>
    /// Contains the runtime data model. Each property (field) that will be accessed in the XAML part are identifiable by its
    /// Name (see binding expressions in the XAML part).
    /// </summary>
    class Bindings : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are never initialised here, so the collections and parameters are null
        /// and the flags are false until a setter runs; bindings read null or false before the
        /// first assignment.
        /// </summary>
        private Device _title;
        private ObservableCollection<IParameter> _parametersChannels;
        private IParameter _parametersOutput;
        private IParameter _parametersInput;
        private ObservableCollection<IParameter> _parametersLockOutFunctions;
        private ObservableCollection<IParameter> _parametersFeedback;
        private ObservableCollection<IParameter> _parametersProduct;
        private ObservableCollection<IParameter> _parametersSceneControl;
        private ObservableCollection<IParameter> _parametersBlindButton;
        private ObservableCollection<IParameter> _parametersBinaryInput;
        private ObservableCollection<SMITableChannelRow> _smiTableChannel;
        private ObservableCollection<SMIOutputRow> _smiOutput;
        /// <summary>
        /// These four sbyte fields share names and types with the sbyte settings held by Data, so
        /// values move between the two without conversion.
        /// </summary>
        private sbyte _smiConflict;
        private sbyte _smiAutoaddress;
        private sbyte _smiOutputdetection;
        private sbyte _smiSwap;
        /// <summary>
        /// All fifteen column visibility flags start false; nothing here sets a default of true.
        /// </summary>
        private bool _smiColumnVisibilityAddress;
        private bool _smiColumnVisibilityConnected;
        private bool _smiColumnVisibilityOutput;
        private bool _smiColumnVisibilityOutputResult;
        private bool _smiColumnVisibilityManufacturer;
        private bool _smiColumnVisibilityType;
        private bool _smiColumnVisibilityID;
        private bool _smiColumnVisibilityIDHex;
        private bool _smiColumnVisibilityIDDec;
        private bool _smiColumnVisibilityIDOffline;
        private bool _smiColumnVisibilityIDOfflineHex;
        private bool _smiColumnVisibilityIDOfflineDec;
        private bool _smiColumnVisibilityRatio;
        private bool _smiColumnVisibilityTextCustomer;
        private bool _smiColumnVisibilityTextIntegrator;

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        public Device Title
        {
            get { return _title; }

            // The setter has no equality check, so assigning the same Device again still raises
            // PropertyChanged and makes bindings re-read it.
            set
            {
                _title = value;
                // The string must match the property name exactly; a misspelt name raises the
                // event, but no binding listens for it, so the view would not refresh.
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Only replacing the whole collection goes through this setter; adding or removing items
        /// raises CollectionChanged on the ObservableCollection itself, not PropertyChanged here.
        /// </summary>
        public ObservableCollection<IParameter> ParametersChannels
        {
            get { return _parametersChannels; }

            set
            {
                _parametersChannels = value;
                NotifyPropertyChanged("ParametersChannels");
            }
        }

        /// <summary>
        /// Unlike the neighbouring collection properties, this holds a single parameter, so the
        /// view updates only when another IParameter object is assigned, not when the existing
        /// parameter changes its own value.
        /// </summary>
        public IParameter ParametersOutput
        {
            get { return _parametersOutput; }

            set
            {
                _parametersOutput = value;
                NotifyPropertyChanged("ParametersOutput");
            }
        }

        public IParameter ParametersInput
        {
            get { return _parametersInput; }

            set
            {
                _parametersInput = value;
                NotifyPropertyChanged("ParametersInput");
            }
        }

        /// <summary>
        /// Each collection property follows the same pattern as ParametersChannels: assigning a new
        /// collection notifies under the matching name, and item-level changes come from the
        /// collection.
        /// </summary>
        public ObservableCollection<IParameter> ParametersLockOutFunctions
        {
            get { return _parametersLockOutFunctions; }

            set
            {
                _parametersLockOutFunctions = value;
                NotifyPropertyChanged("ParametersLockOutFunctions");
            }
        }

        public ObservableCollection<IParameter> ParametersFeedback
        {
            get { return _parametersFeedback; }

            set
            {
                _parametersFeedback = value;
                NotifyPropertyChanged("ParametersFeedback");
            }
        }

        public ObservableCollection<IParameter> ParametersProduct
        {
            get { return _parametersProduct; }

            set
            {
                _parametersProduct = value;
                NotifyPropertyChanged("ParametersProduct");
            }
        }

        public ObservableCollection<IParameter> ParametersSceneControl
        {
            get { return _parametersSceneControl; }

            set
            {
                _parametersSceneControl = value;
                NotifyPropertyChanged("ParametersSceneControl");
            }
        }

        public ObservableCollection<IParameter> ParametersBlindButton
        {
            get { return _parametersBlindButton; }

            set
            {
                _parametersBlindButton = value;
                NotifyPropertyChanged("ParametersBlindButton");
            }
        }

        public ObservableCollection<IParameter> ParametersBinaryInput
        {
            get { return _parametersBinaryInput; }

            set
            {
                _parametersBinaryInput = value;
                NotifyPropertyChanged("ParametersBinaryInput");
            }
        }

        /// <summary>
        /// Rows for the SMI channel table; swapping in a freshly built collection is the one change
        /// this class reports for the table as a whole.
        /// </summary>
        public ObservableCollection<SMITableChannelRow> SMITableChannel
        {
            get { return _smiTableChannel; }

            set
            {
                _smiTableChannel = value;
                NotifyPropertyChanged("SMITableChannel");
            }
        }

        /// <summary>
        /// Output rows for the SMI view, handled the same way as SMITableChannel.
        /// </summary>
        public ObservableCollection<SMIOutputRow> SMIOutput
        {
            get { return _smiOutput; }

            set
            {
                _smiOutput = value;
                NotifyPropertyChanged("SMIOutput");
            }
        }

        /// <summary>
        /// sbyte gives a range of -128 to 127; a value outside it must be cast down by the caller
        /// before assignment.
        /// </summary>
        public sbyte SMIConflict
        {
            get { return _smiConflict; }

            set
            {
                _smiConflict = value;
                NotifyPropertyChanged("SMIConflict");
            }
        }

        public sbyte SMIAutoaddress
        {
            get { return _smiAutoaddress; }

            set
            {
                _smiAutoaddress = value;
                NotifyPropertyChanged("SMIAutoaddress");
            }
        }

        public sbyte SMIOutputdetection
        {
            get { return _smiOutputdetection; }

            set
            {
                _smiOutputdetection = value;
                NotifyPropertyChanged("SMIOutputdetection");
            }
        }

        public sbyte SMISwap
        {
            get { return _smiSwap; }

            set
            {
                _smiSwap = value;
                NotifyPropertyChanged("SMISwap");
            }
        }

        /// <summary>
        /// Each column flag is independent; setting one, for example SMIColumnVisibilityID, changes
        /// no related flag such as SMIColumnVisibilityIDHex or SMIColumnVisibilityIDDec.
        /// </summary>
        public bool SMIColumnVisibilityAddress
        {
            get { return _smiColumnVisibilityAddress; }

            set
            {
                _smiColumnVisibilityAddress = value;
                NotifyPropertyChanged("SMIColumnVisibilityAddress");
            }
        }

        public bool SMIColumnVisibilityConnected
        {
            get { return _smiColumnVisibilityConnected; }

            set
            {
                _smiColumnVisibilityConnected = value;
                NotifyPropertyChanged("SMIColumnVisibilityConnected");
            }
        }

        public bool SMIColumnVisibilityOutput
        {
            get { return _smiColumnVisibilityOutput; }

            set
            {
                _smiColumnVisibilityOutput = value;
                NotifyPropertyChanged("SMIColumnVisibilityOutput");
            }
        }

        public bool SMIColumnVisibilityOutputResult
        {
            get { return _smiColumnVisibilityOutputResult; }

            set
            {
                _smiColumnVisibilityOutputResult = value;
                NotifyPropertyChanged("SMIColumnVisibilityOutputResult");
            }
        }

        public bool SMIColumnVisibilityManufacturer
        {
            get { return _smiColumnVisibilityManufacturer; }

            set
            {
                _smiColumnVisibilityManufacturer = value;
                NotifyPropertyChanged("SMIColumnVisibilityManufacturer");
            }
        }

        public bool SMIColumnVisibilityType
        {
            get { return _smiColumnVisibilityType; }

            set
            {
                _smiColumnVisibilityType = value;
                NotifyPropertyChanged("SMIColumnVisibilityType");
            }
        }

        public bool SMIColumnVisibilityID
        {
            get { return _smiColumnVisibilityID; }

            set
            {
                _smiColumnVisibilityID = value;
                NotifyPropertyChanged("SMIColumnVisibilityID");
            }
        }

        /// <summary>
        /// Hex and decimal ID columns have separate flags, so both, one or neither can be shown.
        /// </summary>
        public bool SMIColumnVisibilityIDHex
        {
            get { return _smiColumnVisibilityIDHex; }

            set
            {
                _smiColumnVisibilityIDHex = value;
                NotifyPropertyChanged("SMIColumnVisibilityIDHex");
            }
        }

        public bool SMIColumnVisibilityIDDec
        {
            get { return _smiColumnVisibilityIDDec; }

            set
            {
                _smiColumnVisibilityIDDec = value;
                NotifyPropertyChanged("SMIColumnVisibilityIDDec");
            }
        }

        /// <summary>
        /// The offline ID columns have their own set of three flags, separate from the three ID
        /// flags above.
        /// </summary>
        public bool SMIColumnVisibilityIDOffline
        {
            get { return _smiColumnVisibilityIDOffline; }

            set
            {
                _smiColumnVisibilityIDOffline = value;
                NotifyPropertyChanged("SMIColumnVisibilityIDOffline");
            }
        }

        public bool SMIColumnVisibilityIDOfflineHex
        {
            get { return _smiColumnVisibilityIDOfflineHex; }

            set
            {
                _smiColumnVisibilityIDOfflineHex = value;
                NotifyPropertyChanged("SMIColumnVisibilityIDOfflineHex");
            }
        }

        public bool SMIColumnVisibilityIDOfflineDec
        {
            get { return _smiColumnVisibilityIDOfflineDec; }

            set
            {
                _smiColumnVisibilityIDOfflineDec = value;
                NotifyPropertyChanged("SMIColumnVisibilityIDOfflineDec");
            }
        }

        /// <summary>
        /// Flags continue the same pattern to the end: one bool per column, notified under its own
        /// name.
        /// </summary>
        public bool SMIColumnVisibilityRatio
        {
            get { return _smiColumnVisibilityRatio; }

            set
            {
                _smiColumnVisibilityRatio = value;
                NotifyPropertyChanged("SMIColumnVisibilityRatio");
            }
        }

        public bool SMIColumnVisibilityTextCustomer
        {
            get { return _smiColumnVisibilityTextCustomer; }

            set
            {
                _smiColumnVisibilityTextCustomer = value;
                NotifyPropertyChanged("SMIColumnVisibilityTextCustomer");
            }
        }

        public bool SMIColumnVisibilityTextIntegrator
        {
            get { return _smiColumnVisibilityTextIntegrator; }

            set
            {
                _smiColumnVisibilityTextIntegrator = value;
                NotifyPropertyChanged("SMIColumnVisibilityTextIntegrator");
            }
        }

        /// <summary>
        /// WPF data binding subscribes to this event on objects that implement
        /// INotifyPropertyChanged; no subscription is made in this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the class can raise a notification for any name; WPF treats a
        /// null or empty name as a change to all properties.
        /// </summary>
        public void NotifyPropertyChanged(string name)
        {
            // With no subscribers the event field is null, and invoking it without this check
            // would throw NullReferenceException.
            if (PropertyChanged != null)
            {
                // The sender is this model instance, and the event args carry the property name
                // the setter passed in.
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
