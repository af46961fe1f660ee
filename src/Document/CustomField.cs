using System;
using System.Collections.Generic;
using System.Text;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// How a custom field's value is written into the field data.
    /// </summary>
    public enum CustomFieldType
    {
        STR,
        DWORD,
    }

    /// <summary>
    /// When a PDF field's signature is cleared in the viewer.
    /// </summary>
    public enum PdfClearPolicy
    {
        Immediate,
        Never,
        ClickWithTimeout,
    }

    /// <summary>
    /// An extra value carried in a PDF field's data (AR.SigFieldData) under a numeric id. A STR
    /// value is written as it is, a DWORD value as a hex number.
    /// </summary>
    public class CustomField
    {
        /// <summary>
        /// Key prefixes in the field data: the id follows in hex, the value in brackets.
        /// </summary>
        internal const string StringKey = "CFS";
        internal const string DwordKey = "CFD";

        private int m_Id;
        private CustomFieldType m_Type;
        private object m_Value;

        public CustomField(int id, CustomFieldType type, object value)
        {
            m_Id = id;
            m_Type = type;
            m_Value = value;
        }

        public int Id
        {
            get { return m_Id; }
        }

        public CustomFieldType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// A string for STR, a number or an enum value for DWORD.
        /// </summary>
        public object Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// For example id 1, DWORD 1 gives "CFD1(1)"; id 0x4F4D4E49, STR "x" gives "CFS4F4D4E49(x)".
        /// </summary>
        internal string GetRepresentingString()
        {
            if (m_Type == CustomFieldType.DWORD)
                return DwordKey + m_Id.ToString("X") + "(" + Convert.ToInt32(m_Value).ToString("X") + ")";
            return StringKey + m_Id.ToString("X") + "(" + m_Value + ")";
        }
    }

    /// <summary>
    /// The custom fields of a template, in the order they are written.
    /// </summary>
    public class CustomFieldCollection : List<CustomField>
    {
        public string GetRepresentingString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CustomField field in this)
                sb.Append(field.GetRepresentingString());
            return sb.ToString();
        }
    }
}
