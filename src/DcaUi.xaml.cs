using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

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

        public DcaUi(IEnumerable<Device> devices, Project project, int selectedTab)
        {
            InitializeComponent();

            // FrameworkElement has a Language property of its own, so the class is named in full.
            PrisaTix.Language.Load(CultureInfo.CurrentUICulture.Name, Resources);

            device = devices.First();
            bindings = new Bindings();
            bindings.Title = device;
            DataContext = bindings;

            // -1: no panel was open before, so the first tab is shown.
            tabControl.SelectedIndex = selectedTab < 0 ? 0 : selectedTab;
        }

        public void Dispose()
        {
        }
    }
}
