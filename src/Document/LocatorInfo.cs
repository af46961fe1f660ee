using System;
using System.Collections.Generic;
using System.Globalization;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// A placeholder tag found in a PDF's text, such as "&lt;&lt;&lt;N=Sig1;W=150;H=50&gt;&gt;&gt;": its page, the
    /// start of its first glyph's baseline (X, Y, in page units) and its NAME=value parameters,
    /// separated by ';'. PdfDocument.CreateTemplate turns it into a field template.
    /// </summary>
    public class LocatorInfo
    {
        private readonly int m_Page;
        private readonly float m_X;
        private readonly float m_Y;
        private readonly string m_Text;
        private readonly Dictionary<string, string> m_Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal LocatorInfo(int page, float x, float y, string text)
        {
            m_Page = page;
            m_X = x;
            m_Y = y;
            m_Text = text;
            foreach (string pair in text.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    m_Parameters[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
        }

        public int Page
        {
            get { return m_Page; }
        }

        public float X
        {
            get { return m_X; }
        }

        public float Y
        {
            get { return m_Y; }
        }

        /// <summary>
        /// The text between the tag's brackets.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
        }

        /// <summary>
        /// The parameter as a number, decimal or hex with "0x"; the default when it is missing.
        /// </summary>
        public int GetParameterValue(string name, int defaultValue)
        {
            string value;
            if (!m_Parameters.TryGetValue(name, out value))
                return defaultValue;
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return int.Parse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        public string GetParameterValue(string name, string defaultValue)
        {
            string value;
            return m_Parameters.TryGetValue(name, out value) ? value : defaultValue;
        }
    }
}
