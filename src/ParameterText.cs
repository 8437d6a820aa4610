/*
 * Text entry implementing IParameter that adds a Name; all members are plain auto-properties, so
 * bindings get no change notifications.
 */
using System;

using Knx.Ets.Sdk.Project;

namespace PrisaTix
{
    class ParameterText : IParameter
    {
        public ParameterInstanceRef Parameter { get; set; }
        public ParameterInstanceRef ParameterVisibility0 { get; set; }
        public ParameterInstanceRef ParameterVisibility1 { get; set; }

        public bool IsChecked {get; set; }

        public String Name {get; set; }
    }
}
