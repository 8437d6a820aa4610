/*
 * Separator entry implementing IParameter with plain auto-properties; changing IsChecked notifies
 * no binding.
 */
using Knx.Ets.Sdk.Project;

namespace PrisaTix
{
    class ParameterSeperator : IParameter
    {
        public ParameterInstanceRef Parameter { get; set; }
        public ParameterInstanceRef ParameterVisibility0 { get; set; }
        public ParameterInstanceRef ParameterVisibility1 { get; set; }
        public bool IsChecked {get; set; }
    }
}
