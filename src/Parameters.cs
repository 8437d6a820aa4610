/*
 * Builds, for one ETS device, ordered collections of parameter wrappers, some flat with one entry
 * per channel and some grouped as one collection per channel, so a caller can read a channel's
 * entries by zero-based index. The Device constructor first indexes every parameter instance
 * reference by name, giving repeated names a " (2)", " (3)" suffix. It then picks a layout from
 * the application program number: 0x2101 and 0x2131 give 8 channels that all have inputs, and
 * 0x2151, 0x8954 and 0x6505 give 16 channels of which only the first 4 have inputs. Each layout
 * looks up keys built from "K", the 1-based channel number and a fixed suffix, and wraps each
 * reference in ParameterBool or ParameterValue, with ParameterSeperator and ParameterText entries
 * in between. Any other application number assigns nothing, and the parameterless constructor
 * gives empty placeholders.
 */
using Knx.Ets.Sdk.Project;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System;
using Knx.Ets.Sdk.AddIns.AddInViews;
using System.AddIn.Hosting;

namespace PrisaTix
{
    /// <summary>
    /// Holds the per-device parameter collections as public fields. Callers read them directly
    /// after construction, and the order of the Add calls decides the order in which entries appear
    /// when a collection is enumerated.
    /// </summary>
    class Parameters
    {
        /// <summary>
        /// Number of channels the chosen layout builds. It is 8 for 0x2101 and 0x2131 and 16 for
        /// 0x2151, 0x8954 and 0x6505. Every per-channel list built by the Device constructor holds
        /// exactly this many collections, and outputs, inputs and channels hold this many entries.
        /// It stays 0 for the parameterless constructor and for any unmatched application number.
        /// </summary>
        public int nChannels;
        /// <summary>
        /// Number of leading channels that get input-related entries ("K{n}_Eingang", blind-button
        /// and binary-input parameters). It equals nChannels in both 8-channel layouts and is 4 in
        /// the 16-channel layout. There channels 5 to 16 get empty collections or ParameterValue
        /// objects with no Parameter instead.
        /// </summary>
        public int nInputs;
        /// <summary>
        /// One ParameterBool per channel. The first four wrap "K1" to "K4". Higher channels wrap
        /// "K{n}" with ParameterVisibility0 set in the 8-channel layouts, or "K{n}_Ausgang" with
        /// ParameterVisibility1 set in the 16-channel layout.
        /// </summary>
        public ObservableCollection<IParameter> channels;
        /// <summary>
        /// One ParameterBool per channel wrapping "K{n}_Ausgang", for n from 1 to nChannels.
        /// </summary>
        public ObservableCollection<IParameter> outputs;
        /// <summary>
        /// One ParameterValue per channel. Entries below nInputs wrap "K{n}_Eingang"; in the
        /// 16-channel layout the remaining twelve have no Parameter assigned, so the count still
        /// equals nChannels.
        /// </summary>
        public ObservableCollection<IParameter> inputs;
        /// <summary>
        /// Per-channel "K{n}_Ausgang_SMI_Adresse" values, filled only by the 16-channel layout. The
        /// Device constructor does not assign it for 0x2101 or 0x2131 devices, so it stays null
        /// there. The parameterless constructor gives an empty collection.
        /// </summary>
        public ObservableCollection<IParameter> smiAddresses;
        /// <summary>
        /// Per-channel "K{n}_Ausgang_SMI_ID" values. Like smiAddresses, only the 16-channel layout
        /// fills it, and it stays null after the Device constructor for 0x2101 and 0x2131.
        /// </summary>
        public ObservableCollection<IParameter> smiIDs;


