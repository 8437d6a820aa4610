// Stand-in for the ETS SDK: ETS is the host and is not rebuilt; this holds only what the add-in calls.
namespace Knx.Ets.Sdk
{
    /// <summary>
    /// An object of the ETS project that can be selected.
    /// </summary>
    public class DomObject
    {
    }
}
