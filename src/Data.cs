using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;

namespace PrisaTix
{
    /// <summary>
    /// Every type name read from the stream passes through BindToType, which can swap the name for
    /// an older type or reject it.
    /// </summary>
    sealed class DataDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Includes the array and element types of Data's members as well as the two classes,
        /// because the formatter binds each of them separately; any type not in this set makes
        /// deserialization fail.
        /// </summary>
        private static readonly HashSet<Type> AllowedTypes = new HashSet<Type>
        {
            typeof(Data),
            typeof(Data_v100),
            typeof(sbyte[]),
            typeof(long[]),
            typeof(UInt16[]),
            typeof(byte[]),
            typeof(string[]),
            typeof(Nullable<Boolean>[]),
            typeof(Nullable<Boolean>),
            typeof(Boolean)
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "PrisaTix.Data")
            {
                // Any exception while parsing the assembly name is swallowed, and typeName stays
                // "PrisaTix.Data", so binding falls through to the current class.
                try
                {
                    string assemblyVersion = assemblyName.Substring(assemblyName.IndexOf("Version=") + 8).Split(',')[0];
                    if (assemblyVersion == "1.0.0.0" || assemblyVersion == "1.1.0.0")
                    {
                        typeName = "PrisaTix.Data_v100";  
                    }
                }
                catch
                {
                }
            }
            
            // Type.GetType with a name that has no assembly searches the calling assembly and the
            // core library, so the assembly named in the stream is not used beyond the version
            // check.
            Type type = Type.GetType(typeName);
            // An unknown or unlisted type throws SerializationException, which aborts the whole
            // Deserialize call.
            if (type == null || !AllowedTypes.Contains(type))
            {
                throw new SerializationException("Unexpected type in data stream: " + typeName);
            }

