// Stand-in for the ETS SDK: ETS is the host and is not rebuilt; this holds only what the add-in calls.
using System.Collections.Generic;
using System.ComponentModel;

using Knx.Ets.Sdk.Product;

namespace Knx.Ets.Sdk.Project
{
    /// <summary>
    /// The ETS project that is open.
    /// </summary>
    public class Project
    {
    }

    /// <summary>
    /// A device of the project with its parameter values.
    /// </summary>
    public class Device
    {
        public Device(int applicationNumber)
        {
            ParameterInstanceRefs = new List<ParameterInstanceRef>();
            BinaryData = new List<BinaryData>();
            Properties = new Dictionary<(int ObjectIndex, int PropertyId), byte[][]>();
            Hardware2Program = new Hardware2Program { ApplicationProgram = new ApplicationProgram { ApplicationNumber = applicationNumber } };
        }

        public List<ParameterInstanceRef> ParameterInstanceRefs { get; private set; }

        public Hardware2Program Hardware2Program { get; private set; }

        /// <summary>
        /// The named data that add-ins keep with the device in the project.
        /// </summary>
        public List<BinaryData> BinaryData { get; private set; }

        /// <summary>
        /// Stand-in only: the memory of the device on the bus, its property elements by interface
        /// object index and property number, which ETS reaches through DeviceManagement.
        /// </summary>
        public Dictionary<(int ObjectIndex, int PropertyId), byte[][]> Properties { get; private set; }
    }

    public class BinaryData
    {
        public string Name { get; set; }

        public byte[] Data { get; set; }
    }

    /// <summary>
    /// The value a device holds for one parameter reference; a new value raises PropertyChanged.
    /// </summary>
    public class ParameterInstanceRef : INotifyPropertyChanged
    {
        private object value;

        public ParameterRef ParameterRef { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
