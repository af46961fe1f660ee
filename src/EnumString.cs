using System;
using System.Reflection;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Attaches a text label to an enum member. StringEnum.GetStringValue reads it back.
    /// </summary>
    public class StringValueAttribute : System.Attribute
    {
        private string _value;

        public StringValueAttribute(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

    }

    /// <summary>
    /// String enumaerations
    /// </summary>
    public static class StringEnum
    {
        /// <summary>
        /// Returns the first StringValueAttribute label on the member that has the enum value's
        /// name, or null if the member has none. A value that matches no named member gives null
        /// as well.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {

            // Get the type
            string output = null;
            Type type = value.GetType();

            //Get fieldinfo for this type
            FieldInfo fi = type.GetField(value.ToString());
            if (fi == null)
            {
                return output;
            }

            // Get the stringvalue attributes
            StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute),
                false) as StringValueAttribute[];

            // Return the first if there was a match.
            if (attrs.Length > 0)
            {
                output = attrs[0].Value;
            }

            return output;
        }
    }
}
