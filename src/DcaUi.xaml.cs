using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Knx.Ets.Sdk.Project;

namespace PrisaTix
{
    /// <summary>
    /// The panel ETS shows for the devices it opens the add-in on; it works on the first device.
    /// </summary>
    public partial class DcaUi : UserControl, IDisposable
    {
        private Device device;
        private Bindings bindings;
        private Parameters parameters;
        private ICollectionView channelView;
        private List<ParameterInstanceRef> visibilityParameters;
        private int sourceChannel;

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

            // -1: no panel was open before, so the first tab is shown.
            tabControl.SelectedIndex = selectedTab < 0 ? 0 : selectedTab;
        }

        public void Dispose()
        {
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
    }
}
