using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.Project;

namespace PrisaTix
{
    /// <summary>
    /// The panel ETS shows for the devices it opens the add-in on; it works on the first device.
    /// </summary>
    public partial class DcaUi : UserControl, IDisposable
    {
        /// <summary>
        /// The user's column settings, kept in the local application data folder.
        /// </summary>
        private static readonly string SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Settings.Name);

        /// <summary>
        /// The interface object of the device that holds every SMI property.
        /// </summary>
        private const int SMIObjectIndex = 5;

        /// <summary>
        /// The customer and integrator texts: 14 bytes each, padded with zeros.
        /// </summary>
        private const int SMITextLength = 14;

        private static readonly Encoding SMITextEncoding = Encoding.GetEncoding("ISO-8859-1");

        private Device device;
        private Bindings bindings;
        private Parameters parameters;
        private ICollectionView channelView;
        private List<ParameterInstanceRef> visibilityParameters;
        private int sourceChannel;
        private bool smiParameters;
        private Data data;
        private SMITable smiTable;
        private Settings settings;
        private SMITableChannelRow dragRow;

        public DcaUi(IEnumerable<Device> devices, Project project, int selectedTab)
        {
            InitializeComponent();

            // FrameworkElement has a Language property of its own, so the class is named in full.
            PrisaTix.Language.Load(CultureInfo.CurrentUICulture.Name, Resources);

            device = devices.First();
            bindings = new Bindings();
            bindings.Title = device;
            DataContext = bindings;

            // Parameters reads Language.Resources, so it is built after Language.Load.
            parameters = new Parameters(device);
            if (parameters.channels == null)
            {
                // An application number Parameters does not know: the tab shows empty groups.
                parameters = new Parameters();
            }
            bindings.ParametersChannels = parameters.channels;

            channelView = CollectionViewSource.GetDefaultView(parameters.channels);
            channelView.Filter = ChannelIsListed;
            visibilityParameters = parameters.channels.SelectMany(channel => new[] { channel.ParameterVisibility0, channel.ParameterVisibility1 }).Where(visibility => visibility != null).Distinct().ToList();
            foreach (ParameterInstanceRef visibility in visibilityParameters)
            {
                visibility.PropertyChanged += VisibilityChanged;
            }

            // The first channel is the source at start; new Parameters() has an empty group at 0.
            ShowChannel(0);
            channelList.SelectedIndex = 0;
            channelList.SelectionChanged += ChannelList_SelectionChanged;

            // Only the 16-channel family has SMI parameters; the others show the offline table.
            smiParameters = parameters.smiAddresses != null && parameters.smiAddresses.Count > 0;
            data = LoadData();
            bindings.SMIOutput = (smiParameters ? new SMIOutput(data) : new SMIOutput()).output;
            ShowSMITable();

            settings = File.Exists(SettingsPath) ? (Settings)Settings.Deserialize(File.ReadAllBytes(SettingsPath)) : new Settings();
            columnSettings.DataContext = settings;
            ShowColumns();

            // -1: no panel was open before, so the first tab is shown.
            tabControl.SelectedIndex = selectedTab < 0 ? 0 : selectedTab;
        }

        public void Dispose()
        {
            smiTable.Dispose();
            SaveData();
            foreach (ParameterInstanceRef visibility in visibilityParameters)
            {
                visibility.PropertyChanged -= VisibilityChanged;
            }
        }

        /// <summary>
        /// A channel that carries a visibility parameter is listed only while its value is not 0.
        /// </summary>
        private static bool ChannelIsListed(object item)
        {
            IParameter channel = (IParameter)item;
            return (channel.ParameterVisibility0 == null || channel.ParameterVisibility0.Value.ToString() != "0")
                && (channel.ParameterVisibility1 == null || channel.ParameterVisibility1.Value.ToString() != "0");
        }

        private void VisibilityChanged(object sender, PropertyChangedEventArgs e)
        {
            channelView.Refresh();
        }