            return type;
        }
    }
    
    /// <summary>
    /// Fields line up by index: slot i of each sixteen-element array describes the same address.
    /// </summary>
    [Serializable()]
    class Data
    {
        // this Data class is used up to version 1.3.0
        // always change name of this Data class (and even better move to a new file Data_vxxx.cs) when changing format of Data!!!        
        
        public sbyte[] SMIAddressAddress { get; set; }
        public sbyte[] SMIAddressConnected { get; set; }
        public sbyte[] SMIAddressOutput { get; set; }
        public sbyte[] SMIAddressOutputResult { get; set; }
        public sbyte[] SMIAddressManufacturer { get; set; }
        public sbyte[] SMIAddressType { get; set; }
        public long[] SMIAddressID { get; set; }
        public UInt16[] SMIRatioValue { get; set; }
        public byte[] SMIRatioStep { get; set; }
        public string[] SMITextCustomer { get; set; }
        public string[] SMITextIntegrator { get; set; }
        public sbyte SMIConflict { get; set; }
        public sbyte SMIAutoaddress { get; set; }
        public sbyte SMIOutputdetection { get; set; }
        public sbyte SMISwap { get; set; }
        public Nullable<Boolean>[] SMIOutputSwitch { get; set; }

        /// <summary>
        /// Initializes a new instance of the Data class.
        /// </summary>
        public Data()
        {
            // Leaves every field at the defaults set by Initialize.
            Initialize();
         }

        /// <summary>
        /// Initializes a new instance of the Data class.
        /// </summary>
        /// <param name="dataObject">Data object to initialize members.</param>
        public Data(object dataObject)
        {
            // Initialize runs first so every array exists with its full length; the copy loops
            // below then overwrite only what the source provides.
            Initialize();
                        
            // The branch is chosen by runtime type name; any other type leaves the object with its
            // defaults.
            if (dataObject.GetType().Name == "Data")
            {
                Data data = (Data)dataObject;

                // Copies indexes 0 to 15, so the source arrays must have at least sixteen
                // elements, or IndexOutOfRangeException is thrown.
                for (int i = 0; i < 16; i++)
                {
                    SMIAddressAddress[i] = data.SMIAddressAddress[i];
                    SMIAddressConnected[i] = data.SMIAddressConnected[i];
                    SMIAddressOutput[i] = data.SMIAddressOutput[i];
                    SMIAddressOutputResult[i] = data.SMIAddressOutputResult[i];
                    SMIAddressManufacturer[i] = data.SMIAddressManufacturer[i];
                    SMIAddressType[i] = data.SMIAddressType[i];
                    SMIAddressID[i] = data.SMIAddressID[i];
                    SMIRatioValue[i] = data.SMIRatioValue[i];
                    SMIRatioStep[i] = data.SMIRatioStep[i];
                    SMITextCustomer[i] = data.SMITextCustomer[i];
                    SMITextIntegrator[i] = data.SMITextIntegrator[i];
                }
                SMIConflict = data.SMIConflict;
                SMIAutoaddress = data.SMIAutoaddress;
                SMIOutputdetection = data.SMIOutputdetection;
                SMISwap = data.SMISwap;
                for (int i = 0; i < 4; i++) 
                {
                    SMIOutputSwitch[i] = data.SMIOutputSwitch[i];
                }
            }
            else if (dataObject.GetType().Name == "Data_v100")
            {
                // Data_v100 has no ratio arrays and no SMISwap, so those fields keep their
                // defaults: ratio value 0, ratio step 255, swap 0.
                Data_v100 data = (Data_v100)dataObject;

                for (int i = 0; i < 16; i++)
                {
                    SMIAddressAddress[i] = data.SMIAddressAddress[i];
                    SMIAddressConnected[i] = data.SMIAddressConnected[i];
                    SMIAddressOutput[i] = data.SMIAddressOutput[i];
                    SMIAddressOutputResult[i] = data.SMIAddressOutputResult[i];
                    SMIAddressManufacturer[i] = data.SMIAddressManufacturer[i];
                    SMIAddressType[i] = data.SMIAddressType[i];
                    SMIAddressID[i] = data.SMIAddressID[i];
                    SMITextCustomer[i] = data.SMITextCustomer[i];
                    SMITextIntegrator[i] = data.SMITextIntegrator[i];
                }
                SMIConflict = data.SMIConflict;
                SMIAutoaddress = data.SMIAutoaddress;
                SMIOutputdetection = data.SMIOutputdetection;
                for (int i = 0; i < 4; i++)
                {
                    SMIOutputSwitch[i] = data.SMIOutputSwitch[i];
                }
            }
        }
        
        /// <summary>
        /// Sets the defaults used both for a new object and as the base for conversion.
        /// </summary>
        private void Initialize()
        {
            SMIAddressAddress = new sbyte[16];
            SMIAddressConnected = new sbyte[16];
            SMIAddressOutput = new sbyte[16];
            SMIAddressOutputResult = new sbyte[16];
            SMIAddressManufacturer = new sbyte[16];
            SMIAddressType = new sbyte[16];
            SMIAddressID = new long[16];
            SMIRatioValue = new UInt16[16];
            SMIRatioStep = new byte[16];
            SMITextCustomer = new string[16];
            SMITextIntegrator = new string[16];
            SMIConflict = 0;
            SMIAutoaddress = 0;
            SMIOutputdetection = 0;
            SMISwap = 0;
            SMIOutputSwitch = new Nullable<Boolean>[4];

            for (int i = 0; i < 16; i++)
            {
                // Each slot's address starts as its own index, so slot 5 holds address 5.
                SMIAddressAddress[i] = (sbyte)i;
                SMIAddressConnected[i] = -1;
                SMIAddressOutput[i] = -1;
                SMIAddressOutputResult[i] = 0;
                SMIAddressManufacturer[i] = -1;
                SMIAddressType[i] = -1;
                SMIAddressID[i] = -1;
                SMIRatioValue[i] = 0;
                // A step of 255 is byte.MaxValue; the ratio value starts at 0.
                SMIRatioStep[i] = 255;
                SMITextCustomer[i] = "";
                SMITextIntegrator[i] = "";
            }
            for (int i = 0; i < 4; i++)
            {
                // All four switch entries start as null, the third state of a nullable bool,
                // separate from true and false.
                SMIOutputSwitch[i] = null;
            }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public static string Name
        {
            // Returns the constant "data" rather than the type name.
            get
            {
                return "data";
            }
        }

        /// <summary>
        /// Serialize the data object to a byte array.
        /// </summary>
        /// <param name="obj">Data object.</param>
        /// <returns>Data byte array.</returns>
        public static byte[] Serialize(object obj)
        {
            // Accepts any object and writes its whole object graph; Serialize itself does not
            // restrict types.
            var bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                // ToArray copies the stream contents before the using block disposes the
                // MemoryStream.
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Deserialize the data byte array to a data object.
        /// </summary>
        /// <param name="data">Data byte array.</param>
        /// <returns>Data object.</returns>
        public static object Deserialize(byte[] data)
        {
            var bf = new BinaryFormatter();
            // The binder must be set before Deserialize is called so that every type name in the
            // stream is checked.
            bf.Binder = new DataDeserializationBinder();
            using (var ms = new MemoryStream(data))
            {
                // The result may be Data or Data_v100, so callers pass it to the Data(object)
                // constructor to get the current layout.
                return bf.Deserialize(ms);
            }
        }
    }

    /// <summary>
    /// Carries the same fields as Data except the ratio arrays and SMISwap.
    /// </summary>
    [Serializable()]
    class Data_v100
    {
        // this Data class was used in version 1.1.0 and 1.0.0 (never used in release version, later on it has been renamed to Data_v100)

        public sbyte[] SMIAddressAddress { get; set; }
        public sbyte[] SMIAddressConnected { get; set; }
        public sbyte[] SMIAddressOutput { get; set; }
        public sbyte[] SMIAddressOutputResult { get; set; }
        public sbyte[] SMIAddressManufacturer { get; set; }
        public sbyte[] SMIAddressType { get; set; }
        public long[] SMIAddressID { get; set; }
        public string[] SMITextCustomer { get; set; }
        public string[] SMITextIntegrator { get; set; }
        public sbyte SMIConflict { get; set; }
        public sbyte SMIAutoaddress { get; set; }
        public sbyte SMIOutputdetection { get; set; }
        public Nullable<Boolean>[] SMIOutputSwitch { get; set; }
    }
}
