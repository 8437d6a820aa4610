/*
 * Device-configuration add-in for the ETS SDK host. Initialize stores the project from the
 * context. Each GetDcaUi call disposes any previous DcaUi and builds a new one for the given
 * devices, passing it the project and the old tab index. Dispose releases the last UI. Every other
 * interface member either does nothing or returns null or false. Initialize must run before
 * GetDcaUi, or the UI receives a null project.
 */
using System;
using System.Collections.Generic;
using System.AddIn;
using System.AddIn.Pipeline;
using System.Xml;

using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.Project;

using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Security;
using System.Security.Cryptography;

using System.Diagnostics.Eventing.Reader;
using System.Windows.Threading;



namespace PrisaTix
{
    /// <summary>
    /// Declares the add-in to the System.AddIn discovery pipeline with its display name, version
    /// and publisher.
    /// </summary>
    [AddIn("CALDEVIA Service-Tool MCU-MODULAR", Version = "1.03", Publisher = "TORSATRA")]

    public class MyEtsApp : IDeviceConfigurationAddIn
    {
        /// <summary>
        /// Fixed identifier reported to the host.
        /// </summary>
        public string AppId { get { return "M00A7-A00BC"; } }  //A00BC

        public System.Xml.XmlDocument Configuration { get { return null; } }

        public System.Xml.XmlDocument UserConfiguration { get { return null; } }

        /// <summary>
        /// Set only in Initialize and handed to each new DcaUi.
        /// </summary>
        private Project project;

        /// <summary>
        /// The single live UI, replaced on every GetDcaUi call.
        /// </summary>
        private DcaUi dcaUi;

        public void Dispose()
        {
            // The null check covers Dispose being called before any UI was requested.
            if (dcaUi != null)
                dcaUi.Dispose();
        }

        public void Ets4SelectionChanged(IEnumerable<Knx.Ets.Sdk.DomObject> selectedObjects)
        {
        }

        public System.Windows.FrameworkElement GetAddInUI() 
        { 
            return null;
        }
        
        public void Initialize(IInitializationContext initializationContext)
        { 
            project = initializationContext.Project;
        }

        public void ToolbarItemClick(string itemIdentifier)
        {
        }

        public System.Windows.FrameworkElement GetSidebarControl(IEnumerable<object> selectedObjects)
        {
            return null;
        }

        public void OnProjectClosing(Project closingProject, bool changesSinceProjectOpened)
        {
        }

        public void OnProjectOpened(Project openedProject)
        {
        }

        public bool ShowConfigurationDialog(XmlDocument configuration, XmlDocument userConfiguration) 
        { 
            return false;
        }

        public System.Windows.FrameworkElement GetSidebarProperties(IEnumerable<object> selectedObjects) 
        {
            return null;
        }

        public FrameworkElement GetDcaUi(IEnumerable<Device> devices)
        {
            // Stays -1 when there was no earlier UI.
            int selectedTab = -1;

            if (dcaUi != null)
            {
                // Read before the old UI is disposed, so the replacement can be given the tab the
                // user had open.
                selectedTab = dcaUi.tabControl.SelectedIndex;

                dcaUi.Dispose();
            }
            
            // The project is null if Initialize has not run yet.
            dcaUi = new DcaUi(devices, project, selectedTab);
            
            return dcaUi;
        }
    }
}
