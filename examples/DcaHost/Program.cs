/*
 * Builds a device in memory with parameter instances named K1 to K16 plus a suffix, and fills its
 * property table so that DeviceManagement finds the values and Connect succeeds. It then
 * initializes the add-in and puts the panel from GetDcaUi into a WPF window. Parameters are added
 * first, then bus properties, then the add-in is initialized, and only then is the panel
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;

using PrisaTix;

namespace DcaHost
{
    /// <summary>
    /// Does ETS's part: builds a stand-in project with one device of application number 0x2151,
    /// initializes the add-in and shows its panel in a window.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The setter lets Main fill Project in an object initializer, while the interface exposes
        /// only a getter.
        /// </summary>
        private class InitializationContext : IInitializationContext
        {
            public Project Project { get; set; }
        }

        /// <summary>
        /// Each suffix is appended to a channel prefix such as K1, so one entry gives sixteen
        /// parameters.
        /// </summary>
        private static readonly string[] OutputNames =
        {
            "_Ausgang", "_Ausgang_SMI_Adresse", "_Ausgang_SMI_ID",
            "_Ausfall", "_Ausfall_Höhe", "_Ausfall_Winkel",
            "_Rücksetzfunktion_Fahrbefehl", "_Rücksetzfunktion_Fahrbefehl_Höhe", "_Rücksetzfunktion_Fahrbefehl_Winkel",
            "_Automatiksperre", "_Automatiksperre_Rücksetzen_Fahrbefehl", "_Automatiksperre_Rücksetzen_Fahrbefehl_Höhe",
            "_Automatiksperre_Rücksetzen_Fahrbefehl_Winkel", "_Automatiksperre_Rücksetzen_Sicherheit", "_Automatiksperre_Rücksetzen_Zeit",
            "_Automatiksperre_Rücksetzen_Zeit_Stunden", "_Automatiksperre_Rücksetzen_Zeit_Minuten",
            "_Rückmeldung_Position", "_Rückmeldung_Position_Änderung_Höhe", "_Rückmeldung_Position_Änderung_Winkel",
            "_Rückmeldung_1", "_Rückmeldung_2", "_Rückmeldung_3", "_Rückmeldung_GLT",
            "_Produkt_Produkttyp", "_Produkt_Fahrstrategie", "_Produkt_Lamellenwendung_Angehoben",
            "_Produkt_Lamellenwendung_Unten", "_Produkt_Lamellenwendung_Unten", "_Produkt_Tuch_spannen",
            "_Positionierung_Wippschritt", "_Positionierung_Wippschritt", "_Positionierung_Wippschritt",
            "_Positionierung_Beschattungsposition", "_Positionierung_Beschattungsposition", "_Positionierung_Beschattungsposition",
            "_Motor_Drehrichtung", "_Szenenwerte_überschreiben"
        };

        private static readonly string[] SafetyNames =
        {
            "", "_Fahrbefehl", "_Fahrbefehl_Höhe", "_Fahrbefehl_Winkel", "_Zyklische_Überwachung",
            "_Lokalbefehl", "_Lokalbefehl_Bedienbereich", "_Lokalbefehl_Grenze"
        };

        private static readonly string[] SceneNames = { "", "_Szene", "_Fahrbefehl", "_Fahrbefehl_Höhe", "_Fahrbefehl_Winkel", "_Sperrfunktion" };

        private static readonly string[] InputNames =
        {
            "", "_Eingang", "_Jalousietaster_KNX", "_Jalousietaster_Beschattungsposition", "_Jalousietaster_Langer_Tastendruck"
        };

        private static readonly string[] BinaryInputNames =
        {
            "_Funktion", "_Schalten_Flanke_steigend", "_Schalten_Flanke_fallend", "_Schalten_Zyklisches_Senden",
            "_Schalten_Zyklisches_Senden_Zeit", "_Flanke", "_Position_Fahrbefehl", "_Position_Fahrbefehl_Höhe",
            "_Position_Fahrbefehl_Winkel", "_Szene"
        };

        /// <summary>
        /// Each parameter gets its own new ParameterRef whose Name and Text are both the full name,
        /// with an empty ParameterType.
        /// </summary>
        private static void Add(Device device, string name, object value)
        {
            device.ParameterInstanceRefs.Add(new ParameterInstanceRef
            {
                ParameterRef = new ParameterRef { Name = name, Text = name, Parameter = new Parameter { ParameterType = new ParameterType() } },
                Value = value
            });
        }

        /// <summary>
        /// Element i belongs to SMI address i. DeviceManagement counts elements from 1, and the
        /// panel reads element i + 1 for address i.
        /// </summary>
        private static byte[][] Elements(Func<int, byte[]> element)
        {
            return Enumerable.Range(0, 16).Select(element).ToArray();
        }

        /// <summary>
        /// The device on the bus: firmware 0x66 with a motor on each of SMI addresses 0 to 3. Its
        /// properties sit in the interface object the panel names (5).
        /// </summary>
        private static void AddBusDevice(Device device)
        {
            // DeviceManagement.Connect throws while this dictionary is empty, so these entries are
            // what make the device answer.
            Dictionary<(int ObjectIndex, int PropertyId), byte[][]> properties = device.Properties;
            // Read high byte first, as the panel combines them, the two bytes give 0x0066.
            properties[(5, 0x33)] = new[] { new byte[] { 0x00, 0x66 } };
            // Found: connected 1, output i, result 1, manufacturer 1, type 2, ID 0x1000 + i; else all unknown (-1).
            properties[(5, 0x3C)] = Elements(i => i < 4 ? new byte[] { (byte)(0x21 | (i << 2)), 0x41, (byte)(i << 2), 0x40, 0, 0, 0 } : new byte[] { 0x1F, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07 });
            // The first four elements differ from the other twelve, so addresses 0 to 3 read
            // differently from the rest.
            properties[(5, 0x3D)] = Elements(i => i < 4 ? new byte[] { 0x10, 0x02, 0x01 } : new byte[] { 0, 0, 0xFF });
            // 28 zero bytes per element. Splitting them into two 14-byte halves and trimming
            // trailing zeros gives two empty strings.
            properties[(5, 0x3E)] = Elements(i => new byte[28]);
            properties[(5, 0x3F)] = new[] { new byte[] { 0 } };
            properties[(5, 0x40)] = new[] { new byte[] { 0 } };
            // This is a single element. A write with count 1 replaces it whole with whatever bytes
            // are written.
            properties[(5, 0x41)] = new[] { new byte[] { 1, 1, 4, 2, 0, 2, 0, 2, 0 } };
            properties[(5, 0x42)] = new[] { new byte[] { 0xFF, 0xFF, 0xFF, 0xFF } };
            properties[(5, 0x43)] = new[] { new byte[] { 0 } };
            properties[(5, 0x44)] = new[] { new byte[] { 0 } };
            properties[(5, 0x45)] = new[] { new byte[] { 0 } };
        }

        /// <summary>
        /// WPF needs its UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Device device = new Device(0x2151);
            Add(device, "G_Gruppensteuerung", 1);
            // Channel n gets the prefix Kn, for example K3 when n is 3.
            for (int n = 1; n <= 16; n++)
            {
                string channel = "K" + n;
                foreach (string name in OutputNames)
                {
                    // Every channel's output is on, and channel n starts on SMI address n - 1.
                    Add(device, channel + name, name == "_Ausgang_SMI_Adresse" ? n - 1 : name == "_Ausgang_SMI_ID" ? 0u : (object)1);
                }
                // Three safety blocks, such as K1_Sicherheit_1 with the empty suffix and
                // K1_Sicherheit_1_Fahrbefehl.
                for (int i = 1; i <= 3; i++)
                {
                    foreach (string name in SafetyNames)
                        Add(device, channel + "_Sicherheit_" + i + name, 0);
                }
                // Eight scene assignments, K1_Szenenzuordnung_1 to _8, each with six suffixes.
                for (int j = 1; j <= 8; j++)
                {
                    foreach (string name in SceneNames)
                        Add(device, channel + "_Szenenzuordnung_" + j + name, 0);
                }
                // Only K1 to K4 get input parameters and two binary inputs each.
                if (n <= 4)
                {
                    foreach (string name in InputNames)
                        Add(device, channel + name, 1);
                    for (int j = 1; j <= 2; j++)
                    {
                        foreach (string name in BinaryInputNames)
                            Add(device, channel + "_Binäreingang_" + j + name, 0);
                    }
                }
            }

            AddBusDevice(device);

            // ETS's own application: it is there before any add-in is loaded.
            Application application = new Application();
            MyEtsApp addIn = new MyEtsApp();
            // Initialize is called before GetDcaUi, the order the host interface describes. The
            // project passed in is a new, empty one.
            addIn.Initialize(new InitializationContext { Project = new Project() });

            Window window = new Window { Title = "DcaHost", Width = 1200, Height = 800 };
            // The list holds a single device; the panel works on the first device it is given.
            window.Content = addIn.GetDcaUi(new List<Device> { device });
            window.Closed += (sender, args) => addIn.Dispose();
            // Run blocks until the window closes, and the Closed handler disposes the add-in
            // first.
            application.Run(window);
        }
    }
}
