// Stand-in for the ETS SDK: ETS is the host and is not rebuilt; this holds only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.AddIns.AddInViews
{
    /// <summary>
    /// What ETS hands to an add-in when it initializes it.
    /// </summary>
    public interface IInitializationContext
    {
        Project.Project Project { get; }
    }

    /// <summary>
    /// A device configuration add-in: ETS creates it, calls Initialize, then GetDcaUi for the
    /// devices the user opens it on, and shows the returned panel.
    /// </summary>
    public interface IDeviceConfigurationAddIn : IDisposable
    {
        string AppId { get; }

        XmlDocument Configuration { get; }

        XmlDocument UserConfiguration { get; }

        void Ets4SelectionChanged(IEnumerable<DomObject> selectedObjects);

        FrameworkElement GetAddInUI();

        void Initialize(IInitializationContext initializationContext);

        void ToolbarItemClick(string itemIdentifier);

        FrameworkElement GetSidebarControl(IEnumerable<object> selectedObjects);

        void OnProjectClosing(Project.Project closingProject, bool changesSinceProjectOpened);

        void OnProjectOpened(Project.Project openedProject);

        bool ShowConfigurationDialog(XmlDocument configuration, XmlDocument userConfiguration);

        FrameworkElement GetSidebarProperties(IEnumerable<object> selectedObjects);

        FrameworkElement GetDcaUi(IEnumerable<Device> devices);
    }
}