        /// <summary>
        /// Index j holds channel j + 1. In every layout each collection has 42 entries: 3 Ausfall
        /// values, a separator, 3 Sicherheit blocks of 8, a separator and heading, 3
        /// Rücksetzfunktion values, a separator and the 8-entry Automatiksperre group (3 + 1 + 24 +
        /// 2 + 3 + 1 + 8 = 42).
        /// </summary>
        public List<ObservableCollection<IParameter>> lockOutFunctions;
        /// <summary>
        /// Index i holds channel i + 1. Each collection has 9 entries in every layout: 3
        /// Rückmeldung_Position values, a separator, Rückmeldung_1 to _3, a separator and
        /// Rückmeldung_GLT.
        /// </summary>
        public List<ObservableCollection<IParameter>> feedback;
        /// <summary>
        /// Index i holds channel i + 1, grouped under headings "carrierProduct", "positioning" and
        /// "motor". The entry count depends on the layout: 21 for 0x2101, 19 for 0x2131 and 18 for
        /// the 16-channel layout, so callers must not assume fixed positions across devices.
        /// </summary>
        public List<ObservableCollection<IParameter>> product;

        /// <summary>
        /// Index i holds channel i + 1. Each collection has 50 entries: Szenenwerte_überschreiben,
        /// a separator, then 8 numbered Szenenzuordnung blocks of 6 entries each.
        /// </summary>
        public List<ObservableCollection<IParameter>> sceneControl;
        /// <summary>
        /// Index i holds channel i + 1. Channels below nInputs get 3 Jalousietaster entries; any
        /// channel at or above nInputs gets an empty collection, which keeps the list length equal
        /// to nChannels.
        /// </summary>
        public List<ObservableCollection<IParameter>> blindButton;
        /// <summary>
        /// Index i holds channel i + 1. Channels below nInputs get 21 entries: two binary-input
        /// blocks of 10 with a separator between them. Any channel at or above nInputs gets an
        /// empty collection.
        /// </summary>
        public List<ObservableCollection<IParameter>> binaryInput;

        /// <summary>
        /// Placeholder with no device. The flat collections are empty, including smiAddresses and
        /// smiIDs. Each per-channel list holds exactly one empty collection, so reading index 0
        /// works instead of throwing ArgumentOutOfRangeException. nChannels and nInputs stay 0.
        /// </summary>
        public Parameters()
        {
            channels = new ObservableCollection<IParameter>();
            outputs = new ObservableCollection<IParameter>();
            inputs = new ObservableCollection<IParameter>();
            smiAddresses = new ObservableCollection<IParameter>();
            smiIDs = new ObservableCollection<IParameter>();

            lockOutFunctions = new List<ObservableCollection<IParameter>>();
            lockOutFunctions.Add(new ObservableCollection<IParameter>());

            feedback = new List<ObservableCollection<IParameter>>();
            feedback.Add(new ObservableCollection<IParameter>());

            product = new List<ObservableCollection<IParameter>>();
            product.Add(new ObservableCollection<IParameter>());

            sceneControl = new List<ObservableCollection<IParameter>>();
            sceneControl.Add(new ObservableCollection<IParameter>());

            blindButton = new List<ObservableCollection<IParameter>>();
            blindButton.Add(new ObservableCollection<IParameter>());

            binaryInput = new List<ObservableCollection<IParameter>>();
            binaryInput.Add(new ObservableCollection<IParameter>());
        }


