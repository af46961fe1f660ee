using System;
using System.Globalization;
using iTextSharp.text.pdf;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// A PDF signature field read from its field dictionary: the template is filled from /T, /P,
    /// /Rect, /F, /TU and the AR.SigFieldData string that PdfDocument.Append writes, and the
    /// signature from /V when the field is signed.
    /// </summary>
    public class PdfSignatureField : SignatureField<PdfSignature, PdfSignatureFieldTemplate, PdfSignatureAttributes>
    {
        /// <summary>
        /// Value of the custom field that marks a field as electronic.
        /// </summary>
        public const string GALROZA_ELECRONIC_FIELD_STR = "ELECTRONIC";

        /// <summary>
        /// Custom field ids: "OMNI" marks an electronic field, 1 holds the clear policy.
        /// </summary>
        internal const int ElectronicFieldId = 0x4F4D4E49;
        internal const int ClearPolicyFieldId = 1;

        private PdfIndirectReference m_FieldReference;

        public PdfSignatureField(PdfReader reader, PdfDictionary fieldDict, PdfIndirectReference fieldRef)
            : base(fieldDict.GetAsString(PdfName.T).RealToString())
        {
            m_FieldReference = fieldRef;

            PdfSignatureFieldTemplate template = Template;
            template.Page = FindPage(reader, fieldDict, fieldRef);

            // Append swaps x and y on pages rotated 90 or 270 degrees; the swap is undone here so
            // the template holds the rectangle Append was given.
            PdfArray rect = fieldDict.GetAsArray(PdfName.Rect);
            if (rect != null && rect.Size == 4)
            {
                float[] r = new float[4];
                for (int i = 0; i < 4; i++)
                    r[i] = rect.GetAsNumber(i).FloatValue;
                int rotation = template.Page > 0 ? reader.GetPageRotation(template.Page) : 0;
                if (rotation == 90 || rotation == 270)
                    template.PdfRectangle = new PdfRectangle(r[1], r[0], r[3], r[2]);
                else
                    template.PdfRectangle = new PdfRectangle(r[0], r[1], r[2], r[3]);
            }

            PdfNumber flags = fieldDict.GetAsNumber(PdfName.F);
            if (flags != null)
                template.Flags = flags.IntValue;

            PdfString tu = fieldDict.GetAsString(PdfName.Tu);
            if (tu != null)
                template.AlternateFieldName = tu.RealToString();

            // Invisible fields get a zero-size rectangle from Append; flag 2 is Hidden.
            PdfRectangle pr = template.PdfRectangle;
            template.Visible = pr.Width != 0 && pr.Height != 0 && (template.Flags & 2) == 0;

            PdfString sigFieldData = fieldDict.GetAsString(new PdfName("AR.SigFieldData"));
            if (sigFieldData != null)
                ReadSigFieldData(sigFieldData.RealToString());

            PdfDictionary v = fieldDict.GetAsDict(PdfName.V);
            if (v != null)
                Signature = new PdfSignature(v);
        }

        /// <summary>
        /// The field's object, by which PdfDocument finds it again in a later revision.
        /// </summary>
        public PdfIndirectReference FieldReference
        {
            get { return m_FieldReference; }
        }

        /// <summary>
        /// The time of the signature dictionary (/M), when it has one.
        /// </summary>
        protected override DateTime? FieldTime
        {
            get
            {
                if (Signature == null || Signature.SignatureTime == DateTime.MinValue)
                    return null;
                return Signature.SignatureTime;
            }
        }

        /// <summary>
        /// The page the widget's /P names, else the page whose /Annots hold the field; 0 if none.
        /// </summary>
        private static int FindPage(PdfReader reader, PdfDictionary fieldDict, PdfIndirectReference fieldRef)
        {
            PdfIndirectReference pageRef = fieldDict.GetAsIndirectObject(PdfName.P);
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                if (pageRef != null)
                {
                    if (reader.GetPageOrigRef(page).Number == pageRef.Number)
                        return page;
                    continue;
                }
                PdfArray annots = reader.GetPageN(page).GetAsArray(PdfName.Annots);
                if (annots == null)
                    continue;
                for (int k = 0; k < annots.Size; k++)
                {
                    PdfIndirectReference annot = annots[k] as PdfIndirectReference;
                    if (annot != null && annot.Number == fieldRef.Number)
                        return page;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the KEY(value) pairs Append writes, numbers in hex, e.g.
        /// "AM(B)LM(0)ETF(1)DF(MMM d yyyy)TF(HH:mm)CFD1(1)FLG(0)".
        /// </summary>
        private void ReadSigFieldData(string data)
        {
            PdfSignatureFieldTemplate template = Template;
            int pos = 0;
            while (pos < data.Length)
            {
                int open = data.IndexOf('(', pos);
                if (open < 0)
                    break;
                int close = data.IndexOf(')', open + 1);
                if (close < 0)
                    break;
                string key = data.Substring(pos, open - pos);
                string value = data.Substring(open + 1, close - open - 1);
                pos = close + 1;

                switch (key)
                {
                    case "AM": template.AppearanceMask = (AppearanceMask)Hex(value); break;
                    case "LM": template.LabelsMask = Hex(value); break;
                    case "ETF": template.ExtendedTimeFormat = (ExtendedTimeFormat)Hex(value); break;
                    case "DF": template.DateFormat = value; break;
                    case "TF": template.TimeFormat = value; break;
                    case "SL": template.SignerLabel = value; break;
                    case "RL": template.ReasonLabel = value; break;
                    case "DL": template.DateLabel = value; break;
                    case "FLG":
                        template.SignatureSettingsFlags = (PdfSignatureFieldTemplate.SignatureFlags)Hex(value);
                        template.AllowReason = (template.SignatureSettingsFlags & PdfSignatureFieldTemplate.SignatureFlags.DisableReason) == 0;
                        break;
                    default:
                        if (key.StartsWith(CustomField.StringKey) || key.StartsWith(CustomField.DwordKey))
                            ReadCustomField(key, value);
                        break;
                }
            }
        }

        private void ReadCustomField(string key, string value)
        {
            PdfSignatureFieldTemplate template = Template;
            int id = Hex(key.Substring(CustomField.StringKey.Length));
            if (key.StartsWith(CustomField.DwordKey))
            {
                int dword = Hex(value);
                template.CustomFields.Add(new CustomField(id, CustomFieldType.DWORD, dword));
                if (id == ClearPolicyFieldId)
                    template.ClearPolicy = (PdfSignatureFieldTemplate.ClearPolicyType)dword == PdfSignatureFieldTemplate.ClearPolicyType.Never ? PdfClearPolicy.Never : PdfClearPolicy.ClickWithTimeout;
            }
            else
            {
                template.CustomFields.Add(new CustomField(id, CustomFieldType.STR, value));
                if (id == ElectronicFieldId && value == GALROZA_ELECRONIC_FIELD_STR)
                    template.IsElectronic = true;
            }
        }

        private static int Hex(string s)
        {
            return int.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }
    }
}
