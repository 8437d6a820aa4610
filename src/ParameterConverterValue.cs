/*
 * Multi-binding converter that shows a parameter's raw value as text. value[0] is the
 * ParameterInstanceRef and value[1] its value. Restriction types show the Text of the enumeration
 * entry at that index; other types show the value as a string. Conversion is one-way only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Product;

namespace PrisaTix
{
    class ParameterConverterValue : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            ParameterInstanceRef paraRef = (ParameterInstanceRef)value[0];

            // The type is matched by its exact runtime type name, so only that class takes the
            // enumeration path.
            if (paraRef.ParameterRef.Parameter.ParameterType.GetType().Name == "ParameterTypeRestriction")
            {
                // value[1] is used as a list position, not matched against enumeration values: 2
                // gives the third entry's Text, so it must be a valid index.
                return ((ParameterTypeRestriction)paraRef.ParameterRef.Parameter.ParameterType).Enumerations[System.Convert.ToInt32(value[1])].Text;                
            }

            return value[1].ToString();

        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way.
            throw new NotSupportedException();
        }
    }

}
