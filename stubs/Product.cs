// Stand-in for the ETS SDK: ETS is the host and is not rebuilt; this holds only what the add-in calls.
using System.Collections.Generic;

namespace Knx.Ets.Sdk.Product
{
    public class Hardware2Program
    {
        public ApplicationProgram ApplicationProgram { get; set; }
    }

    public class ApplicationProgram
    {
        public int ApplicationNumber { get; set; }
    }

    /// <summary>
    /// A parameter as the application program refers to it.
    /// </summary>
    public class ParameterRef
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public Parameter Parameter { get; set; }
    }

    public class Parameter
    {
        public ParameterType ParameterType { get; set; }
    }

    public class ParameterType
    {
    }

    /// <summary>
    /// A parameter type that allows only the values of its enumerations.
    /// </summary>
    public class ParameterTypeRestriction : ParameterType
    {
        public ParameterTypeRestriction()
        {
            Enumerations = new List<Enumeration>();
        }

        public List<Enumeration> Enumerations { get; private set; }
    }

    public class Enumeration
    {
        public string Text { get; set; }
    }
}
