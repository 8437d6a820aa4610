/*
 * Models sixteen SMI table entries and four outputs for a WPF view. PropertySchema turns the
 * firmware version into property numbers, and two structs unpack raw property bytes into signed
 * bit fields. SMITable keeps address, ratio and text rows in collections that its channel rows
 * share. Each SMITableChannelRow reads those collections at its current Address and keeps its
 * address and offline ID either in KNX parameter instances or in private fields, raising change
 * events for bound controls. Settings stores column visibility flags through BinaryFormatter, and
 * two converters format offline IDs and output status for display.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrisaTix {
    /// <summary>
    /// Maps the device firmware version to property numbers. Every getter but Version throws the
    /// localized "firmwareUpdateRequired" message where the firmware lacks the property, so callers
    /// must set version before reading any table and must expect an exception.
    /// </summary>
    internal static class PropertySchema {
        /// <summary>
        /// Read on every call, so changing it changes which numbers later calls return; below 0x64
        /// each table getter throws.
        /// </summary>
        public static ushort version;
        /// <summary>
        /// The result never depends on version, so this one can be read before version is set.
        /// </summary>
        public static byte Version() {
            return 0x33;
        }
        public static byte SMITable() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Version is at least 0x64 by this point, so every version from 0x64 up gets 0x3C.
            if (version >= 0x01) {
                return 0x3C;
            }
            if (version >= 0x00) {
                return 0x3C;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIRatio() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Same as SMITable: every version from 0x64 up gets 0x3D.
            if (version >= 0x01) {
                return 0x3D;
            }
            if (version >= 0x00) {
                return 0x3D;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIText() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Text exists only from 0x65 on, where it takes 0x3E; version 0x64 throws.
            if (version >= 0x65) {
                return 0x3E;
            }
            if (version >= 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIResultConflict() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // From 0x65 on these numbers sit one higher than at 0x64, because 0x3E goes to the
            // text property; this getter gives 0x3F at 0x65 but 0x3E at 0x64.
            if (version >= 0x65) {
                return 0x3F;
            }
            if (version >= 0x64) {
                return 0x3E;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIResultAutoaddress() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            if (version >= 0x65) {
                return 0x40;
            }
            if (version >= 0x64) {
                return 0x3F;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIResultOutputdetection() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            if (version >= 0x65) {
                return 0x41;
            }
            if (version >= 0x64) {
                return 0x40;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIResultSwap() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Swap needs 0x66 or later; 0x64 and 0x65 both throw.
            if (version >= 0x66) {
                return 0x45;
            }
            if (version >= 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte DIAGCommand() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Jumps from 0x41 at 0x64 to 0x44 from 0x65 on, leaving 0x42 and 0x43 to SMISwitch and
            // SMIReset.
            if (version >= 0x65) {
                return 0x44;
            }
            if (version >= 0x64) {
                return 0x41;
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMISwitch() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            // Like SMIReset below, this property exists only from 0x65 on.
            if (version >= 0x65) {
                return 0x42;
            }
            if (version >= 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
        public static byte SMIReset() {
            if (version < 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            if (version >= 0x65) {
                return 0x43;
            }
            if (version >= 0x64) {
                throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
            }
            throw new Exception((string)Language.Resources["firmwareUpdateRequired"]);
        }
    }

    /// <summary>
    /// Decides what Deserialize may build. Only a type whose full name equals that of Settings
    /// resolves, whatever assembly name the stream records. Any other name stops deserialization
    /// with a SerializationException.
    /// </summary>
    internal sealed class SettingsDeserializationBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(Settings).FullName) {
                return typeof(Settings);
            }
            throw new SerializationException("Unexpected type in settings data: " + typeName);
        }
    }

    /// <summary>
    /// Saved column visibility choices; the attribute lets BinaryFormatter write the object in
    /// Serialize.
    /// </summary>
    [Serializable]
    internal class Settings {
        public bool SMIColumnUnitID { get; set; }
        public bool SMIColumnVisibilityAddress { get; set; }
        public bool SMIColumnVisibilityConnected { get; set; }
        public bool SMIColumnVisibilityOutput { get; set; }
        public bool SMIColumnVisibilityOutputResult { get; set; }
        public bool SMIColumnVisibilityManufacturer { get; set; }
        public bool SMIColumnVisibilityType { get; set; }
        public bool SMIColumnVisibilityID { get; set; }
        public bool SMIColumnVisibilityIDOffline { get; set; }
        public bool SMIColumnVisibilityRatio { get; set; }
        public bool SMIColumnVisibilityTextCustomer { get; set; }
        public bool SMIColumnVisibilityTextIntegrator { get; set; }

        /// <summary>
        /// By default the connected, output, manufacturer, ID and both text columns are shown and
        /// the other six are hidden.
        /// </summary>
        public Settings() {
            SMIColumnUnitID = false;
            SMIColumnVisibilityAddress = false;
            SMIColumnVisibilityConnected = true;
            SMIColumnVisibilityOutput = true;
            SMIColumnVisibilityOutputResult = false;
            SMIColumnVisibilityManufacturer = true;
            SMIColumnVisibilityType = false;
            SMIColumnVisibilityID = true;
            SMIColumnVisibilityIDOffline = false;
            SMIColumnVisibilityRatio = false;
            SMIColumnVisibilityTextCustomer = true;
            SMIColumnVisibilityTextIntegrator = true;
        }

        /// <summary>
        /// Compares each flag with the constructor value one by one. A changed default must be
        /// repeated here, or a newly built Settings would no longer count as default.
        /// </summary>
        public bool IsDefault() {
            return !this.SMIColumnUnitID
                && !this.SMIColumnVisibilityAddress
                && this.SMIColumnVisibilityConnected
                && this.SMIColumnVisibilityOutput
                && !this.SMIColumnVisibilityOutputResult
                && this.SMIColumnVisibilityManufacturer
                && !this.SMIColumnVisibilityType
                && this.SMIColumnVisibilityID
                && !this.SMIColumnVisibilityIDOffline
                && !this.SMIColumnVisibilityRatio
                && this.SMIColumnVisibilityTextCustomer
                && this.SMIColumnVisibilityTextIntegrator;
        }

        public void Validate() {
        }

        public static string Name { get { return "settings"; } }

        /// <summary>
        /// Writes the object graph of any serializable obj to a new byte array, but Deserialize
        /// reads back only a Settings.
        /// </summary>
        public static byte[] Serialize(object obj) {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (MemoryStream memoryStream = new MemoryStream()) {
                binaryFormatter.Serialize(memoryStream, obj);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// The binder assigned here lets the stream resolve to Settings only.
        /// </summary>
        public static object Deserialize(byte[] data) {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new SettingsDeserializationBinder();
            using (MemoryStream memoryStream = new MemoryStream(data)) {
                // Returns object, so callers cast to Settings; a stream naming any other type
                // fails in the binder instead of being returned.
                return binaryFormatter.Deserialize(memoryStream);
            }
        }
    }

    // ---------------------------------------------------------------------
    // SMITable related getter/structs
    // ---------------------------------------------------------------------
    internal struct SMITableAddressProperty {
        /// <summary>
        /// Holds packed little-endian bit fields and reads indexes 0 to 6, so it needs at least
        /// seven bytes. Each getter sign-extends its field, so a field with all bits set reads as
        /// -1.
        /// </summary>
        public byte[] raw;

        public sbyte Connected {
            // Two bits, 0 to 3, where 2 and 3 become -2 and -1. For example raw[0] = 0x0B gives 3,
            // so Connected is -1.
            get { sbyte v = (sbyte)((raw[0] & 0x03)); if (v >= 0x02) v -= 4; return v; }
        }
        public sbyte Output {
            // Bits 2 to 4 of raw[0] as a signed value from -4 to 3; raw[0] = 0x0B gives 2.
            get { sbyte v = (sbyte)((raw[0] & 0x1C) >> 2); if (v >= 0x04) v -= 8; return v; }
        }
        public sbyte OutputResult {
            // Top three bits of raw[0], with the same range as Output.
            get { sbyte v = (sbyte)((raw[0] & 0xE0) >> 5); if (v >= 0x04) v -= 8; return v; }
        }
        public sbyte Manufacturer {
            // Low five bits of raw[1], where 16 to 31 map to -16 to -1.
            get { sbyte v = (sbyte)((raw[1] & 0x1F)); if (v >= 0x10) v -= 32; return v; }
        }
        public sbyte Type {
            // Five bits that cross a byte boundary: the top three bits of raw[1] form the low part
            // and the low two bits of raw[2] the high part. raw[1] = 0xE0 with raw[2] = 0x01 gives
            // (1 << 3) | 7 = 15.
            get { sbyte v = (sbyte)((((raw[2] & 0x03) << 3) | ((raw[1] & 0xE0) >> 5))); if (v >= 0x10) v -= 32; return v; }
        }
        public Int64 ID {
            // 33 bits running from bit 2 of raw[2] up to bit 2 of raw[6], with raw[2] giving the
            // lowest six. Values from 2^32 up lose 2^33, so all 33 bits set give -1.
            get { Int64 v = ((Int64)(raw[6] & 0x07) << 30) | ((Int64)raw[5] << 22) | ((Int64)raw[4] << 14) | ((Int64)raw[3] << 6) | ((Int64)raw[2] >> 2); if (v >= 0x100000000L) v -= 8589934592L; return v; }
        }
    }

    internal struct SMITableRatioProperty {
        public byte[] raw;

        public ushort Value {
            // Little-endian: raw[0] is the low byte, so bytes 0x34, 0x12 give 0x1234.
            get { return (ushort)((raw[1] << 8) | raw[0]); }
        }
        public byte Step {
            get { return raw[2]; }
        }
    }

    /// <summary>
    /// Decoded address entry. It raises no change events, so bound controls see new values only
    /// through SMITableChannelRow.PropertyRefresh.
    /// </summary>
    internal class SMITableAddressRow {
        public int Address { get; set; }
        public int Connected { get; set; }
        public int Output { get; set; }
        public int OutputResult { get; set; }
        public int Manufacturer { get; set; }
        public int Type { get; set; }
        public long ID { get; set; }
    }

    internal class SMITableRatioRow {
        public int Value { get; set; }
        public int Step { get; set; }
    }

    internal class SMITableTextRow {
        public string Customer { get; set; }
        public string Integrator { get; set; }
    }

    /// <summary>
    /// Keeps no table data of its own: it reads the three collections it shares with its SMITable
    /// at index Address. Address and IDOffline live in the parameter instances when those are given
    /// and otherwise in _address and _idOffline.
    /// </summary>
    internal class SMITableChannelRow : INotifyPropertyChanged, IDisposable {
        private ObservableCollection<SMITableAddressRow> smiTableAddress;
        private ObservableCollection<SMITableRatioRow> smiTableRatio;
        private ObservableCollection<SMITableTextRow> smiTableText;
        private Knx.Ets.Sdk.Project.ParameterInstanceRef parameterAddress;
        private Knx.Ets.Sdk.Project.ParameterInstanceRef parameterIDOffline;
        private Knx.Ets.Sdk.Project.ParameterInstanceRef parameterOutput;

        /// <summary>
        /// Used only while parameterAddress is null; _idOffline is likewise used only without
        /// parameterIDOffline.
        /// </summary>
        private int _address;
        private uint _idOffline;

        public SMITableChannelRow(ObservableCollection<SMITableAddressRow> smiTableAddress, ObservableCollection<SMITableRatioRow> smiTableRatio, ObservableCollection<SMITableTextRow> smiTableText, Knx.Ets.Sdk.Project.ParameterInstanceRef parameterAddress, Knx.Ets.Sdk.Project.ParameterInstanceRef parameterIDOffline, Knx.Ets.Sdk.Project.ParameterInstanceRef parameterOutput) {
            this.smiTableAddress = smiTableAddress;
            this.smiTableRatio = smiTableRatio;
            this.smiTableText = smiTableText;
            this.parameterAddress = parameterAddress;
            // Each non-null parameter is subscribed, so a change there refreshes every property of
            // this row. Dispose removes the same handlers; until it runs, the parameters keep
            // calling this row.
            if (parameterAddress != null) {
                parameterAddress.PropertyChanged += ParameterChanged;
            }
            this.parameterIDOffline = parameterIDOffline;
            if (parameterIDOffline != null) {
                parameterIDOffline.PropertyChanged += ParameterChanged;
            }
            this.parameterOutput = parameterOutput;
            if (parameterOutput != null) {
                parameterOutput.PropertyChanged += ParameterChanged;
            }
        }

        public void Dispose() {
            if (parameterAddress != null) {
                parameterAddress.PropertyChanged -= ParameterChanged;
            }
            if (parameterIDOffline != null) {
                parameterIDOffline.PropertyChanged -= ParameterChanged;
            }
            if (parameterOutput != null) {
                parameterOutput.PropertyChanged -= ParameterChanged;
            }
        }

        public string Header {
            get {
                if (parameterOutput != null) {
                    // Every K in the name becomes the localized channel word plus a space, and
                    // _Ausgang is removed, so K3_Ausgang becomes the channel word followed by 3.
                    return parameterOutput.ParameterRef.Name.Replace("K", (string)Language.Resources["channel"] + " ").Replace("_Ausgang", "");
                }
                return "";
            }
        }

        public bool ChannelEnabled {
            get {
                // Compares the value as text, so only a value whose string form is exactly 1
                // counts. Without an output parameter the channel is disabled.
                if (parameterOutput != null && parameterOutput.Value.ToString() == "1") {
                    return true;
                }
                return false;
            }
        }

        public int Address {
            get {
                if (parameterAddress != null) {
                    // This value becomes the index into the shared collections, so it must lie
                    // between 0 and 15 or the table getters below throw.
                    return Convert.ToInt32(parameterAddress.Value);
                }
                return _address;
            }
            set {
                if (parameterAddress != null) {
                    // No refresh here: the row updates only when the parameter raises
                    // PropertyChanged, which ParameterChanged forwards.
                    parameterAddress.Value = value;
                } else {
                    _address = value;
                    // Without a parameter nothing else reports the change, so the refresh is
                    // raised here.
                    PropertyRefresh();
                }
            }
        }

        public uint IDOffline {
            get {
                if (parameterIDOffline != null) {
                    return Convert.ToUInt32(parameterIDOffline.Value);
                }
                return _idOffline;
            }
            set {
                if (parameterIDOffline != null) {
                    parameterIDOffline.Value = value;
                } else {
                    _idOffline = value;
                    PropertyRefresh();
                }
            }
        }

        public string TextCustomer {
            // Writes go into the shared text row at Address, so every channel at that address
            // reads the new text, but only this row raises change events.
            get { return smiTableText[this.Address].Customer; }
            set { smiTableText[this.Address].Customer = value; PropertyRefresh(); }
        }
        public string TextIntegrator {
            get { return smiTableText[this.Address].Integrator; }
            set { smiTableText[this.Address].Integrator = value; PropertyRefresh(); }
        }

        /// <summary>
        /// Rows are looked up by their position in the collection, not by the Address stored in
        /// each row.
        /// </summary>
        public int Connected { get { return smiTableAddress[this.Address].Connected; } }
        public int Output { get { return smiTableAddress[this.Address].Output; } }
        public int OutputResult { get { return smiTableAddress[this.Address].OutputResult; } }
        public int Manufacturer { get { return smiTableAddress[this.Address].Manufacturer; } }
        public int Type { get { return smiTableAddress[this.Address].Type; } }
        public long ID { get { return smiTableAddress[this.Address].ID; } }
        public int Ratio { get { return smiTableRatio[this.Address].Value; } }

        /// <summary>
        /// Raises a change for every property at once because most of them read the shared
        /// collections at Address, so a single address change can alter all of them.
        /// </summary>
        public void PropertyRefresh() {
            this.OnPropertyChanged("Header");
            this.OnPropertyChanged("ChannelEnabled");
            this.OnPropertyChanged("Address");
            this.OnPropertyChanged("IDOffline");
            this.OnPropertyChanged("TextCustomer");
            this.OnPropertyChanged("TextIntegrator");
            this.OnPropertyChanged("Connected");
            this.OnPropertyChanged("Output");
            this.OnPropertyChanged("OutputResult");
            this.OnPropertyChanged("Manufacturer");
            this.OnPropertyChanged("Type");
            this.OnPropertyChanged("ID");
            this.OnPropertyChanged("Ratio");
        }

        private void ParameterChanged(object sender, PropertyChangedEventArgs args) {
            PropertyRefresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Owns all four collections and hands the same three table collections to every channel row by
    /// reference.
    /// </summary>
    internal class SMITable : IDisposable {
        public ObservableCollection<SMITableAddressRow> address = new ObservableCollection<SMITableAddressRow>();
        public ObservableCollection<SMITableRatioRow> ratio = new ObservableCollection<SMITableRatioRow>();
        public ObservableCollection<SMITableTextRow> text = new ObservableCollection<SMITableTextRow>();
        public ObservableCollection<SMITableChannelRow> channel = new ObservableCollection<SMITableChannelRow>();

        /// <summary>
        /// Offline layout with sixteen placeholder rows, in which -1 marks an unknown value.
        /// Channel i starts at address i, as Data starts.
        /// </summary>
        public SMITable() {
            for (int i = 0; i < 16; ++i) {
                this.address.Add(new SMITableAddressRow() { Address = i, Connected = -1, Output = -1, OutputResult = 0, Manufacturer = -1, Type = -1, ID = -1 });
                this.ratio.Add(new SMITableRatioRow() { Value = 0, Step = 0xFF });
                this.text.Add(new SMITableTextRow() { Customer = "", Integrator = "" });
                this.channel.Add(new SMITableChannelRow(address, ratio, text, null, null, null) { Address = i });
            }
        }

        /// <summary>
        /// addresses, ids and outputs must each hold at least sixteen items, and each Data array
        /// used here sixteen entries. Channel i takes its address from addresses[i].Parameter, not
        /// from i.
        /// </summary>
        public SMITable(ObservableCollection<IParameter> addresses, ObservableCollection<IParameter> ids, ObservableCollection<IParameter> outputs, Data data) {
            for (int i = 0; i < 16; ++i) {
                this.address.Add(new SMITableAddressRow() { Address = data.SMIAddressAddress[i], Connected = data.SMIAddressConnected[i], Output = data.SMIAddressOutput[i], OutputResult = data.SMIAddressOutputResult[i], Manufacturer = data.SMIAddressManufacturer[i], Type = data.SMIAddressType[i], ID = data.SMIAddressID[i] });
                this.ratio.Add(new SMITableRatioRow() { Value = data.SMIRatioValue[i], Step = data.SMIRatioStep[i] });
                this.text.Add(new SMITableTextRow() { Customer = data.SMITextCustomer[i], Integrator = data.SMITextIntegrator[i] });
                this.channel.Add(new SMITableChannelRow(address, ratio, text, addresses[i].Parameter, ids[i].Parameter, outputs[i].Parameter));
            }
        }

        /// <summary>
        /// Detaches every channel row from its parameter instances.
        /// </summary>
        public void Dispose() {
            foreach (SMITableChannelRow r in this.channel) {
                r.Dispose();
            }
        }
    }

    /// <summary>
    /// Starts with Status 2, which SMIConverterOutputStatus shows as an empty string, with Count at
    /// -1 and Switch at null.
    /// </summary>
    internal class SMIOutputRow : INotifyPropertyChanged {
        private string _header;
        private int _status = 2;
        private int _count = -1;
        private bool? _switch;
        private bool _switchIsEnabled = true;

        public SMIOutputRow() { }

        /// <summary>
        /// Raises no change event, so a later change is not seen by a bound control.
        /// </summary>
        public string Header { get { return _header; } set { _header = value; } }

        public int Status {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        public int Count {
            get { return _count; }
            set { _count = value; OnPropertyChanged("Count"); }
        }

        /// <summary>
        /// Nullable; null is the state before any value is assigned.
        /// </summary>
        public bool? Switch {
            get { return _switch; }
            set { _switch = value; OnPropertyChanged("Switch"); }
        }

        public bool SwitchIsEnabled {
            get { return _switchIsEnabled; }
            set { _switchIsEnabled = value; OnPropertyChanged("SwitchIsEnabled"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    internal class SMIOutput {
        public ObservableCollection<SMIOutputRow> output = new ObservableCollection<SMIOutputRow>();

        /// <summary>
        /// Builds four rows headed with the localized output word and a number from 1 to 4.
        /// </summary>
        public SMIOutput() {
            for (int i = 0; i < 4; ++i) {
                this.output.Add(new SMIOutputRow() { Header = (string)Language.Resources["output"] + " " + (i + 1).ToString() });
            }
        }

        public SMIOutput(Data data) {
            for (int i = 0; i < 4; ++i) {
                // Needs at least four entries in data.SMIOutputSwitch. Only Switch comes from
                // data, and status and count keep their defaults.
                this.output.Add(new SMIOutputRow() { Header = (string)Language.Resources["output"] + " " + (i + 1).ToString(), Switch = data.SMIOutputSwitch[i] });
            }
        }
    }

    // ---------------------------------------------------------------------
    // Converters
    // ---------------------------------------------------------------------
    internal class SMIConverterInvalidIDOfflineHex : IValueConverter {
        /// <summary>
        /// value must be a boxed uint, as IDOffline is. 0 shows as empty and any other ID as eight
        /// upper-case hex digits, so 0x1A2B becomes 00001A2B.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            uint id = (uint)value;
            if (id == 0) return "";
            return id.ToString("X8");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // An empty entry maps back to 0 as a uint, the type of IDOffline and the value shown as empty.
            if ((string)value == "") return (uint)0;
            try {
                // Parsed in base 16, so 1a2b gives 0x1A2B. Text that is not hex or exceeds
                // FFFFFFFF throws, and UnsetValue then leaves the bound IDOffline unchanged.
                return System.Convert.ToUInt32((string)value, 16);
            } catch {
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }
    }

    internal class SMIConverterOutputStatus : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // value must be a boxed int. 1 is a pass, 0 and -1 to -3 map to localized reasons, and
            // any other code, such as the initial 2 of SMIOutputRow, shows as empty.
            switch ((int)value) {
                case 1: return "✔";
                case 0: return "➖ (" + (string)Language.Resources["kasDetection"] + ")";
                case -1: return "✘ (" + (string)Language.Resources["bridgedEmpty"] + ")";
                case -2: return "✘ (" + (string)Language.Resources["moreThan16Motors"] + ")";
                case -3: return "✘ (" + (string)Language.Resources["looseContact"] + ")";
                default: return "";
            }
        }
        /// <summary>
        /// Works one way only: a two-way binding through this converter throws when it writes back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