        private void ChannelList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selected channel that is no longer listed leaves the source as it was.
            if (channelList.SelectedItem != null)
            {
                ShowChannel(parameters.channels.IndexOf((IParameter)channelList.SelectedItem));
            }
        }

        /// <summary>
        /// Makes the channel the source of the copy and shows its groups.
        /// </summary>
        private void ShowChannel(int channel)
        {
            sourceChannel = channel;
            bindings.ParametersOutput = parameters.outputs.ElementAtOrDefault(channel);
            bindings.ParametersInput = parameters.inputs.ElementAtOrDefault(channel);
            bindings.ParametersLockOutFunctions = parameters.lockOutFunctions[channel];
            bindings.ParametersFeedback = parameters.feedback[channel];
            bindings.ParametersProduct = parameters.product[channel];
            bindings.ParametersSceneControl = parameters.sceneControl[channel];
            bindings.ParametersBlindButton = parameters.blindButton[channel];
            bindings.ParametersBinaryInput = parameters.binaryInput[channel];
        }

        /// <summary>
        /// The check box on a group's header checks or unchecks every row of that group.
        /// </summary>
        private void GroupCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            foreach (IParameter row in (IEnumerable<IParameter>)checkBox.Tag)
            {
                row.IsChecked = checkBox.IsChecked == true;
            }
        }

        /// <summary>
        /// Copies the checked rows of the source channel to every other checked channel, row by
        /// row at the same index.
        /// </summary>
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            List<ObservableCollection<IParameter>>[] groups = { parameters.lockOutFunctions, parameters.feedback, parameters.product, parameters.sceneControl, parameters.blindButton, parameters.binaryInput };

            for (int target = 0; target < parameters.channels.Count; target++)
            {
                if (target == sourceChannel || !parameters.channels[target].IsChecked)
                    continue;

                CopyRow(parameters.outputs[sourceChannel], parameters.outputs[target]);
                CopyRow(parameters.inputs[sourceChannel], parameters.inputs[target]);
                foreach (List<ObservableCollection<IParameter>> group in groups)
                {
                    // Indices the target's group does not have are skipped.
                    for (int i = 0; i < group[sourceChannel].Count && i < group[target].Count; i++)
                    {
                        CopyRow(group[sourceChannel][i], group[target][i]);
                    }
                }
            }
        }

        private static void CopyRow(IParameter source, IParameter target)
        {
            if (source.IsChecked && source.Parameter != null && target.Parameter != null)
            {
                target.Parameter.Value = source.Parameter.Value;
            }
        }

        /// <summary>
        /// The Data that ETS keeps with the device; new Data(object) takes a Data_v100 over too.
        /// </summary>
        private Data LoadData()
        {
            BinaryData stored = device.BinaryData.Find(binaryData => binaryData.Name == Data.Name);
            return stored == null ? new Data() : new Data(Data.Deserialize(stored.Data));
        }

        private void SaveData()
        {
            BinaryData stored = device.BinaryData.Find(binaryData => binaryData.Name == Data.Name);
            if (stored == null)
            {
                stored = new BinaryData { Name = Data.Name };
                device.BinaryData.Add(stored);
            }
            stored.Data = Data.Serialize(data);
        }

        /// <summary>
        /// Builds the SMI table and the results from the data; the table it replaces is disposed.
        /// </summary>
        private void ShowSMITable()
        {
            if (smiTable != null)
            {
                smiTable.Dispose();
            }
            smiTable = smiParameters ? new SMITable(parameters.smiAddresses, parameters.smiIDs, parameters.outputs, data) : new SMITable();
            bindings.SMITableChannel = smiTable.channel;
            bindings.SMIConflict = data.SMIConflict;
            bindings.SMIAutoaddress = data.SMIAutoaddress;
            bindings.SMIOutputdetection = data.SMIOutputdetection;
            bindings.SMISwap = data.SMISwap;
        }

        private void ShowColumns()
        {
            bindings.SMIColumnVisibilityAddress = settings.SMIColumnVisibilityAddress;
            bindings.SMIColumnVisibilityConnected = settings.SMIColumnVisibilityConnected;
            bindings.SMIColumnVisibilityOutput = settings.SMIColumnVisibilityOutput;
            bindings.SMIColumnVisibilityOutputResult = settings.SMIColumnVisibilityOutputResult;
            bindings.SMIColumnVisibilityManufacturer = settings.SMIColumnVisibilityManufacturer;
            bindings.SMIColumnVisibilityType = settings.SMIColumnVisibilityType;
            bindings.SMIColumnVisibilityID = settings.SMIColumnVisibilityID;
            bindings.SMIColumnVisibilityIDOffline = settings.SMIColumnVisibilityIDOffline;
            // SMIColumnUnitID false shows the IDs in hex, true in decimal.
            bindings.SMIColumnVisibilityIDHex = settings.SMIColumnVisibilityID && !settings.SMIColumnUnitID;
            bindings.SMIColumnVisibilityIDDec = settings.SMIColumnVisibilityID && settings.SMIColumnUnitID;
            bindings.SMIColumnVisibilityIDOfflineHex = settings.SMIColumnVisibilityIDOffline && !settings.SMIColumnUnitID;
            bindings.SMIColumnVisibilityIDOfflineDec = settings.SMIColumnVisibilityIDOffline && settings.SMIColumnUnitID;
            bindings.SMIColumnVisibilityRatio = settings.SMIColumnVisibilityRatio;
            bindings.SMIColumnVisibilityTextCustomer = settings.SMIColumnVisibilityTextCustomer;
            bindings.SMIColumnVisibilityTextIntegrator = settings.SMIColumnVisibilityTextIntegrator;
        }

        /// <summary>
        /// A column check box has changed the settings: they are shown and saved, and default
        /// settings are removed rather than saved.
        /// </summary>
        private void ColumnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            ShowColumns();
            if (settings.IsDefault())
            {
                File.Delete(SettingsPath);
            }
            else
            {
                File.WriteAllBytes(SettingsPath, Settings.Serialize(settings));
            }
        }

        /// <summary>
        /// An edited text goes into the data at the row's address.
        /// </summary>
        private void SMIGrid_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            SMITableChannelRow row = (SMITableChannelRow)((FrameworkElement)e.TargetObject).DataContext;
            data.SMITextCustomer[row.Address] = row.TextCustomer;
            data.SMITextIntegrator[row.Address] = row.TextIntegrator;
            SaveData();

            // Element address + 1 holds the texts of SMI address address.
            byte[] raw = new byte[2 * SMITextLength];
            byte[] customer = SMITextEncoding.GetBytes(row.TextCustomer);
            byte[] integrator = SMITextEncoding.GetBytes(row.TextIntegrator);
            Array.Copy(customer, 0, raw, 0, Math.Min(SMITextLength, customer.Length));
            Array.Copy(integrator, 0, raw, SMITextLength, Math.Min(SMITextLength, integrator.Length));
            DeviceCall(deviceManagement => deviceManagement.WriteProperty(SMIObjectIndex, PropertySchema.SMIText(), row.Address + 1, 1, raw));
        }

        private void SMIGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int index = Helper.DataGridGetRowIndex(smiGrid, e.GetPosition);
            dragRow = index < 0 ? null : (SMITableChannelRow)smiGrid.Items[index];
        }

        private void SMIGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A text being edited keeps the mouse for selecting.
            if (e.LeftButton == MouseButtonState.Pressed && dragRow != null && !(Keyboard.FocusedElement is TextBox))
            {
                SMITableChannelRow row = dragRow;
                dragRow = null;
                DragDrop.DoDragDrop(smiGrid, row, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// A channel row dropped onto another swaps the two channels' SMI addresses.
        /// </summary>
        private void SMIGrid_Drop(object sender, DragEventArgs e)
        {
            int index = Helper.DataGridGetRowIndex(smiGrid, e.GetPosition);
            SMITableChannelRow source = e.Data.GetData(typeof(SMITableChannelRow)) as SMITableChannelRow;
            if (index < 0 || source == null)
                return;

            SMITableChannelRow target = (SMITableChannelRow)smiGrid.Items[index];
            int address = source.Address;
            source.Address = target.Address;
            target.Address = address;
        }

        /// <summary>
        /// Connects to the device and reads its firmware version, which PropertySchema needs
        /// before any other property number, then runs the action. What goes wrong is shown in a
        /// message box: the panel stays usable.
        /// </summary>
        private void DeviceCall(Action<DeviceManagement> action)
        {
            DeviceManagement deviceManagement = new DeviceManagement(device);
            try
            {
                deviceManagement.Connect();
                byte[] version = deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.Version(), 1, 1);
                PropertySchema.version = (ushort)((version[0] << 8) | version[1]);
                action(deviceManagement);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            finally
            {
                deviceManagement.Disconnect();
            }
        }

        /// <summary>
        /// The property number, or null where the firmware lacks the property.
        /// </summary>
        private static byte? FirmwareProperty(Func<byte> property)
        {
            try
            {
                return property();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the SMI state into a new Data, which replaces the current one only when every read
        /// succeeded. Element i + 1 of each table belongs to SMI address i.
        /// </summary>
        private void ReadDevice(DeviceManagement deviceManagement)
        {
            Data read = new Data(data);
            for (int i = 0; i < 16; i++)
            {
                SMITableAddressProperty address = new SMITableAddressProperty { raw = deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.SMITable(), i + 1, 1) };
                read.SMIAddressConnected[i] = address.Connected;
                read.SMIAddressOutput[i] = address.Output;
                read.SMIAddressOutputResult[i] = address.OutputResult;
                read.SMIAddressManufacturer[i] = address.Manufacturer;
                read.SMIAddressType[i] = address.Type;
                read.SMIAddressID[i] = address.ID;

                SMITableRatioProperty ratio = new SMITableRatioProperty { raw = deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.SMIRatio(), i + 1, 1) };
                read.SMIRatioValue[i] = ratio.Value;
                read.SMIRatioStep[i] = ratio.Step;
            }

            // Texts and the swap result are read only where the firmware has them.
            byte? text = FirmwareProperty(PropertySchema.SMIText);
            if (text.HasValue)
            {
                for (int i = 0; i < 16; i++)
                {
                    byte[] raw = deviceManagement.ReadProperty(SMIObjectIndex, text.Value, i + 1, 1);
                    read.SMITextCustomer[i] = SMITextEncoding.GetString(raw, 0, SMITextLength).TrimEnd('\0');
                    read.SMITextIntegrator[i] = SMITextEncoding.GetString(raw, SMITextLength, SMITextLength).TrimEnd('\0');
                }
            }

            read.SMIConflict = (sbyte)deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.SMIResultConflict(), 1, 1)[0];
            read.SMIAutoaddress = (sbyte)deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.SMIResultAutoaddress(), 1, 1)[0];
            // The output detection result, then status and count of outputs 1 to 4.
            byte[] outputdetection = deviceManagement.ReadProperty(SMIObjectIndex, PropertySchema.SMIResultOutputdetection(), 1, 1);
            read.SMIOutputdetection = (sbyte)outputdetection[0];
            byte? swap = FirmwareProperty(PropertySchema.SMIResultSwap);
            if (swap.HasValue)
            {
                read.SMISwap = (sbyte)deviceManagement.ReadProperty(SMIObjectIndex, swap.Value, 1, 1)[0];
            }

            for (int output = 0; output < 4; output++)
            {
                bindings.SMIOutput[output].Status = (sbyte)outputdetection[1 + 2 * output];
                bindings.SMIOutput[output].Count = outputdetection[2 + 2 * output];
            }
            data = read;
            ShowSMITable();
            SaveData();
        }

        private void ReadButton_Click(object sender, RoutedEventArgs e)
        {
            DeviceCall(ReadDevice);
        }

        /// <summary>
        /// The button's Tag is its command: 1 conflict detection, 2 auto addressing, 3 output
        /// detection, 4 swap.
        /// </summary>
        private void FunctionButton_Click(object sender, RoutedEventArgs e)
        {
            byte command = byte.Parse((string)((Button)sender).Tag);
            DeviceCall(deviceManagement =>
            {
                deviceManagement.WriteProperty(SMIObjectIndex, PropertySchema.DIAGCommand(), 1, 1, new[] { command });
                ReadDevice(deviceManagement);
            });
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            DeviceCall(deviceManagement =>
            {
                deviceManagement.WriteProperty(SMIObjectIndex, PropertySchema.SMIReset(), 1, 1, new byte[] { 1 });
                ReadDevice(deviceManagement);
            });
        }

        /// <summary>
        /// Writes every output's switch, one byte each: 1 on, 0 off, 0xFF unchanged (null). The
        /// changed output is kept in the data and its switch is disabled while it is written.
        /// </summary>
        private void SwitchCheckBox_Click(object sender, RoutedEventArgs e)
        {
            SMIOutputRow changed = (SMIOutputRow)((FrameworkElement)sender).DataContext;
            data.SMIOutputSwitch[bindings.SMIOutput.IndexOf(changed)] = changed.Switch;
            SaveData();

            byte[] switches = bindings.SMIOutput.Select(output => output.Switch == null ? (byte)0xFF : output.Switch.Value ? (byte)1 : (byte)0).ToArray();
            changed.SwitchIsEnabled = false;
            DeviceCall(deviceManagement => deviceManagement.WriteProperty(SMIObjectIndex, PropertySchema.SMISwitch(), 1, 1, switches));
            changed.SwitchIsEnabled = true;
        }
    }
}