        /// <summary>
        /// Reads every parameter instance reference once to build a name lookup, then fills the
        /// fields for the layout whose application number matches. Each lookup uses the Dictionary
        /// indexer, so a key the device does not carry throws KeyNotFoundException and construction
        /// fails part-way. For an unmatched application number no field is assigned, so every
        /// collection stays null and both counts stay 0; unlike the parameterless constructor, this
        /// one creates no empty placeholders.
        /// </summary>
        public Parameters(Device device)
        {
            // Maps a parameter name to the position of its reference in
            // device.ParameterInstanceRefs. The first occurrence is keyed by the plain name and
            // the nth repeat by "name (n)". Every later lookup indexes ParameterInstanceRefs back
            // with the stored position.
            Dictionary<string, System.UInt16> uInt16Param = new Dictionary<string, System.UInt16>();
            // Counts, for each plain name, how many references carrying it have been seen so far;
            // it exists only to build the " (n)" suffix.
            Dictionary<string, int> nameCount = new Dictionary<string, int>();
            // Walks the references in their collection order, so the suffix numbers follow that
            // order: the earliest reference keeps the plain name and later ones get " (2)", " (3)"
            // and so on.
            for (System.UInt16 i = 0; i < device.ParameterInstanceRefs.Count; i++)
            {
                // Tests the plain name, which the first occurrence always stores. So any later
                // reference with the same name lands here, however many repeats came before.
                if (uInt16Param.ContainsKey(device.ParameterInstanceRefs[i].ParameterRef.Name))
                {
                    // The count is raised before the suffix is built, so the second occurrence
                    // gets " (2)", not " (1)".
                    nameCount[device.ParameterInstanceRefs[i].ParameterRef.Name] += 1;
                    // Example: three references named "K1_Positionierung_Wippdauer" at positions
                    // 40, 41 and 42 give keys "K1_Positionierung_Wippdauer" → 40,
                    // "K1_Positionierung_Wippdauer (2)" → 41 and "K1_Positionierung_Wippdauer (3)"
                    // → 42. These are the keys the product sections look up; the plain key keeps
                    // pointing at the first occurrence.
                    uInt16Param[device.ParameterInstanceRefs[i].ParameterRef.Name + " (" + nameCount[device.ParameterInstanceRefs[i].ParameterRef.Name] + ")"] = i;
                }
                else
                {
                    // First time this name is seen: store its position under the plain name and
                    // start its count at 1, so the next repeat becomes " (2)".
                    uInt16Param[device.ParameterInstanceRefs[i].ParameterRef.Name] = i;
                    nameCount[device.ParameterInstanceRefs[i].ParameterRef.Name] = 1;
                }
            }

            // 8-channel layout for application number 0x2101. This block has no return. Control
            // then reaches the checks for 0x2131 and for 0x2151, 0x8954 and 0x6505, which compare
            // the same number against other values, so nothing built here is overwritten.
            if (device.Hardware2Program.ApplicationProgram.ApplicationNumber == 0x2101)
            {
                // Both counts are 8, so every test i < nInputs below is true and all channels get
                // input, blind-button and binary-input entries.
                nChannels = 8;
                nInputs = 8;

                channels = new ObservableCollection<IParameter>();
                // Channels 1 to 4 wrap "K1" to "K4" with no visibility reference.
                for (int i = 0; i < 4; i++)
                {
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1)]] });
                }

                // Channels 5 to 8 also carry the single "G_Erweiterungsmodul_1" reference in
                // ParameterVisibility0. All four entries share that one reference, while each
                // wraps its own "K{n}".
                for (int i = 4; i < nChannels; i++)
                {
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1)]], ParameterVisibility0 = device.ParameterInstanceRefs[uInt16Param["G_Erweiterungsmodul_1"]] });
                }

                outputs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // Entry i wraps "K{i + 1}_Ausgang"; for i = 7 the key is "K8_Ausgang".
                    outputs.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang"]] });
                }

                inputs = new ObservableCollection<IParameter>();
                // The loop runs to nChannels. Because nInputs equals nChannels here, every one of
                // the 8 channels has a "K{n}_Eingang" reference to wrap.
                for (int i = 0; i < nChannels; i++)
                {
                    inputs.Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Eingang"]] });
                }

                lockOutFunctions = new List<ObservableCollection<IParameter>>();
                // j is the zero-based channel and j + 1 is the number in each key, so j = 0 builds
                // keys starting "K1_". Each new collection is added before lockOutFunctions[j] is
                // used, which keeps index j in step with the loop.
                for (int j = 0; j < nChannels; j++)
                {
                    lockOutFunctions.Add(new ObservableCollection<IParameter>());
                    // The three Ausfall values come first, followed by a separator, so the first
                    // Sicherheit entry sits at position 4.
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Winkel"]] });
                    
                    lockOutFunctions[j].Add(new ParameterSeperator());
                    // Three numbered Sicherheit blocks, i from 1 to 3, each adding 8 entries in
                    // fixed order: the enable bool, three Fahrbefehl values, Zyklische_Überwachung
                    // and three Lokalbefehl values. With j = 0 and i = 2 the first key is
                    // "K1_Sicherheit_2" and the last is "K1_Sicherheit_2_Lokalbefehl_Grenze".
                    for (int i = 1; i <= 3; i++)
                    {
                        // Only the enable entry of each block is a ParameterBool; the other seven
                        // use ParameterValue.
                        lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Höhe"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Winkel"]] });
                        
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Zyklische_Überwachung"]] });
                        
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Bedienbereich"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Grenze"]] });
                    }
                    
                    lockOutFunctions[j].Add(new ParameterSeperator());
                    // The heading text is read from Language.Resources under "resetFunction" and
                    // cast to string. The entry carries a Name but no device reference.
                    lockOutFunctions[j].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["resetFunction"] });

                    // The three Rücksetzfunktion values follow the heading and come before the
                    // next separator.
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Winkel"]] });
                    
                    lockOutFunctions[j].Add(new ParameterSeperator());
                    // The Automatiksperre group is 8 entries: this bool, three
                    // Rücksetzen_Fahrbefehl values, two Rücksetzen bools (Sicherheit and Zeit) and
                    // the Stunden and Minuten values. Those last two close the 42-entry
                    // collection.
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Winkel"]] });

                    // These two Rücksetzen options are ParameterBool, unlike the Fahrbefehl values
                    // around them.
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Sicherheit"]] });
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Stunden"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Minuten"]] });
                }

                // Feedback gets 9 entries per channel. Separators sit at positions 3 and 7
                // (zero-based), between the position group, the three numbered Rückmeldung values
                // and Rückmeldung_GLT.
                feedback = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    feedback.Add(new ObservableCollection<IParameter>());

                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Höhe"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Winkel"]] });
                    
                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_1"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_2"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_3"]] });
                    
                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_GLT"]] });
                }

                // The product collection for 0x2101 has 21 entries: heading plus 6 product values,
                // separator, heading, 3 Wippdauer and 3 Beschattungsposition values, separator,
                // heading, 3 motor values and the Drehrichtung bool.
                product = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    product.Add(new ObservableCollection<IParameter>());

                    // Each heading is a ParameterText whose Name comes from Language.Resources;
                    // "carrierProduct" opens the collection.
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["carrierProduct"] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Produkttyp"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Fahrstrategie"]] });

                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendezeit_Angehoben"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendezeit_Unten"]] });
                    // The " (2)" key is the second reference with name
                    // "K{n}_Produkt_Lamellenwendezeit_Unten", as numbered by the first loop. If
                    // the device carries only one such reference, this lookup throws
                    // KeyNotFoundException.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendezeit_Unten (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Tuch_spannen"]] });

                    product[i].Add(new ParameterSeperator());
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["positioning"] });
                    // Three Wippdauer entries per channel, taken from the first, second and third
                    // references of that name in collection order.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippdauer"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippdauer (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippdauer (3)"]] });

                    // Likewise three Beschattungsposition entries, plain name then the " (2)" and
                    // " (3)" repeats.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition (3)"]] });

                    product[i].Add(new ParameterSeperator());
                    // The motor group for 0x2101 has Endlagenerkennung, Laufzeit_Auf and
                    // Laufzeit_Ab as values and ends with Drehrichtung as a ParameterBool.
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["motor"] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Automatische_Endlagenerkennung"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Laufzeit_Auf"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Laufzeit_Ab"]] });
                    product[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Drehrichtung"]] });
                }
                
                // Scene control gets 50 entries per channel: Szenenwerte_überschreiben, a
                // separator, then 8 blocks of 6 entries.
                sceneControl = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    sceneControl.Add(new ObservableCollection<IParameter>());
                    sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenwerte_überschreiben"]] });
                    sceneControl[i].Add(new ParameterSeperator());

                    // j numbers the scene assignments 1 to 8 inside the key, while i + 1 is the
                    // channel. With i = 2 and j = 5, the first key is "K3_Szenenzuordnung_5".
                    for (int j = 1; j <= 8; j++)
                    {
                        // Each block opens with the assignment's ParameterBool, followed by Szene,
                        // three Fahrbefehl values and Sperrfunktion.
                        sceneControl[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Szene"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Höhe"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Winkel"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Sperrfunktion"]] });
                    }
                }
                
                // Blind-button collections are created for every channel before the nInputs test,
                // so the list always reaches nChannels entries even when a channel gets none.
                blindButton = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    blindButton.Add(new ObservableCollection<IParameter>());

                    // Always true in this layout since nInputs equals nChannels; it matters only
                    // where nInputs is smaller.
                    if (i < nInputs)
                    {
                        // Three entries per channel: the KNX and Beschattungsposition options as
                        // ParameterBool, then Langer_Tastendruck as a ParameterValue.
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_KNX"]] });
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Beschattungsposition"]] });
                        blindButton[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Langer_Tastendruck"]] });
                    }
                }

                // Binary inputs follow the same pattern: a collection per channel, filled only for
                // channels below nInputs.
                binaryInput = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    binaryInput.Add(new ObservableCollection<IParameter>());

                    if (i < nInputs)
                    {
                        // Two binary inputs per channel, j = 1 and j = 2, each adding 10 entries:
                        // Funktion, four Schalten entries, Flanke, three Position_Fahrbefehl
                        // values and Szene.
                        for (int j = 1; j <= 2; j++)
                        {
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Funktion"]] });
                            
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_steigend"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_fallend"]] });
                            // Zyklisches_Senden is the only ParameterBool in the block; its Zeit
                            // value follows directly.
                            binaryInput[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden_Zeit"]] });
                            
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Flanke"]] });
                            
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Höhe"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Winkel"]] });
                            
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Szene"]] });

                            // The separator is added only after the first block (j = 1), so a
                            // channel ends up with 10 + 1 + 10 = 21 entries and no trailing
                            // separator.
                            if (j < 2)
                            {
                                binaryInput[i].Add(new ParameterSeperator());
                            }
                        }
                    }
                }
            }

            // 8-channel layout for application number 0x2131. Channels, outputs, inputs, lock-out,
            // feedback, scene, blind-button and binary-input collections use the same keys and
            // order as the 0x2101 layout; only the product collection differs.
            if (device.Hardware2Program.ApplicationProgram.ApplicationNumber == 0x2131)
            {
                // Both counts are 8 as in the 0x2101 layout, so every channel gets input-related
                // entries.
                nChannels = 8;
                nInputs = 8;

                channels = new ObservableCollection<IParameter>();
                for (int i = 0; i < 4; i++)
                {
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1)]] });
                }

                for (int i = 4; i < nChannels; i++)
                {
                    // As in the 0x2101 layout, channels 5 to 8 share the "G_Erweiterungsmodul_1"
                    // reference in ParameterVisibility0.
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1)]], ParameterVisibility0 = device.ParameterInstanceRefs[uInt16Param["G_Erweiterungsmodul_1"]] });
                }

                outputs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // Output entries wrap "K{n}_Ausgang" for all 8 channels.
                    outputs.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang"]] });
                }

                inputs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // Input entries wrap "K{n}_Eingang" for all 8 channels, since no channel is
                    // beyond nInputs here.
                    inputs.Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Eingang"]] });
                }

                lockOutFunctions = new List<ObservableCollection<IParameter>>();
                // Lock-out collections again hold 42 entries per channel, with the same keys as
                // the 0x2101 layout, so their indices match across the two 8-channel devices.
                for (int j = 0; j < nChannels; j++)
                {
                    lockOutFunctions.Add(new ObservableCollection<IParameter>());
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Winkel"]] });

                    lockOutFunctions[j].Add(new ParameterSeperator());
                    for (int i = 1; i <= 3; i++)
                    {
                        lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Höhe"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Winkel"]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Zyklische_Überwachung"]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Bedienbereich"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Grenze"]] });
                    }

                    lockOutFunctions[j].Add(new ParameterSeperator());
                    // The reset heading again comes from the "resetFunction" resource.
                    lockOutFunctions[j].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["resetFunction"] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Winkel"]] });

                    lockOutFunctions[j].Add(new ParameterSeperator());
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Winkel"]] });

                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Sicherheit"]] });
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Stunden"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Minuten"]] });
                }

                // Feedback collections hold the same 9 entries per channel as in the 0x2101
                // layout.
                feedback = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    feedback.Add(new ObservableCollection<IParameter>());

                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Höhe"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Winkel"]] });

                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_1"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_2"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_3"]] });

                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_GLT"]] });
                }

                // The product collection for 0x2131 has 19 entries. It lacks
                // "Lamellenwendezeit_Unten (2)" and "Produkt_Tuch_spannen", keeps only two
                // Wippdauer and two Beschattungsposition references, and adds Motor_Bremse and
                // Motor_Geschwindigkeit. Positions after the first heading group therefore differ
                // from the 0x2101 layout.
                product = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    product.Add(new ObservableCollection<IParameter>());

                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["carrierProduct"] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Produkttyp"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Fahrstrategie"]] });

                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendezeit_Angehoben"]] });
                    // Only the plain "Lamellenwendezeit_Unten" is read here, so this layout works
                    // whether or not the device repeats that name.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendezeit_Unten"]] });

                    product[i].Add(new ParameterSeperator());
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["positioning"] });
                    // Two Wippdauer entries, the plain name and " (2)"; a third repeat, if
                    // present, is indexed but not used.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippdauer"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippdauer (2)"]] });

                    // Two Beschattungsposition entries, plain and " (2)".
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition (2)"]] });

                    product[i].Add(new ParameterSeperator());
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["motor"] });

                    // The motor group for 0x2131 has five values: Endlagenerkennung, Laufzeit_Auf,
                    // Laufzeit_Ab, Bremse and Geschwindigkeit. It ends with Drehrichtung as a
                    // ParameterBool.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Automatische_Endlagenerkennung"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Laufzeit_Auf"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Laufzeit_Ab"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Bremse"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Geschwindigkeit"]] });
                    product[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Drehrichtung"]] });
                }

                // Scene control gets the same 50 entries per channel as in the 0x2101 layout.
                sceneControl = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    sceneControl.Add(new ObservableCollection<IParameter>());
                    sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenwerte_überschreiben"]] });
                    sceneControl[i].Add(new ParameterSeperator());

                    for (int j = 1; j <= 8; j++)
                    {
                        sceneControl[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Szene"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Höhe"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Winkel"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Sperrfunktion"]] });
                    }
                }

                // Blind-button entries: every channel passes the nInputs test and gets 3 entries.
                blindButton = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    blindButton.Add(new ObservableCollection<IParameter>());

                    if (i < nInputs)
                    {
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_KNX"]] });
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Beschattungsposition"]] });
                        blindButton[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Langer_Tastendruck"]] });
                    }
                }

                // Binary-input entries: every channel gets 21 entries, two blocks of 10 with one
                // separator between them.
                binaryInput = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    binaryInput.Add(new ObservableCollection<IParameter>());

                    if (i < nInputs)
                    {
                        for (int j = 1; j <= 2; j++)
                        {
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Funktion"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_steigend"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_fallend"]] });
                            binaryInput[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden_Zeit"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Flanke"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Höhe"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Winkel"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Szene"]] });

                            if (j < 2)
                            {
                                binaryInput[i].Add(new ParameterSeperator());
                            }
                        }
                    }
                }
                // Ends the constructor once the 0x2131 layout is built, so the 16-channel check
                // below is not evaluated for this device.
                return;
            }

            // 16-channel layout shared by application numbers 0x2151, 0x8954 and 0x6505. Only the
            // first four channels have input-related parameters. This is the only layout that
            // fills smiAddresses and smiIDs, and its product and channel keys differ from the
            // 8-channel layouts.
            if (device.Hardware2Program.ApplicationProgram.ApplicationNumber == 0x2151 || device.Hardware2Program.ApplicationProgram.ApplicationNumber == 0x8954 || device.Hardware2Program.ApplicationProgram.ApplicationNumber == 0x6505)
            {
                // With nChannels = 16 and nInputs = 4, channels 1 to 4 get full input data.
                // Channels 5 to 16 get placeholders or empty collections, so every list still has
                // 16 entries.
                nChannels = 16;
                nInputs = 4;

                channels = new ObservableCollection<IParameter>();
                // The first four channel entries wrap "K1" to "K4" with no visibility reference.
                for (int i = 0; i < nInputs; i++)
                {
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1)]] });
                }
                // Channels 5 to 16 wrap "K{n}_Ausgang", the same references that the outputs
                // collection wraps, though in separate ParameterBool objects. Each also carries
                // the shared "G_Gruppensteuerung" reference in ParameterVisibility1, not
                // ParameterVisibility0.
                for (int i = nInputs; i < nChannels; i++)
                {
                    channels.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang"]], ParameterVisibility1 = device.ParameterInstanceRefs[uInt16Param["G_Gruppensteuerung"]] });
                }

                outputs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // Outputs cover all 16 channels, so "K1_Ausgang" to "K16_Ausgang" must all
                    // exist on the device.
                    outputs.Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang"]] });
                }

                inputs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nInputs; i++)
                {
                    // Only channels 1 to 4 have an "_Eingang" key to look up.
                    inputs.Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Eingang"]] });
                }
                for (int i = nInputs; i < nChannels; i++)
                {
                    // Channels 5 to 16 get a ParameterValue with no Parameter assigned. inputs
                    // then has 16 entries and inputs[i] lines up with channel i + 1, as in the
                    // other collections.
                    inputs.Add(new ParameterValue());
                }

                smiAddresses = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // One SMI address entry per channel, "K1_Ausgang_SMI_Adresse" to
                    // "K16_Ausgang_SMI_Adresse".
                    smiAddresses.Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang_SMI_Adresse"]] });
                }

                smiIDs = new ObservableCollection<IParameter>();
                for (int i = 0; i < nChannels; i++)
                {
                    // One SMI ID entry per channel, built the same way from "K{n}_Ausgang_SMI_ID".
                    smiIDs.Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Ausgang_SMI_ID"]] });
                }

                lockOutFunctions = new List<ObservableCollection<IParameter>>();
                // Lock-out collections use the same 42-entry layout as the 8-channel devices, now
                // for all 16 channels: 16 × 42 = 672 entries, including channels without inputs.
                for (int j = 0; j < nChannels; j++)
                {
                    lockOutFunctions.Add(new ObservableCollection<IParameter>());
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Ausfall_Winkel"]] });


                    lockOutFunctions[j].Add(new ParameterSeperator());
                    for (int i = 1; i <= 3; i++)
                    {
                        lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Höhe"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Fahrbefehl_Winkel"]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Zyklische_Überwachung"]] });

                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Bedienbereich"]] });
                        lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Sicherheit_" + i + "_Lokalbefehl_Grenze"]] });
                    }

                    lockOutFunctions[j].Add(new ParameterSeperator());
                    // The reset heading is again the "resetFunction" resource text.
                    lockOutFunctions[j].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["resetFunction"] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Rücksetzfunktion_Fahrbefehl_Winkel"]] });


                    lockOutFunctions[j].Add(new ParameterSeperator());
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Höhe"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Fahrbefehl_Winkel"]] });

                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Sicherheit"]] });
                    lockOutFunctions[j].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit"]] });

                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Stunden"]] });
                    lockOutFunctions[j].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (j + 1) + "_Automatiksperre_Rücksetzen_Zeit_Minuten"]] });
                }

                // Feedback collections keep their 9-entry layout for all 16 channels.
                feedback = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    feedback.Add(new ObservableCollection<IParameter>());

                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Höhe"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_Position_Änderung_Winkel"]] });

                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_1"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_2"]] });
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_3"]] });

                    feedback[i].Add(new ParameterSeperator());
                    feedback[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Rückmeldung_GLT"]] });
                }

                // The product collection here has 18 entries: heading plus 6 product values,
                // separator, heading, 3 Wippschritt and 3 Beschattungsposition values, separator,
                // heading and the Drehrichtung bool.
                product = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    product.Add(new ObservableCollection<IParameter>());

                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["carrierProduct"] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Produkttyp"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Fahrstrategie"]] });

                    // These keys use "Lamellenwendung", not the "Lamellenwendezeit" read by the
                    // 8-channel layouts. They include the " (2)" repeat of
                    // "Lamellenwendung_Unten", which the device must carry twice.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendung_Angehoben"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendung_Unten"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Lamellenwendung_Unten (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Produkt_Tuch_spannen"]] });


                    product[i].Add(new ParameterSeperator());
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["positioning"] });
                    // Three Wippschritt entries, plain then " (2)" and " (3)", in place of the
                    // Wippdauer keys of the 8-channel layouts.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippschritt"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippschritt (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Wippschritt (3)"]] });

                    // Three Beschattungsposition entries, plain then " (2)" and " (3)", as in the
                    // 0x2101 layout.
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition (2)"]] });
                    product[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Positionierung_Beschattungsposition (3)"]] });


                    product[i].Add(new ParameterSeperator());
                    // The motor heading is followed only by Drehrichtung as a ParameterBool; none
                    // of the Laufzeit or Endlagenerkennung keys are read in this layout.
                    product[i].Add(new ParameterText { Name = (string)PrisaTix.Language.Resources["motor"] });
                    product[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Motor_Drehrichtung"]] });
                }

                // Scene control keeps its 50-entry layout for all 16 channels.
                sceneControl = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    sceneControl.Add(new ObservableCollection<IParameter>());
                    sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenwerte_überschreiben"]] });
                    sceneControl[i].Add(new ParameterSeperator());

                    for (int j = 1; j <= 8; j++)
                    {
                        sceneControl[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Szene"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Höhe"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Fahrbefehl_Winkel"]] });
                        sceneControl[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Szenenzuordnung_" + j + "_Sperrfunktion"]] });
                    }
                }

                // Blind-button collections: channels 1 to 4 get 3 entries each, and channels 5 to
                // 16 get empty collections, so blindButton.Count is 16 and blindButton[4] exists
                // but is empty.
                blindButton = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    blindButton.Add(new ObservableCollection<IParameter>());

                    // Here the test is false from i = 4 on, so no "_Jalousietaster_" keys above
                    // "K4" are looked up.
                    if (i < nInputs)
                    {
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_KNX"]] });
                        blindButton[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Beschattungsposition"]] });
                        blindButton[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Jalousietaster_Langer_Tastendruck"]] });
                    }
                }

                // Binary-input collections: channels 1 to 4 get 21 entries each and channels 5 to
                // 16 stay empty, keeping the list length at 16.
                binaryInput = new List<ObservableCollection<IParameter>>();
                for (int i = 0; i < nChannels; i++)
                {
                    binaryInput.Add(new ObservableCollection<IParameter>());

                    // Only channels below nInputs read "_Binäreingang_" keys, so the device needs
                    // them for "K1" to "K4" only.
                    if (i < nInputs)
                    {
                        for (int j = 1; j <= 2; j++)
                        {
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Funktion"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_steigend"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Flanke_fallend"]] });
                            binaryInput[i].Add(new ParameterBool { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Schalten_Zyklisches_Senden_Zeit"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Flanke"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Höhe"]] });
                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Position_Fahrbefehl_Winkel"]] });

                            binaryInput[i].Add(new ParameterValue { Parameter = device.ParameterInstanceRefs[uInt16Param["K" + (i + 1) + "_Binäreingang_" + j + "_Szene"]] });

                            // As in the other layouts, only the first of the two blocks is
                            // followed by a separator.
                            if (j < 2)
                            {
                                binaryInput[i].Add(new ParameterSeperator());
                            }
                        }
                    }
                }
            }

        }
    }
}
