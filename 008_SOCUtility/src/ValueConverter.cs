using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using SOCUtility.Constants;

namespace SOCUtility
{
    /// <summary>
    /// Binding converter that shows an enum member's Description attribute for the three NOC type
    /// enums; any other value passes through unchanged.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ValueConverter : MarkupExtension, IValueConverter
    {
        // Initialize a ValueConverter as a singleton var of MarkupExtension which returns itself when requested for service
        static ValueConverter converter;

        /// <summary>
        /// Converts to description.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">Type</param>
        /// <param name="parameter">object</param>
        /// <param name="culture">culture</param>
        /// <returns>returns the converted value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EnumConstants.TargetBmeNocType)
            {
                // A member without a Description attribute, or a value that is no defined member,
                // falls through and ends up returned unchanged.
                FieldInfo fieldInfo = value?.GetType().GetField(value.ToString());
                if (fieldInfo != null)
                {
                    object[] attribArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (attribArray.Length > 0)
                    {
                        return ((DescriptionAttribute)attribArray[0]).Description;
                    }
                }
            }
            if (value is EnumConstants.TargetBmeNocTypeNew)
            {
                FieldInfo fieldInfo = value?.GetType().GetField(value.ToString());
                if (fieldInfo != null)
                {
                    object[] attribArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (attribArray.Length > 0)
                    {
                        return ((DescriptionAttribute)attribArray[0]).Description;
                    }
                }
            }
            if (value is EnumConstants.TargetBmxNocType)
            {
                FieldInfo fieldInfo = value?.GetType().GetField(value.ToString());
                if (fieldInfo != null)
                {
                    object[] attribArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (attribArray.Length > 0)
                    {
                        return ((DescriptionAttribute)attribArray[0]).Description;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Converts to back.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">Type</param>
        /// <param name="parameter">object</param>
        /// <param name="culture">culture</param>
        /// <returns>returns the converted back value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a description is returned as given and is not mapped back to the enum.
            return value;
        }

        /// <summary>
        /// Provides the value.
        /// </summary>
        /// <param name="serviceProvider">object</param>
        /// <returns>returns the converter marked up</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every markup use shares one lazily created instance; creation is not locked, which
            // matters only if this runs off the UI thread.
            return converter ?? (converter = new ValueConverter());
        }
    }
}
