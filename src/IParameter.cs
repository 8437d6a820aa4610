/*
 * Describes an item that bundles one KNX project parameter instance with ParameterVisibility0 and
 * ParameterVisibility1 and a settable checked flag.
 */
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Controls;

namespace PrisaTix {
    internal interface IParameter {
        Knx.Ets.Sdk.Project.ParameterInstanceRef Parameter { get; set; }
        Knx.Ets.Sdk.Project.ParameterInstanceRef ParameterVisibility0 { get; set; }
        Knx.Ets.Sdk.Project.ParameterInstanceRef ParameterVisibility1 { get; set; }
        bool IsChecked { get; set; }
    }
}
