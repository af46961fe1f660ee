using System;
using System.Collections.Generic;
using System.Globalization; 
using System.IO; 
using System.Linq;
using System.Reflection;
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates;
using System.Text;

using iTextSharp.text; 
using iTextSharp.text.pdf; 
using iTextSharp.text.pdf.parser;

using Com.DocuSign.DSA.Crypt;

using Org.BouncyCastle.Asn1; 
using Org.BouncyCastle.Asn1.Tsp; 
using Org.BouncyCastle.Asn1.Ocsp; 
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security; 

namespace Com.DocuSign.DSA.Document
{
	/// <summary>
	/// This class represents a signed or unsigned Adobe PDF document
	/// </summary>
	public class PdfDocument: Com.DocuSign.DSA.Document.Document<PdfSignature, PdfSignatureField, PdfSignatureFieldTemplate, PdfSignatureAttributes>
	{
		/// <summary>
		/// Required permission flag in Permissions for catalog object (when a document contains signatures)
		/// </summary>
		/// <remarks />
		public const int	SigFlagsSignaturesExistAppendOnly = 3;
		
		/// <summary>
		/// Number of pages in the PDF document
		/// </summary>
		private int				m_PageCount = -1;

        private string m_OwnerPassword;

        
		private NeedPasswordDelegate m_NeedPasswordEvent;

        private PdfReader	m_Reader;
		
		/// <summary>
		/// Only set by the path constructor, which opens its own FileStream. A stream passed in by
		/// the caller stays the caller's to close.
		/// </summary>
		private bool m_ShouldDispose = false;

        /// <summary>
        /// Cache of signature fields read by GetFields. Every operation that writes an increment
        /// sets it back to null, so the next read sees the new revision.
        /// </summary>
        private List<PdfSignatureField> m_SigList = null;

		/// <summary>
		/// Constructor - creates a PdfDocument instance from an existing PDF document on the stream
		/// </summary>
		/// <param name="stream"></param>
		public PdfDocument(System.IO.Stream stream): base(stream)
		{
			if(stream == null)
			{
				throw new ArgumentNullException();
			}

			if(stream.CanRead == false)
			{
				throw new Exception("Unable to read from stream");
			}			
		}

		/// <summary>
		/// Constructor - creates a PdfDocument instance from an existing PDF document file
		/// </summary>
		/// <param name="path"></param>
		/// PDF file name
		public PdfDocument(string path):base(new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
		{
			// The FileStream opened in the base constructor call belongs to this instance, so
			// Dispose must close it.
			this.m_ShouldDispose = true;
		}

        /// <summary>
        /// Setter for OwnerPassword - optional owner password used when opening the document
        /// </summary>

        public string OwnerPassword
        {
            private get
            {
                return m_OwnerPassword;
            }
            set
            {
                m_OwnerPassword = value;
            }
        }


		/// <summary>
		/// NeedPassword event is raised when an encrypted document is opened and a password is required
		/// </summary>
		public event NeedPasswordDelegate NeedPassword
		{
			add
			{
				// Lock-free subscribe: build the combined delegate from a snapshot of the field,
				// then swap it in only if the field still holds that snapshot. If another thread
				// changed it in between, retry with the new value, so no handler is lost.
				NeedPasswordDelegate nullEventHandler, currentHandler;
				do
				{
					nullEventHandler = m_NeedPasswordEvent;
					NeedPasswordDelegate combinedHandler = (NeedPasswordDelegate)Delegate.Combine(nullEventHandler, value);
					currentHandler = System.Threading.Interlocked.CompareExchange(ref m_NeedPasswordEvent, combinedHandler, nullEventHandler);
				} while (currentHandler != nullEventHandler);
			}
			remove
			{
				// Same compare-and-swap retry as in add, so concurrent removes and adds don't
				// overwrite each other.
				NeedPasswordDelegate nullEventHandler, currentHandler;
				do
				{
					nullEventHandler = m_NeedPasswordEvent;
					NeedPasswordDelegate combinedHandler = (NeedPasswordDelegate)Delegate.Remove(nullEventHandler, value);
					currentHandler = System.Threading.Interlocked.CompareExchange(ref m_NeedPasswordEvent, combinedHandler, nullEventHandler);
				} while (currentHandler != nullEventHandler);
			}
		}

        /// <summary>
        /// Closes the document
        /// </summary>
        public override void Dispose()
        {
            // Close the file stream first, while this class still owns it; then run the base
            // cleanup.
            if (m_ShouldDispose)
                Stream.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Create a PdfStream from a string containing the data
        /// </summary>
        /// <param name="s"></param>
        /// Text string representing the stream's data
        /// <returns></returns>
        /// new stream object
        private PdfStream CreateSimpleStream(String s)
        {
            return new PdfStream(Encoding.ASCII.GetBytes(s));
        }

        /// <summary>
        /// Create a PdfStream from an array of bytes containing the data
        /// </summary>
        /// <param name="bytes"></param>
        /// Byte array representing the stream's data
        /// <returns></returns>
        /// new stream object
        private PdfStream CreateSimpleStream(byte[] bytes)
        {
            return new PdfStream(bytes);
        }

        /// <summary>
        /// Escapes a string and creates a PDF string literal
        /// </summary>
        /// <param name="s"></param>
        /// Text string to be escaped
        /// <returns></returns>
        /// Escaped PDF string literal
        private static String EscapeString(String s)
        {
            String ret = "(";
            for (int k = 0; k < s.Length; ++k)
            {
                char c = s[k];
                switch (c)
                {
                    case '(':
                        ret += @"\(";
                        continue;
                    case ')':
                        ret += @"\)";
                        continue;
                    case '\\':
                        ret += @"\\";
                        continue;
                    default:
                        ret += c;
                        continue;
                }
            }
            ret += ")";
            return ret;
        }

        /// <summary>
        /// Create a PdfImage instance based on the LayerImageData 
        /// </summary>
        /// <param name="lid"></param>
        /// LayerImageData representing the image
        /// <returns></returns>
        /// New PdfImage object
        private static PdfImage CreatePdfImage(PdfLayerImageData lid)
        {
            // Builds the image XObject named Img0, which is the name the layer content stream
            // draws with "/Img0 Do".
            if (lid == null)
            {
                throw new ArgumentNullException("lid cannot be null");
            }
            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(lid.ImageData);
            PdfImage returnImage = new PdfImage(img, "Img0", null);
            PdfArray mask = null;

            // The colour key mask makes near-white pixels transparent. With 8 bits per component,
            // nColorMask is 255 and whiteColorMask is 254, so component values 254..255 are
            // masked. With 1 bit, both are 1, so only value 1 is masked.
            int bpc = img.Bpc;
            int nColorMask = (1 << bpc) - 1;
            int whiteColorMask = nColorMask == 1 ? 1 : nColorMask - 1;

            // Colorspace here is the number of colour components. Three components need a min/max
            // pair per channel; one component needs a single pair. Any other count gets no mask.
            int colorSpace = img.Colorspace;
            switch (colorSpace)
            {
                case 3:
                    mask = new PdfArray(new int[] { whiteColorMask, nColorMask, whiteColorMask, nColorMask, whiteColorMask, nColorMask });
                    break;
                case 1:
                    mask = new PdfArray(new int[] { whiteColorMask, nColorMask });
                    break;
            }
            if (mask != null)
            {
                PdfHelpers.Put(returnImage, "Mask", mask);
            }
            return returnImage;
        }

        /// <summary>
        /// Adds another image template to a set of AcroForm Xobjects based on a specific image. This is leveraging
        /// itextsharp.text.image to create a new image and wrapping it with an xobject form
        /// </summary>
        /// <param name="sigField"></param>
        /// Signature field defining the layer
        /// <param name="stamper"></param>
        /// Current stamper instance 
        /// <param name="nResDic"></param>
        /// Current AcroForm dictionary
        /// <param name="layerid"></param>
        /// Which layer to add. Right now supports 2 (title + signer + reason), 3 (title + date) and 5 (fill rectangle)
        /// <param name="lid"></param>
        /// layer image data used to create the new xobject form
        /// <param name="rotated"></param>
        /// If true, page is rotated so width and height should be treated differently
        private void AddLayer(PdfSignatureField sigField, PdfStamper stamper, PdfDictionary nResDic, int layerid, PdfLayerImageData lid, bool rotated)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("AddLayer starting. layerid={0}", layerid));
            if (lid == null)
            {
                throw new ArgumentNullException("lid cannot be null");
            }
            // The form matrix turns the layer against the page rotation, so the content reads
            // upright for a viewer that shows the rotated page. The translation keeps the rotated
            // box inside the field. For 90 degrees, [0 1 -1 0 h 0] turns the box, and the shift by
            // h (rect height) brings it back to positive x. For 180 degrees, the shift is (w, h).
            int pageRotation = m_Reader.GetPageRotation(sigField.Template.Page);

            int matrix0 = 1;
            int matrix1 = 0;
            int matrix2 = 0;
            int matrix3 = 1;
            int matrix4 = 0;
            int matrix5 = 0;
            PdfRectangle rect = sigField.Template.PdfRectangle;
            PdfXObject xobj = new PdfXObject(rect, stamper.Writer);
            switch (pageRotation)
            {
                case 90:
                    matrix0 = 0;
                    matrix1 = 1;
                    matrix2 = -1;
                    matrix3 = 0;
                    matrix4 = (int)Math.Round(rect.Height);
                    matrix5 = 0;
                    break;
                case 180:
                    matrix0 = -1;
                    matrix1 = 0;
                    matrix2 = 0;
                    matrix3 = -1;
                    matrix4 = (int)Math.Round(rect.Width);
                    matrix5 = (int)Math.Round(rect.Height);
                    break;
                case 270:
                    matrix0 = 0;
                    matrix1 = -1;
                    matrix2 = 1;
                    matrix3 = 0;
                    matrix4 = 0;
                    matrix5 = (int)Math.Round(rect.Width);
                    break;
                case 0:
                    break;
            }
            // The XObject may already carry a default Matrix, and the rotation matrix must replace
            // it rather than sit beside it.
            xobj.Remove(new PdfName("Matrix"));
            PdfArray matrix = new PdfArray(new int[] { matrix0, matrix1, matrix2, matrix3, matrix4, matrix5 });
            PdfHelpers.Put(xobj, "Matrix", matrix);

            PdfImage img = null;
            if (lid.IsText)
            {
                // Tm scales the text by Fracx and Fracy from a 1-unit Helvetica (/T1_0 1 Tf) and
                // places it at X,Y. The 1.156 leading is in those scaled units, so line spacing
                // follows the font size.
                string formatString = "q\n1.000000 0 0 1.000000 0.000000 0.000000 cm\n0 G\n1 i\nS\nQ\nq\n0 g\n1 i\nBT\n" +
                    "/T1_0 1 Tf\n0 Tc 0 Tw 0 Ts 100 Tz 0 Tr\n{0} 0 0 {1} {2} {3} Tm\n1.1560 TL\n";
                string tempString = string.Format(formatString, lid.Fracx, lid.Fracy, lid.X, lid.Y);
                string[] Lines = lid.TextData;
                // The first line is shown with Tj. Every later line uses the ' operator, which
                // first moves down one leading and then shows the text. This order gives stacked
                // lines without explicit positions.
                for (int k = 0; k < Lines.Length; ++k)
                {
                    tempString += EscapeString(Lines[k]);
                    tempString += (k > 0) ? "'\n" : "Tj\n";
                }
                tempString += "ET\n";
                tempString += "Q";

                xobj.SetStreamContent(tempString);

                // The font is registered under /T1_0, the name used by the content stream above.
                // The two names must stay in step.
                PdfDictionary fontDictionary = new PdfDictionary();
                PdfHelpers.Put(fontDictionary, "Subtype", new PdfName("Type1"));
                PdfHelpers.Put(fontDictionary, "Encoding", new PdfName("WinAnsiEncoding"));
                PdfHelpers.Put(fontDictionary, "BaseFont", new PdfName("Helvetica"));
                PdfIndirectObject fontIndirectObject = stamper.Writer.AddToBody(fontDictionary);

                PdfDictionary fonts = new PdfDictionary();
                PdfHelpers.Put(fonts, "T1_0", fontIndirectObject.IndirectReference);
                PdfDictionary resourcesAsDict = PdfHelpers.GetAsDict(xobj, "Resources");
                resourcesAsDict.Remove(new PdfName("ProcSet"));
                PdfHelpers.Put(resourcesAsDict, "Font", fonts);
            }
            else
            {
                img = CreatePdfImage(lid);
                PdfIndirectObject imgIndirectObject = stamper.Writer.AddToBody(img);
                // The outer cm places and scales the layer, and the inner cm stretches the unit
                // image to its pixel width and height. For example, a 200x50 image with Fracx 0.5
                // covers 100 units across.
                string imgString = string.Format("q\n{0} 0 0 {1} {2} {3} cm\n0 G\n1 i q\n{4} 0 0 {5} 0 0 cm\n/Img0 Do\nQ\n\nS\nQ\n" +
                    "q\n0 g\n1 i\nBT\nET\nQ\n", lid.Fracx, lid.Fracy, lid.X, lid.Y, img.GetAsNumber(PdfName.Width).IntValue, img.GetAsNumber(PdfName.Height).IntValue);

                xobj.SetStreamContent(imgString);
                PdfHelpers.Put(xobj, "FormType", new PdfNumber(1));
                PdfDictionary formDictionary = new PdfDictionary();
                PdfHelpers.Put(formDictionary, "Img0", imgIndirectObject.IndirectReference);
                PdfDictionary resourcesDict = PdfHelpers.GetAsDict(xobj, "Resources");
                resourcesDict.Remove(new PdfName("ProcSet"));
                PdfHelpers.Put(resourcesDict, "XObject", formDictionary);
            }
            // The resource name must be "n" plus the layer id, because CreateAppearanceObject
            // draws "/n{key} Do" for the same keys.
            string layerNo = "n" + layerid;
            PdfHelpers.Put(nResDic, layerNo, xobj.IndirectObject.IndirectReference);
        }

        /// <summary>
        /// Creates the signature reference array
        /// </summary>
        /// <param name="cl"></param>
        /// Certification level to be applied to the signature
        /// <param name="refCatalog"></param>
        /// Document catalog indirect reference object
        /// <returns></returns>
        /// Signature reference array
        private PdfArray CreateSignatureReference(PdfCertificationLevel cl, PdfIndirectReference refCatalog)
        {
            PdfDictionary signRefDict = new PdfDictionary();

            signRefDict.Put(PdfName.TYPE, new PdfName("SigRef"));
            signRefDict.Put(new PdfName("DigestMethod"), new PdfName("MD5"));
            signRefDict.Put(new PdfName("TransformMethod"), new PdfName("DocMDP"));
            signRefDict.Put(new PdfName("Data"), refCatalog);
            PdfDictionary dicTransformParams = new PdfDictionary();
            dicTransformParams.Put(PdfName.TYPE, PdfName.Transformparams);
            dicTransformParams.Put(PdfName.V, new PdfName("1.2"));
            dicTransformParams.Put(PdfName.P, new PdfNumber((int)cl));
            signRefDict.Put(PdfName.Transformparams, dicTransformParams);
            PdfArray returnArray = new PdfArray(signRefDict);
            return returnArray;
        }

        /// <summary>
        /// Creates an appearance object enclosing all the appearance layers specified
        /// </summary>
        /// <param name="sigField"></param>
        /// Signature field defining the area used by the appearance object
        /// <param name="stamper"></param>
        /// The signature stamper
        /// <param name="signTool"></param>
        /// Signing tool - including signature, certificates, time and so on
        /// <param name="dt"></param>
        /// Signature date and time as defined in the signature. Combined with GMT offset from attributes is the time on the page
        /// <param name="attributes"></param>
        /// Signature attributes - used to create layers
        /// <returns></returns>
        private PdfDictionary CreateAppearanceObject(PdfSignatureField sigField, PdfStamper stamper, Com.DocuSign.DSA.Crypt.Signer signTool, DateTime dt, PdfSignatureAttributes attributes)
        {
            StdLog.SL.Write(LogEventType.Dump, "CreateAppearanceObject starting.");
            int pageRotation = m_Reader.GetPageRotation(sigField.Template.Page);
            PdfLayerImageDataDictionary lidc = PdfLayersHelper.CreateLayersDictionary(sigField, attributes, signTool, dt, pageRotation == 90 || pageRotation == 270);
            bool layerFound = false;

            foreach (int layer in lidc.Keys)
            {
                if (layer == 2 || layer == 3 || layer == 5)
                {
                    layerFound = true;
                    break;
                }
            }

            if (!layerFound)
            {
                return null; // No layers
            }

            PdfDictionary n0dict = new PdfDictionary();
            PdfRectangle srect = sigField.Template.PdfRectangle;
            float awidth = srect.Width;
            float aheight = srect.Height;
            // On a page rotated 90 or 270 degrees, the box is laid out in the rotated frame, so
            // width and height swap.
            if (pageRotation == 90 || pageRotation == 270)
            {
                awidth = srect.Height;
                aheight = srect.Width;
            }

            PdfXObject frm = new PdfXObject(new PdfRectangle(0, 0, awidth, aheight), stamper.Writer);
            PdfHelpers.Put(frm, "FormType", new PdfNumber(1));

            // The blank XObject is the n0 layer FRM draws first.
            PdfXObject blank = new PdfXObject(new PdfRectangle(0, 0, awidth, aheight), stamper.Writer);
            blank.SetStreamContent("% DSBlank");

            PdfXObject layer2 = new PdfXObject(new PdfRectangle(0, 0, awidth, aheight), stamper.Writer);

            // Layer structure: /N draws FRM, and FRM draws n0 and then each layer present, in the
            // order of the dictionary keys. Later layers paint over earlier ones.
            string tempString = "q 1 0 0 1 0 0 cm /FRM Do Q";
            layer2.SetStreamContent(tempString);
            PdfDictionary resourceDictionary = PdfHelpers.GetAsDict(frm, "Resources");

            PdfDictionary xobjDict = new PdfDictionary();
            PdfHelpers.Put(resourceDictionary, "XObject", xobjDict);

            // n0 is drawn first.
            PdfHelpers.Put(xobjDict, "n0", blank.IndirectObject.IndirectReference);
            string layerNames = "q 1 0 0 1 0 0 cm /n0 Do Q";
            string format = "\nq 1 0 0 1 0 0 cm /n{0} Do Q";
            foreach (int key in lidc.Keys)
            {
                if (key == 2 || key == 3 || key == 5)
                {
                    AddLayer(sigField, stamper, xobjDict, key, lidc[key], pageRotation == 90 || pageRotation == 270);
                    string tempString2 = string.Format(format, key);
                    layerNames += tempString2;
                }
            }

            frm.SetStreamContent(layerNames);
            PdfDictionary dictionary4 = frm.GetAsDict(PdfName.Resources);
            dictionary4.Remove(new PdfName("ProcSet"));

            resourceDictionary = PdfHelpers.GetAsDict(layer2, "Resources");
            xobjDict = new PdfDictionary();
            PdfHelpers.Put(xobjDict, "FRM", frm.IndirectObject.IndirectReference);
            PdfHelpers.Put(resourceDictionary, "XObject", xobjDict);

            PdfHelpers.Put(n0dict, "N", layer2.IndirectObject.IndirectReference);
            return n0dict;
        }

        /// <summary>
        /// Gets time received from the signer
        /// </summary>
        /// <param name="signTool"></param>
        /// Signing tool from which the time is retreived
        /// <param name="attributes"></param>
        /// Signature attributes containing GMT offset
        /// <returns></returns>
        private DateTime GetMyTimeFromSigner(Com.DocuSign.DSA.Crypt.Signer signTool, PdfSignatureAttributes attributes)
        {
            DateTime dt;
            try
            {
                dt = signTool.Connection.GetTimeInfo();
            }
            catch (Exception e)
            {
                dt = DateTime.UtcNow;
                StdLog.SL.Write(LogEventType.Info, string.Format("GetMyTimeFromSigner: Sign - failed to get signing time, error-{0}", e.Message));
            }
            dt = dt + attributes.GMTOffset;
            return dt;
        }

        /// <summary>
        /// Creates the blank signature object, without the actual signature bytes
        /// </summary>
        /// <param name="sigField"></param>
        /// Signature field defining the signature
        /// <param name="signTool"></param>
        /// Signature tool used to create the signature
        /// <param name="attributes"></param>
        /// Signature attributes
        /// <returns></returns>
        private PdfSignature BlankSign(PdfSignatureField sigField, Com.DocuSign.DSA.Crypt.Signer signTool, PdfSignatureAttributes attributes)
        {
            StdLog.SL.Write(LogEventType.Dump, "PdfDocument.BlankSign starts");

            PdfReader reader = OpenForReading(Stream, null);	// the original document	
            // FileLength marks where the new increment starts. The search for placeholders only
            // looks at bytes after this point, so placeholders of earlier signatures can't be hit.
            long preWriteLength = reader.FileLength;

            StreamUpdate usc = new StreamUpdate(Stream);
            PdfStamper stempler = new PdfStamper(reader, usc, '\0', true);// the document with the signature - but w/o signature itself

            // ForceDigital overrides an electronic field template, and the field is then signed
            // digitally.
            bool isElectronicSignature = sigField.Template.IsElectronic && !attributes.ForceDigital;

            if (isElectronicSignature)
            {
                StdLog.SL.Write(LogEventType.Detail, "Note: signature field is electronic");
            }

            PdfDictionary fieldDict = reader.GetPdfObject(sigField.FieldReference.Number) as PdfDictionary;

            PdfRectangle pageRect = sigField.Template.PdfRectangle;
            Rectangle rect = new iTextSharp.text.Rectangle(
                                                            pageRect.Left, pageRect.Bottom, pageRect.Right, pageRect.Top
                                                        ); // page coordinates

            PdfDictionary widget = fieldDict; // silly - for making the code close to the C++ SDK
            PdfDictionary _widget = widget;

            PdfDictionary fieldDict2Sign = new PdfDictionary();

            // An electronic signature turns the field into a printable (F=4) Watermark annotation.
            // It also drops the keys that make it a form field, so it no longer counts as a
            // signature field. Below, it is also removed from the AcroForm Fields array.
            if (isElectronicSignature)
            {
                PdfHelpers.Put(_widget, "F", new PdfNumber(4));
                PdfHelpers.Put(_widget, "Subtype", new PdfName("Watermark"));
                _widget.Remove(new PdfName("Border"));
                _widget.Remove(new PdfName("V"));
                _widget.Remove(new PdfName("TU"));
                _widget.Remove(new PdfName("FT"));
                _widget.Remove(new PdfName("T"));
                _widget.Remove(new PdfName("AR.SigFieldData"));
            }

            int signatureSize = 0;
            DateTime dt = GetMyTimeFromSigner(signTool, attributes);
            if (!isElectronicSignature)
            {
                // >> -- For digital Signatures

                X509Certificate2 c = signTool.Certificate;
                if (c == null)
                    throw new DocumentDSAException("SignatureAttributes has a null certificate");
                String signerAlias = c.GetNameInfo(X509NameType.SimpleName, false);
                fieldDict2Sign.Put(new PdfName("Name"), new PdfUnicodeString(signerAlias));
                PdfDictionary propDict = new PdfDictionary(); propDict.Put(new PdfName("Filter"), new PdfName("AR.SAPI")); propDict.Put(new PdfName("App"), new PdfName("GALROZA Cosign"));
                fieldDict2Sign.Put(new PdfName("Prop_Build"), propDict);

                SignatureOptions signOpts = signTool.SignatureOptions;
                if (signOpts == null)
                    signOpts = new SignatureOptions();
                signTool.SetSignatureOptions(signOpts);

                // The server reports the largest signature size. /Contents reserves that many
                // bytes, written as 2*signatureSize hex digits between '<' and '>'. The final
                // PKCS#7 must not be longer than this.
                signatureSize = signTool.GetSignatureSize();

                // Written as a literal, so that an encrypting stamper leaves the zeros as they
                // are: a signature's Contents are never encrypted.
                fieldDict2Sign.Put(new PdfName("Contents"), new PdfLiteral("<" + new string('0', 2 * signatureSize) + ">"));

                // Four int.MaxValue values serialize as "[2147483647 2147483647 2147483647
                // 2147483647]", 45 characters. The patched range below is padded to the same 45
                // characters, so overwriting it in place moves no other byte.
                PdfArray reserved = new PdfArray(new[] { int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue });
                fieldDict2Sign.Put(new PdfName("ByteRange"), reserved); // Byte range - leave it here (empty) for now

                PdfHelpers.Put(fieldDict2Sign, "Filter", new PdfName("Adobe.PPKMS"));
                PdfHelpers.Put(fieldDict2Sign, "FT", new PdfName("Sig"));
                // /Type /Sig tells readers of an encrypted file that /Contents is not encrypted.
                PdfHelpers.Put(fieldDict2Sign, "Type", new PdfName("Sig"));


                // PDF date string, made from the local time that already includes the offset.
                // Example: offset -5:30 gives TotalMinutes -330, hrs 5, mins 30, and the suffix
                // "-05'30'". A zero offset is written as "+00'00'".
                String V = dt.ToString("\\D\\:yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
                if (attributes.GMTOffset.TotalSeconds >= 0)
                    V += "+";
                else
                    V += "-";
                int timezone = Convert.ToInt32(attributes.GMTOffset.TotalMinutes);
                if (timezone < 0)
                    timezone = -timezone;
                int hrs = timezone / 60;
                int mins = timezone - (hrs * 60);
                String V2 = hrs.ToString("D2") + "'" + mins.ToString("D2") + "'";
                V += V2;
                PdfHelpers.Put(fieldDict2Sign, "M", new PdfString(V));

                // With PAdES, the CAdES sub-filter is used, and Sign turns off the signed
                // signing-time attribute.
                PdfName subFilter = attributes.UsePadesSubFilter ? new PdfName("ETSI.CAdES.detached") : new PdfName("adbe.pkcs7.detached");
                PdfHelpers.Put(fieldDict2Sign, "SubFilter", subFilter);

                if (!string.IsNullOrEmpty(attributes.Reason) && sigField.Template.AllowReason)
                    PdfHelpers.Put(fieldDict2Sign, "Reason", new PdfUnicodeString(attributes.Reason));

                // << -- For Digital Signatures
            }

            if (sigField.Template.Visible)
            {
                PdfDictionary appDict = CreateAppearanceObject(sigField, stempler, signTool, dt, attributes);

                if (appDict != null)
                {
                    stempler.Writer.AddToBody(appDict); // appearance object
                    _widget.Put(new PdfName("AP"), appDict);
                }
            }

            PdfDictionary catalog = reader.Catalog;
            // A certifying signature replaces any existing /Perms. The catalog is then added again
            // under its original Root reference, so the increment holds the new catalog.
            if ((attributes.CertificationLevel != PdfCertificationLevel.NotCertified) && (!isElectronicSignature))
            {
                if (catalog.Get(PdfName.Perms) != null)
                    catalog.Remove(PdfName.Perms);

                PdfIndirectReference refCatalogRoot;
                refCatalogRoot = reader.Trailer.GetAsIndirectObject(new PdfName("Root"));
                PdfArray signRef = CreateSignatureReference(attributes.CertificationLevel, m_Reader.Trailer.GetAsIndirectObject(new PdfName("Root")));
                fieldDict2Sign.Put(PdfName.Reference, signRef);
            }

            if (!isElectronicSignature)
            {
                PdfIndirectObject cryptoDictionaryReference = stempler.Writer.AddToBody(fieldDict2Sign, false);
                _widget.Put(new PdfName("V"), cryptoDictionaryReference.IndirectReference);

                // Marks the document as signed and append-only, so readers and later writers keep
                // to incremental updates.
                stempler.Writer.SigFlags = SigFlagsSignaturesExistAppendOnly;

                if (attributes.CertificationLevel != PdfCertificationLevel.NotCertified)
                {
                    PdfDictionary perms = new PdfDictionary();
                    perms.Put(new PdfName("DocMDP"), cryptoDictionaryReference.IndirectReference);
                    catalog.Put(PdfName.Perms, perms);
                    stempler.Writer.AddToBody(catalog, m_Reader.Trailer.GetAsIndirectObject(new PdfName("Root")));
                }

            }

            if (isElectronicSignature)
            { // >> -- For electronic signature

                var signDictionary = reader.Catalog;

                PdfDictionary dicAcroForm = signDictionary.GetAsDict(PdfName.Acroform);
                if (dicAcroForm == null)
                {
                    StdLog.SL.Write(LogEventType.Detail, "dicAcroForm is null. It might be an indirect object");
                    PdfIndirectReference acroFormIndirect = signDictionary.GetAsIndirectObject(PdfName.Acroform);
                    if (acroFormIndirect == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find acroform. raising exception");
                        throw new DocumentDSAException("Cannot find acroform. See log file.");
                    }
                    PdfObject acroFormIndirectObject = reader.GetPdfObject(acroFormIndirect.Number);
                    if (acroFormIndirectObject == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find acroform (2). raising exception");
                        throw new DocumentDSAException("Cannot find acroform. See log file.");
                    }
                    dicAcroForm = acroFormIndirectObject as PdfDictionary;
                    if (dicAcroForm == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find acroform (3). raising exception");
                        throw new DocumentDSAException("Cannot find acroform. See log file.");
                    }
                }

                // Fields may be a direct array or an indirect object, and each form is resolved
                // here. The array is changed in place, so removing the entry takes the field out
                // of the form.
                PdfArray array = dicAcroForm.GetAsArray(PdfName.Fields);
                if (array == null)
                {
                    PdfIndirectReference refFromArray = dicAcroForm.GetAsIndirectObject(PdfName.Fields);
                    if (refFromArray == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform. raising exception");
                        throw new DocumentDSAException("Cannot find fields. See log file");
                    }
                    PdfObject array2 = reader.GetPdfObject(refFromArray.Number);
                    if (array2 == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform (2). raising exception");
                        throw new DocumentDSAException("Cannot find fields. See log file");
                    }
                    array = array2 as PdfArray;
                    if (array == null)
                    {
                        StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform (3). raising exception");
                        throw new DocumentDSAException("Cannot find fields. See log file.");
                    }
                }

                PdfIndirectReference _indRef = sigField.FieldReference;
                int _removedPos = -1;

                for (int j = 0; j < array.Size; ++j)
                {
                    PdfObject obj = array[j];
                    if (obj.Equals(_indRef))
                    {
                        _removedPos = j;
                        break;
                    }
                }
                if (_removedPos >= 0)
                    array.Remove(_removedPos);
            } // << -- For electronic signature

            // MarkUsed makes the append-mode stamper write these existing objects again in the
            // increment. Without it, changes to the catalog and the field dictionary would stay in
            // memory only.
            stempler.MarkUsed(reader.Catalog);
            // The field dictionary needs its original object number so it is written again as that
            // object rather than as a new one.
            fieldDict.IndRef = (PrIndirectReference)sigField.FieldReference;
            stempler.MarkUsed(fieldDict);
            stempler.Close();

            // The stamper wrote only the increment to usc; here it is appended to the real stream.
            WriteIncrement(usc);

            if (!isElectronicSignature)
            {
                // The pattern is '<' followed by 63 '0' characters, the start of the zero-filled
                // hex Contents. It is looked for only in the new increment, starting at
                // preWriteLength.
                byte[] byteRangeStart = new byte[64];
                byteRangeStart[0] = (byte)'<';
                for (int k = 1; k < byteRangeStart.Length; ++k) byteRangeStart[k] = (byte)'0';

                long retVal = Stream.Length;

                long oldPosition = Stream.Position;

                Stream.Seek(preWriteLength, System.IO.SeekOrigin.Begin);

                byte[] documentStart = new byte[retVal - preWriteLength];
                Stream.Read(documentStart, 0, (int)(retVal - preWriteLength));

                // Find "<" to be written as the beggining of the Contents element
                int k2 = 0; for (; k2 < documentStart.Length - byteRangeStart.Length; ++k2)
                {
                    if (IsEqual(byteRangeStart, 0, documentStart, k2))
                        break;
                }
                // A match too near the end means the pattern wasn't found. IsEqual compares only
                // up to the shorter remainder, so a partial match at the tail would look like a
                // hit.
                if (k2 > documentStart.Length - byteRangeStart.Length - 2)
                {
                    throw new DocumentDSAException("Unable to fins location of the Contents element. This might indicate a serious issue. Should stop now");
                }

                // Example: an increment starting at 10000 with '<' at offset 500 gives place1
                // 10500. With signatureSize 8192, place2 = 10500 + 2 + 16384 = 26886, which is
                // just past '>'. place3 is the bytes from there to the end. The range [0 place1
                // place2 place3] covers everything except the hex string.
                int place1 = (int)preWriteLength + k2;
                int place2 = place1 + 2 + 2 * signatureSize;
                int place3 = (int)Stream.Length - place2;

                byte[] byteRangeEnd = Encoding.ASCII.GetBytes("[2147483647 2147483647 2147483647 2147483647]");
                // The ByteRange placeholder is looked for only after the Contents hole, because
                // the hex digits can't contain it.
                k2 = k2 + 2 + 2 * signatureSize;
                for (; k2 < documentStart.Length - byteRangeEnd.Length; ++k2)
                {
                    if (IsEqual(byteRangeEnd, 0, documentStart, k2))
                        break;
                }
                int startByteRangePlace = (int)preWriteLength + k2;
                // Each number is padded to 10 characters. This is enough for int values and keeps
                // the length at exactly 45, the same as the placeholder.
                string byteRange = "[         0 " + place1.ToString().PadLeft(10, ' ') + " " + place2.ToString().PadLeft(10, ' ') + " " + place3.ToString().PadLeft(10, ' ') + "]";
                // This is the ending of the byte range

                byteRangeEnd = Encoding.ASCII.GetBytes(byteRange);


                Stream.Seek(startByteRangePlace, System.IO.SeekOrigin.Begin);
                Stream.Write(byteRangeEnd, 0, (int)byteRangeEnd.Length);


                Stream.Seek(oldPosition, System.IO.SeekOrigin.Begin);
                Stream.Flush();
            }

            // The cached reader was built before the increment. It is dropped, so the next read
            // sees the new signature dictionary.
            CloseInternalReader();

            m_SigList = null;

            // The new signature is found again by field id from the updated file, so its ByteRange
            // holds the patched values.
            if (!isElectronicSignature)
            {
                PdfSignatureField spf = GetFieldById(sigField.Id);
                return spf.Signature;
            }

            return null;
        }

        /// <summary>
        /// Gets the CRLs for the certificate being used to sign
        /// </summary>
		/// <param name="signTool">Signing tool from which the certificates are taken</param>
		/// <returns>List of CRLs</returns>
		private List<byte[]> GetCRLsForCert(Com.DocuSign.DSA.Crypt.Signer signTool, bool includeSigner = true)
		{
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.GetCRLsForCert starts. includeSigner=" + includeSigner.ToString());
			List<byte[]> crls = new List<byte[]>();

            List<X509Certificate2> certStore = signTool.CertificateStore;
            // The first certificate in the store is taken as the signing certificate for these
            // lookups.
            signTool.SelectCertificate(certStore[0]);

			if (includeSigner)
				crls.Add(signTool.GetCRL());

			DSACertificate dsaCert = new DSACertificate(certStore[0]);
			List<X509Certificate2> chain = dsaCert.GetCertificateChain();

			chain.RemoveAt(0);

			foreach (var item in chain)
			{
				DSACertificate cert = new DSACertificate(item);
				if (cert.IsSelfSigned())
					continue;
				byte[] crl = cert.GetCRL();
				crls.Add(crl);
			}

			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.GetCRLsForCert ends. Returning " + crls.Count + " crls");
			return crls;
		}

        /// <summary>
        /// Gets the OCSP responses for the certificate being used to sign
        /// </summary>
		/// <param name="signTool">Signing tool from which the certificates are taken</param>
		/// <returns>List of OCSP responses</returns>
		private List<byte[]> GetOCSPsForCert(Com.DocuSign.DSA.Crypt.Signer signTool)
		{
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.GetOCSPsForCert starts");
           
			List<X509Certificate2> certStore2 = signTool.CertificateStore;
            signTool.SelectCertificate(certStore2[0]);
            
			List<byte[]> ocsps = new List<byte[]>();
			StdLog.SL.Write(Assembly.GetCallingAssembly(), LogEventType.Dump, "PdfDocument::GetOCSPsForCert: ");

            ocsps.Add(signTool.GetOCSP());

			DSACertificate dsaCert = new DSACertificate(certStore2[0]);
			List<X509Certificate2> chain = dsaCert.GetCertificateChain();
            
			chain.RemoveAt(0);
			foreach (var item in chain)
			{
				DSACertificate cert = new DSACertificate(item);
				if (cert.IsSelfSigned())
					continue;
				byte[] ocsp = cert.GetOCSP();
				ocsps.Add(ocsp);
			}
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.GetOCSPsForCert ends");
			return ocsps;
		}

		/// <summary>
		/// Creates a DSS Object allowing long term signature validation when using LTV and PAdES
		/// </summary>
		/// <param name="stamper">PDF stamper to be used when saving</param>
		/// <param name="dictCatalog">PDF file catalog</param>
		/// <param name="signTool">Signing tool, allowing connection to CA, signing, creating certs etc</param>
		/// <param name="mode">Mode to use when adding LTV data</param>
		/// <param name="sigHash">Hash value which is the key of VRI repository</param>
		/// <param name="hash">Signed hash</param>
		private void AddDSSObject(PdfStamper stamper, PdfDictionary dictCatalog, Com.DocuSign.DSA.Crypt.Signer signTool, DSSMode mode, String sigHash, byte[] hash)
		{
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.AddDSSObject starts");
			SignatureOptions signOpts = signTool.SignatureOptions;

			if (mode == DSSMode.None)
			{
				StdLog.SL.Write(LogEventType.Info, "PdfDocument.AddDSSObject DSS mode set to None. Do nothing");
				return; // do nothing
			}

			// An existing DSS is reused, so entries for earlier signatures stay and this
			// signature's VRI entry is added next to them.
			PdfObject obj = PdfHelpers.GetRealObject(dictCatalog, new PdfName("DSS"), stamper.Reader);
			PdfDictionary dss = obj as PdfDictionary;
			if (dss == null)
				dss = new PdfDictionary();
			PdfHelpers.Put(dss, "Type", new PdfName("DSS"));

			PdfObject obj2 = PdfHelpers.GetRealObject(dss, new PdfName("VRI"), stamper.Reader);
			PdfDictionary vri = obj2 as PdfDictionary;
			if (vri == null)
				vri = new PdfDictionary();
			PdfDictionary vrie = new PdfDictionary();

			PKCS7Writer pw = new PKCS7Writer(signTool.Connection, signTool.SignatureOptions, signTool.Certificate);
			List<Org.BouncyCastle.X509.X509Certificate> lbc = pw.CertificateChain;
			PdfArray ar = new PdfArray();
			if (lbc != null && lbc.Count > 0)
			{
				// add certs
				foreach (var item in lbc)
				{
					byte[] cert = item.GetEncoded();

					PdfStream ps = new PdfStream(cert);
					PdfIndirectObject _ref = stamper.Writer.AddToBody(ps, false);
					ar.Add(_ref.IndirectReference);
				}
				vrie.Put(new PdfName("Cert"), ar);
			}

			if (mode == DSSMode.Crl)
			{
				List<byte[]> crls = GetCRLsForCert(signTool);
				PdfArray arCRL = new PdfArray();
				if (crls != null && crls.Count > 0)
				{
					// add crls
					foreach (var item in crls)
					{
						PdfStream ps = new PdfStream(item);
						PdfIndirectObject _ref = stamper.Writer.AddToBody(ps, false);
						arCRL.Add(_ref.IndirectReference);
					}

					vrie.Put(new PdfName("CRL"), arCRL);
				}
			}

			if (mode == DSSMode.Ocsp)
			{
				List<byte[]> ocsps = GetOCSPsForCert(signTool);
				PdfArray arOCSP = new PdfArray();
				if (ocsps != null && ocsps.Count > 0)
				{
					// add ocsps
					foreach (var item in ocsps)
					{
						PdfStream ps = new PdfStream(item);
						PdfIndirectObject _ref = stamper.Writer.AddToBody(ps, false);
						arOCSP.Add(_ref.IndirectReference);
					}
					vrie.Put(new PdfName("OCSP"), arOCSP);
				}
			}

			if (mode == DSSMode.Mixed)
			{
				if (lbc != null && lbc.Count > 0)
				{
					var cert = lbc[0];
					DSACertificate dsaCert = new DSACertificate(lbc[0]);
					// MIXED MODE: Handle OCSP
					PdfArray arOCSP = new PdfArray();

					PdfStream ps = new PdfStream(signTool.GetOCSP());
					PdfIndirectObject _ref = stamper.Writer.AddToBody(ps, false);
					arOCSP.Add(_ref.IndirectReference);
					vrie.Put(new PdfName("OCSP"), arOCSP);

					// MIXED MODE: Handle CRL
					List<byte[]> lcrl = GetCRLsForCert(signTool, false);
					PdfArray arCRL = new PdfArray();
					if (lcrl != null && lcrl.Count > 0)
					{
						foreach (var item in lcrl)
						{
							PdfStream ps2 = new PdfStream(item);
							PdfIndirectObject oo = stamper.Writer.AddToBody(ps2, false);
							arCRL.Add(oo.IndirectReference);
						}

						vrie.Put(new PdfName("CRL"), arCRL);
					}
				}
			}

			// Objects are added inner first (VRI entry, VRI, DSS), because each needs the
			// reference of the one before. The catalog then points at the DSS.
			PdfIndirectObject _ref2 = stamper.Writer.AddToBody(vrie, false);

			PdfHelpers.Put(vri, sigHash, _ref2.IndirectReference);

			_ref2 = stamper.Writer.AddToBody(vri, false);
			dss.Put(new PdfName("VRI"), _ref2.IndirectReference);

			_ref2 = stamper.Writer.AddToBody(dss, false);
			dictCatalog.Put(new PdfName("DSS"), _ref2.IndirectReference);
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.AddDSSObject ends. Added DSS object to document");
		}

        /// <summary>
        /// Overwrites blank signature bytes with a real signature bytes
        /// </summary>
        /// <param name="pdfSig"></param>
        /// PDF signature that was blank created earlier with BlankSign
        /// <param name="pkcs7"></param>
        /// Byte array containing signature bytes to be copied into signature element
		public void Overwrite(PdfSignature pdfSig, byte[] pkcs7)
		{
			StringBuilder pk = new StringBuilder("<");
			for (int j = 0; j < pkcs7.Length; j++)
				pk.AppendFormat("{0:x2}", pkcs7[j]);
			byte[] pkcs7in = Encoding.ASCII.GetBytes(pk.ToString());
			Stream.Seek(pdfSig.ByteRange[1], System.IO.SeekOrigin.Begin);
			Stream.Write(pkcs7in, 0, pkcs7in.Length);
			Stream.Flush();
			// The stream is returned to the start, which is where readers here expect it.
			Stream.Seek(0, System.IO.SeekOrigin.Begin);
		}

        /// <summary>
        /// Signs a PDF signature field
        /// </summary>
        /// <param name="sigField"></param>
        /// Signature field to be signed
        /// <param name="signTool"></param>
        /// Signing tool
        /// <param name="attributes"></param>
        /// Signature attribute

        public override void Sign(PdfSignatureField sigField, Com.DocuSign.DSA.Crypt.Signer signTool, PdfSignatureAttributes attributes)
		{
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.Sign starts");
			if (sigField == null)
			{
				StdLog.SL.Write(LogEventType.Error, "PdfDocument.Sign sigField is null.");
				throw new ArgumentNullException("sigField");
			}
            
            // attributes may be null here. Electronic is then decided without ForceDigital, and
            // defaults are filled in below.
            bool isElectronicSignature = sigField.Template.IsElectronic && (attributes == null || !attributes.ForceDigital);

			if ((signTool == null) & !isElectronicSignature)
			{
				StdLog.SL.Write(LogEventType.Error, "PdfDocument.Sign signTool is null.");
				throw new ArgumentNullException("signTool");
			}

			if (attributes == null)
			{
				StdLog.SL.Write(LogEventType.Info, "PdfDocument.Sign passed attributes are null. Using default.");
				attributes = new PdfSignatureAttributes();
			}

			PdfSignature signature = BlankSign(sigField, signTool, attributes);

           
			if (!isElectronicSignature)
			{
				// The digest covers the ByteRange segments of the blank-signed file, that is,
				// everything but the Contents hole. So Overwrite can fill the hole afterwards
				// without changing what was signed.
				byte[] pdfDigest = GetHash(signTool.HashAlgorithm, signature.ByteRange);

				if (attributes.UsePadesSubFilter)
				{
					SignatureOptions padesOptions = signTool.SignatureOptions;
					padesOptions.EnableSigningTime = false;
					signTool.SetSignatureOptions(padesOptions);
				}

				byte[] pkcs7 = signTool.Sign(pdfDigest).GetContents();

				Overwrite(signature, pkcs7);

				// Drop the cached reader so the DSS step reads the file with the real signature in
				// it.
				CloseInternalReader();

				if (attributes.DSSMode != DSSMode.None)
				{
                    // The VRI key is the upper-case hex SHA-1 of the signature's Contents bytes.
                    SHA1Managed sha1 = new SHA1Managed();
                    byte[] dig = sha1.ComputeHash(pkcs7);
					AddDSSObject(signature, signTool, attributes.DSSMode, ByteArrayToString(dig), pdfDigest);
				}
			}
			m_SigList = null;
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.Sign ends");
		}

        /// <summary>
        /// Converts a byte array to an upper case hex string
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
		private static string ByteArrayToString(byte[] ba)
		{
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:X2}", b);
			return hex.ToString();
		}

        /// <summary>
        /// Adds a DSS object to a signature
        /// </summary>
        /// <param name="pdfSig"></param>
        /// <param name="signTool"></param>
        /// <param name="mode"></param>
        /// <param name="sigHash"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
		private bool AddDSSObject(PdfSignature pdfSig, Com.DocuSign.DSA.Crypt.Signer signTool, DSSMode mode, String sigHash, byte[] hash)
		{
			StdLog.SL.Write(Assembly.GetCallingAssembly(), LogEventType.Dump, "AddDSSObject starting");

			if (pdfSig == null)
			{
				StdLog.SL.Write(Assembly.GetCallingAssembly(), LogEventType.Info, "Cannot add DSS to sigField that is not signed");
				return false;
			}

			PdfReader reader = OpenForReading(Stream, null);	// the original document		

			StreamUpdate usc = new StreamUpdate(Stream);
			PdfStamper stempler = new PdfStamper(reader, usc, '\0', true);// the document with the signature - but w/o signature itself

			PdfDictionary catalog = reader.Catalog;

			AddDSSObject(stempler, catalog, signTool, mode, sigHash, hash);

			stempler.MarkUsed(reader.Catalog);

            stempler.Close();
			WriteIncrement(usc);


			CloseInternalReader();
			return true;
		}

		/// <summary>
		/// Calculates hash for an element
		/// </summary>
        /// <param name="hashAlgorithm"></param>
        /// 
        /// <param name="byteRange"></param>
        /// <returns></returns>
		public byte[] GetHash(HashType hashAlgorithm, List<int> byteRange)
		{
			HashTool ht = new HashTool(hashAlgorithm);
			StreamCopy sc = new StreamCopy(Stream);

			// byteRange holds (offset, length) pairs, and each pair is hashed in order, so the
			// order must match the ByteRange in the file.
			for (int i = 0; i < byteRange.Count; i += 2)
			{
				ht.Update(sc, byteRange[i], byteRange[i + 1]);
			}

			byte[] retVal = ht.End();
			sc.Dispose();

			return retVal;
		}

		/// <summary>
		/// Gets the number of pages contained in the document
		/// </summary>
        
        /// of pages in document
		public int GetPageCount()
		{
			// The page count is cached. OpenForReading also refreshes it each time a reader is
			// built.
			if (m_PageCount != -1)
				return m_PageCount;

			if (m_Reader == null)
			{
				PdfReader reader = OpenForReading(Stream, null);
				m_PageCount = reader.NumberOfPages;
				CloseInternalReader();
			}
			else
			{
				m_PageCount = m_Reader.NumberOfPages;
			}
			return m_PageCount;
		}

		/// <summary>
		/// Gets locators (tags) from a particular page. If page is not specified all pages are searched for tags
		/// </summary>
		/// <param name="page">Page (1-based) number from to take the tags from. If not specified all pages are searched</param>
		/// <returns>List of locators found in document</returns>
		public List<LocatorInfo> GetLocators(int page = 0)
		{
            StdLog.SL.Write(LogEventType.Dump, "GetLocators - Start");
            PdfReader reader = OpenForReading(Stream,null);

			int firstPage = page;
			int lastPage = page;

			// Page 0 means every page. Tags are text between "<<<" and ">>>".
			if (page == 0)
			{
				firstPage = 1;
				lastPage = GetPageCount();
			}


			List<LocatorInfo> locators = new List<LocatorInfo>();
			for (int k = firstPage; k <= lastPage; k++)
			{
				ITextExtractionStrategy strategy = new LocationTextExtractionStrategyEx("<<<", ">>>", reader, k);
				PdfTextExtractor.GetTextFromPage(reader, k, strategy);
				LocationTextExtractionStrategyEx strategy2 = (LocationTextExtractionStrategyEx)strategy;
				if (strategy2.SearchResultsList != null && strategy2.SearchResultsList.Count > 0)
					locators.AddRange(strategy2.SearchResultsList);
			}
			StdLog.SL.Write(LogEventType.Dump, "GetLocators - end. " + locators.Count + " locators found");
			return locators;
		}

		/// <summary>
		/// Creates a signature field from a locator
		/// </summary>
        /// <param name="locatorInfo">Locator that was found in the place sought</param>
		/// <returns>The signature field template which can be used in an Append operation</returns>
		public PdfSignatureFieldTemplate CreateTemplate(LocatorInfo locatorInfo)
		{
			if (locatorInfo == null)
				throw new ArgumentNullException("locatorInfo");

			PdfSignatureFieldTemplate sft = new PdfSignatureFieldTemplate();
			sft.Page = locatorInfo.Page;
			// On pages rotated 90 or 270 degrees, W and H from the tag swap, so the field is sized
			// in unrotated page space.
			int pageRotation = OpenForReading(Stream, null).GetPageRotation(sft.Page);
			double W = locatorInfo.GetParameterValue("W", 0);
			double H = locatorInfo.GetParameterValue("H", 0);
			if (pageRotation == 90 || pageRotation == 270)
			{
				W = locatorInfo.GetParameterValue("H", 0);
				H = locatorInfo.GetParameterValue("W", 0);
			}
			
			sft.PdfRectangle = new PdfRectangle(
													(float)locatorInfo.X, (float)locatorInfo.Y,
													(float)locatorInfo.X + (float)W,
													(float)locatorInfo.Y + (float)H
												);

			sft.Id = locatorInfo.GetParameterValue("N", null);
			// Any parameter missing from the tag takes the default given here.
			sft.Flags = locatorInfo.GetParameterValue("F", 1);
			sft.DateFormat = locatorInfo.GetParameterValue("D", "MMM d yyyy");
			sft.TimeFormat = locatorInfo.GetParameterValue("T", "HH:mm");
			sft.ExtendedTimeFormat = (ExtendedTimeFormat)locatorInfo.GetParameterValue("E", 0x00000001);

			sft.AppearanceMask = (AppearanceMask)locatorInfo.GetParameterValue("A", 0x0000000B);
            return sft;
		}

		/// <summary>
		/// Gets all the signature fields in the document
		/// </summary>
        
        /// List of signature fields
		public override List<PdfSignatureField> GetFields()
		{
            StdLog.SL.Write(LogEventType.Dump, "GetFields - Start");
            if (this.m_SigList != null)
            {
                StdLog.SL.Write(LogEventType.Dump, "GetFields - End (returned existing list");
                return m_SigList;
            }

			m_SigList = new List<PdfSignatureField>();	
			
			// Open the PDF for reading
			PdfReader reader = OpenForReading(Stream, null);       
			
			// Go over the document's AcroForm		
			IList<PrAcroForm.FieldInformation> fields = null;

		    // Fields come from m_Reader, the reader just opened or cached by OpenForReading.
		    if (m_Reader.AcroForm != null)
			    fields = m_Reader.AcroForm.Fields;

			if (fields == null || fields.Count==0)
			{
				StdLog.SL.Write(LogEventType.Dump, "GetFields - End. No signature fields found");
				return m_SigList;
			}
			
			StdLog.SL.Write(LogEventType.Dump, string.Format("GetFields -{0} fields found in document. Scanning for signatures",fields.Count));

			// Scan fields one by one
			foreach (var item in fields)
			{
				PdfDictionary field = m_Reader.GetPdfObject(item.Ref.Number) as PdfDictionary;
				if(field == null)
					continue;

				// Only fields of type /Sig are kept. A field that throws while being parsed is
				// logged and skipped, so one bad field doesn't hide the rest.
				if (PdfHelpers.GetAsName(field, "FT") == null || PdfHelpers.GetAsName(field, "FT").ToString()!="/Sig")
					continue;

				PdfIndirectReference fieldRef = item.Ref;
				PdfSignatureField _sf = null;
				try
				{
					_sf = new PdfSignatureField(reader, field, fieldRef);
				}
				catch( Exception e)
				{
					StdLog.SL.Write(LogEventType.Info, string.Format("GetFields - Exception while reading a field -{0}",e.Message));
					continue;
				}

				m_SigList.Add(_sf);
			}
			StdLog.SL.Write(LogEventType.Dump, string.Format("GetFields - End. {0} signature field(s) found",m_SigList.Count));
			return m_SigList;
		}

		/// <summary>
		/// Adds a new signature field into the document
		/// </summary>
		/// <param name="pt">New signature field to be added</param>
		/// <returns>New signature field</returns>
		public override PdfSignatureField Append(PdfSignatureFieldTemplate pt)
		{
			// Open the PDF for reading
			PdfReader reader = OpenForReading(Stream, null);

			// verify page numbers (negative pages relate to the bottom of the document)
			int pagesNum = GetPageCount();
			if (pt == null)
				throw new ArgumentNullException("Append");

			int pageNo = pt.Page;


			// verify that a field with this name doesn't already exists
			string newFieldName = pt.Id;
			// An explicit id must be unique. Without one, the first free name from Signature1 to
			// Signature(n+1) is used. With n fields, at most n of these n+1 names can be taken, so
			// one is always free.
			if (!string.IsNullOrEmpty(pt.Id))
			{
				// This an ID
				if (GetFieldById(pt.Id)!=null)
					throw new DocumentDSAException("A field having this id already exists");
			}
			else
			{
				// This is an alternate field name - this name will be shown in ui instead of id
				List<PdfSignatureField> all = GetFields();
				int fieldsNum = all.Count;
				for (int k=1; k<=fieldsNum+1;k++)
				{
					string name = "Signature" + k.ToString();
					if (GetFieldById(name) == null)
					{
						newFieldName = name;
						break;
					}
				}
			}


			// Negative pages count from the end. With 10 pages, -1 gives 10 and -10 gives 1.
			if (pageNo < 0)
				pageNo = pagesNum + pageNo + 1;
			if (pageNo <= 0 || pageNo > pagesNum)
				throw new Exception("Invalid page number " + pt.Page);

			// The stamper is built once the template passed, so a refused one leaves the reader
			// unused.
			StreamUpdate usc = new StreamUpdate(Stream);
			PdfStamper stempler = new PdfStamper(reader, usc, '\0', true);
			PdfFormField sig = PdfFormField.CreateSignature(stempler.Writer);
			sig.FieldName = newFieldName;
			sig.Page = pageNo; 

			sig.Put(new PdfName("TU"), new PdfString(pt.AlternateFieldName));
			sig.Put(new PdfName("F"), new PdfNumber(pt.Flags));

			// AR.SigFieldData packs the template settings as KEY(value) pairs, with numbers
			// written in hex.
			string sigFieldAr = "AM(" + ((int)pt.AppearanceMask).ToString("X") + ")";

			sigFieldAr += "LM(" + ((int)pt.LabelsMask).ToString("X") + ")";

			sigFieldAr += "ETF(" + ((int)pt.ExtendedTimeFormat).ToString("X") + ")"; 
			
			if (pt.DateFormat != null)
				sigFieldAr += "DF(" + pt.DateFormat + ")";

			if (pt.TimeFormat != null)
				sigFieldAr += "TF(" + pt.TimeFormat + ")";

			if (pt.SignerLabel != null)
				sigFieldAr += "SL(" + pt.SignerLabel + ")";

			if (pt.ReasonLabel != null)
				sigFieldAr += "RL(" + pt.ReasonLabel + ")";

			if (pt.DateLabel != null)
				sigFieldAr += "DL(" + pt.DateLabel + ")";
			
			// These calls add to pt.CustomFields, so the same template object grows each time it
			// is passed in.
			if(pt.IsElectronic)
				pt.CustomFields.Add(new CustomField(1330466377, CustomFieldType.STR, PdfSignatureField.GALROZA_ELECRONIC_FIELD_STR));
			if(pt.ClearPolicy !=PdfClearPolicy.Immediate)
                pt.CustomFields.Add(new CustomField(1, CustomFieldType.DWORD,pt.ClearPolicy == PdfClearPolicy.Never ? PdfSignatureFieldTemplate.ClearPolicyType.Never : PdfSignatureFieldTemplate.ClearPolicyType.ClickWithTimeout));
			sigFieldAr += pt.CustomFields.GetRepresentingString();
			
            if (pt.AllowReason)
            {
                pt.SignatureSettingsFlags &= (~PdfSignatureFieldTemplate.SignatureFlags.DisableReason);
            }
            else
            {
                pt.SignatureSettingsFlags |= PdfSignatureFieldTemplate.SignatureFlags.DisableReason;

            }
            sigFieldAr += "FLG(" + ((int)pt.SignatureSettingsFlags).ToString("X") + ")";

			sig.Put(new PdfName("AR.SigFieldData"), new PdfUnicodeString(sigFieldAr));

			PdfRectangle prnew = pt.PdfRectangle;
			// An invisible field gets a zero-size rectangle at its lower-left corner.
			if (!pt.Visible)
				prnew = new PdfRectangle(prnew.Left, prnew.Bottom, prnew.Left, prnew.Bottom);
			Rectangle rect = new iTextSharp.text.Rectangle(prnew.Left, prnew.Bottom, prnew.Right, prnew.Top);

			int pageRotation = reader.GetPageRotation(pageNo);
			float pageTop = reader.GetPageSizeWithRotation(pageNo).Top;
			float pageRight = reader.GetPageSizeWithRotation(pageNo).Right;

			// On pages rotated 90 or 270 degrees, the rectangle is turned into the page's
			// unrotated coordinates.
			if (pageRotation == 90 || pageRotation == 270)
			{
				rect = new iTextSharp.text.Rectangle(prnew.Bottom, prnew.Left, prnew.Top, prnew.Right);
			}

			// /Rotate is set to 0 while the annotation is added, so the stamper doesn't turn the
			// rectangle again. It is then restored, so the page itself isn't changed.
			PdfDictionary pageDictionary = reader.GetPageN(pageNo);
			pageDictionary.Put(PdfName.Rotate, new PdfNumber(0));

			sig.SetWidget(rect, PdfAnnotation.HighlightOutline);
			sig.Flags = 4;
			stempler.AddAnnotation(sig, pageNo);
			pageDictionary = reader.GetPageN(pageNo);
			pageDictionary.Put(PdfName.Rotate, new PdfNumber(pageRotation));
			// Enable digital signatures
			// http://stackoverflow.com/questions/3792609/programmatically-create-digital-signing-field-to-be-signed-in-adobe-viewer
			stempler.Writer.SigFlags = SigFlagsSignaturesExistAppendOnly;
			stempler.Close();

			// The reader is closed before the increment is appended, so GetFields below opens a
			// new one on the updated stream.
			CloseInternalReader();
			WriteIncrement(usc);
            m_SigList = null; // If setting the sig field worked then m_SigList is no longer valid
			m_SigList = GetFields();

            
            PdfSignatureField _sf = GetFieldById(newFieldName);
			return _sf;
		}

		/// <summary>
		/// Write increment to the writable stream containing the PDF file
		/// </summary>
		/// <param name="sc">Stream containing increment only</param>
		private void WriteIncrement(StreamUpdate sc)
		{
			// Now write the additional bytes we got to the output stream
			byte[] additionalBytes = sc.GetAdditionalBytes();
			Stream.Seek(0, System.IO.SeekOrigin.End);
			Stream.Write(additionalBytes, 0, additionalBytes.Length);
			Stream.Flush();
			Stream.Seek(0, System.IO.SeekOrigin.Begin);
		}

        /// <summary>
        /// Combines Append and Sign operations by creating a new signature field and then signing it.
        /// </summary>
        /// <param name="template">Signature field template to use in Append</param>
        /// <param name="attribs">Signature attributes to use in Sign</param>
        /// <param name="signTool">Signing tool to use in sign, in order to connect to signing entities, create certs etc</param>
        /// <returns>True if successfully create + sign, false otherwise</returns>
		public bool AppendSign(SignatureFieldTemplate template, PdfSignatureAttributes attribs, Com.DocuSign.DSA.Crypt.Signer signTool)
		{
			PdfSignatureFieldTemplate sft = template as PdfSignatureFieldTemplate;
			if (sft == null)
			{
				throw new DSAException("Wrong type of template");
			}

			PdfSignatureField _sf = Append(sft);
			Sign(_sf, signTool, attribs);
			return true;
		}

        /// <summary>
        /// Removes a signature from a signature field (but leaves the field unsigned)
        /// </summary>
        /// <param name="sigField">Signature field to be unsigned</param>
		public override void Unsign(PdfSignatureField sigField)
		{
			if (sigField == null)
				throw new ArgumentNullException("sigField");

			PdfReader reader = OpenForReading(Stream, null);

			StreamUpdate usc = new StreamUpdate(Stream);

			PdfStamper stamper = new PdfStamper(reader, usc, '\0', true);

			PdfObject fd = reader.GetPdfObject(sigField.FieldReference.Number);
			PdfDictionary fieldDict = fd as PdfDictionary;
			if (fieldDict != null)
			{
				fieldDict.IndRef = (PrIndirectReference)sigField.FieldReference; 

				//remove from the content stream
				fieldDict.Remove(PdfName.V);
				fieldDict.Remove(PdfName.Ap);
				stamper.MarkUsed(fieldDict);
			}

			stamper.Close();
			CloseInternalReader();
			WriteIncrement(usc);
			m_SigList = null;
		}

		/// <summary>
		/// Gets the reference of indirect objects of AcroForm and its fields
		/// To be used when removing signature fields from a signed document
		/// This is in reponse to use of iTextSharp before v5.5.2. Should be removed whenever we go
		/// over that given version
		/// </summary>
        /// <returns>PDF Array containing references to all acroform fields</returns>
		private PdfArray GetAcroFieldsRefs()
		{
			PdfDictionary catalog = m_Reader.Catalog;
			PdfDictionary dicAcroForm = catalog.GetAsDict(PdfName.Acroform);
			if (dicAcroForm == null)
			{
				StdLog.SL.Write(LogEventType.Detail, "dicAcroForm is null. It might be an indirect object");
				PdfIndirectReference acroFormIndirect = catalog.GetAsIndirectObject(PdfName.Acroform);
				if (acroFormIndirect == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find acroform. raising exception");
					throw new DocumentDSAException("Cannot find acroform. See log file.");
				}
				PdfObject acroFormIndirectObject = m_Reader.GetPdfObject(acroFormIndirect.Number);
				if (acroFormIndirectObject == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find acroform (2). raising exception");
					throw new DocumentDSAException("Cannot find acroform. See log file.");
				}
				dicAcroForm = acroFormIndirectObject as PdfDictionary;
				if (dicAcroForm == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find acroform (3). raising exception");
					throw new DocumentDSAException("Cannot find acroform. See log file.");
				}
			}

			PdfArray array = dicAcroForm.GetAsArray(PdfName.Fields);
			if (array == null)
			{
				PdfIndirectReference refFromArray = dicAcroForm.GetAsIndirectObject(PdfName.Fields);
				if (refFromArray == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform. raising exception");
					throw new DocumentDSAException("Cannot find fields. See log file");
				}
				PdfObject array2 = m_Reader.GetPdfObject(refFromArray.Number);
				if (array2 == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform (2). raising exception");
					throw new DocumentDSAException("Cannot find fields. See log file");
				}
				array = array2 as PdfArray;
				if (array == null)
				{
					StdLog.SL.Write(LogEventType.Error, "can't find fields in acroform (3). raising exception");
					throw new DocumentDSAException("Cannot find fields. See log file.");
				}
			}

			return array;
		}

        /// <summary>
        /// Removes a signature field from a PDF document
        /// </summary>
        /// <param name="sigField">Signature field to be removed</param>
		public override void Remove(PdfSignatureField sigField)
		{
			if (sigField == null)
				throw new ArgumentNullException("sigField");

			PdfReader reader = OpenForReading(Stream, null);			

			StreamUpdate usc = new StreamUpdate(Stream);
			PdfStamper stamper = new PdfStamper(reader, usc, '\0', true);

			IList<PrAcroForm.FieldInformation> fies = null;

            if (reader.AcroForm != null)
                fies = reader.AcroForm.Fields;
    
			if (fies == null || fies.Count == 0)
			{
				StdLog.SL.Write(LogEventType.Detail, "Remove: No signature fields found");
				return;
			}

			// Scan fields to find the one that is to be removed
			PrAcroForm.FieldInformation _fi = null;
			int fieldOffsetToRemove = -1;
			foreach (var fi in fies)
			{
				if ((fi.Ref.Number == sigField.FieldReference.Number) && (fi.Ref.Generation == sigField.FieldReference.Generation))
				{
					_fi = fi;
					break;
				}
			}

			if(_fi==null)
			{
				StdLog.SL.Write(LogEventType.Error, "Remove: given field not found in acroform");
				return;
			}
			PdfArray array = GetAcroFieldsRefs();
			// reader.AcroForm.Fields lists the terminal fields of every hierarchy, so the field's
			// position in the Fields array is found by its reference.
			for (int k = 0; k < array.Size; ++k)
			{
				PdfIndirectReference ref1 = array[k] as PdfIndirectReference;
				if (ref1 != null && ref1.Number == _fi.Ref.Number && ref1.Generation == _fi.Ref.Generation)
				{
					fieldOffsetToRemove = k;
					break;
				}
			}
			// The array is changed in place, and the catalog and AcroForm are marked, so the
			// shortened Fields list is written in the increment.
			if (fieldOffsetToRemove > -1)
				array.Remove(fieldOffsetToRemove);

			// This is the catalog / root object
			stamper.MarkUsed(reader.Catalog);

			// This is the AcroForm
			PdfIndirectReference acroFormIndirect = reader.Catalog.GetAsIndirectObject(PdfName.Acroform);
			if (acroFormIndirect != null)
			{
				StdLog.SL.Write(LogEventType.Dump, "Remove: writing acroform again");
				stamper.MarkUsed(acroFormIndirect);
			}

			// The page the signature field is placed on
			int pageNo = sigField.Template.Page;
			PdfDictionary page = reader.GetPageN(pageNo);
			PrIndirectReference pageRef = reader.GetPageOrigRef(pageNo);

			// Update widget list for this page - remove the reference to the removed field
			PdfArray widgetRef = page.GetAsArray(PdfName.Annots);
			fieldOffsetToRemove = -1;
			// The widget is found by object number alone in the page's Annots and taken out, so
			// the field's annotation leaves the page too.
			for (int k = 0; k < widgetRef.Size; ++k)
			{
				PdfIndirectReference ref2 = widgetRef[k] as PrIndirectReference;
				if ((_fi.Ref.Number == ref2.Number))
				{
					fieldOffsetToRemove = k;
					break;
				}
			}
			if (fieldOffsetToRemove > -1)
			{
				widgetRef.Remove(fieldOffsetToRemove);
				stamper.MarkUsed(pageRef);
			}

			stamper.Close();
			CloseInternalReader();

			WriteIncrement(usc);

            m_SigList = null;
		}

        /// <summary>
        /// Allows getting a signature field's contents by its id
        /// </summary>
        /// <param name="id">Id of the field, or missing which is the same as "Undefined"</param>
        /// <returns>Corresponding signature field or null if not found</returns>
		public override PdfSignatureField GetFieldById(string id)
		{
            // Reloads the list through the cache. The match is an exact, case-sensitive comparison
            // of Id.
            m_SigList = GetFields();
            PdfSignatureField pdfSigFld = m_SigList.Find(f => f.Id == id);
            return pdfSigFld;
		}

        /// <summary>
        /// Check that a signature is valid
        /// </summary>
        /// <param name="sigField">Signature field containing the signature to verify</param>
        public override void Verify(PdfSignatureField sigField)
		{
			X509ChainStatusFlags flags = X509ChainStatusFlags.NoError;
			Verify(sigField, ref flags);
		}

		/// <summary>
		/// Check that a signature is valid
		/// </summary>
		/// <param name="sigField">Signature field containing the signature to verify</param>
		/// <param name="certStatus">Returned verification status</param>
		public override void Verify(PdfSignatureField sigField, ref X509ChainStatusFlags certStatus)
		{
			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.Verify starts");
			if (sigField == null)
			{
				StdLog.SL.Write(LogEventType.Error, "PdfDocument.Verify sigField is null.");
				throw new ArgumentNullException("sigField");
			}

			PdfSignature sig = sigField.Signature;
			if (sig == null)
			{
				StdLog.SL.Write(LogEventType.Error, "PdfDocument.Verify file is not signed.");
				throw new DocumentDSAException("Unable to verify field that is not signed");
			}

			PKCS7Reader p7 = new PKCS7Reader(sig.GetContents());

			// Verify reads only the ByteRange segments and checks the PKCS#7 against them at the
			// recorded signature time.
			Stream.Seek(0, System.IO.SeekOrigin.Begin);
			System.IO.Stream byteRangeStream = new ByteRangeStream(Stream, sig.ByteRange);

			DateTime dt = sigField.Signature.SignatureTime;
			p7.Verify(byteRangeStream, ref certStatus, dt);

			StdLog.SL.Write(LogEventType.Dump, "PdfDocument.Verify ends");
		}

		/// <summary>
		/// Gets bytes to be hashed
		/// This is not good code since it creates as many copies of the document as there are signature fields.
		/// This class is not yet used anywhere, so should NEVER be used until being fixed
		/// </summary>
        /// 
        /// <param name="byteRange">byte range value</param>
        /// <returns>Bytes of document to be hashed</returns>
		private byte[] GetBuffer(OID hashAlgorithm, List<int> byteRange)
		{
			byte[] data = new byte[byteRange[1] + byteRange[3]];

			System.IO.Stream stream = Stream;
			long currentPosition = stream.Position;
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			stream.Read(data, 0, byteRange[1]);
			stream.Seek(byteRange[2], System.IO.SeekOrigin.Begin);
			stream.Read(data, byteRange[1], byteRange[3]);
			stream.Seek(currentPosition, System.IO.SeekOrigin.Begin);
			return data;
		}

        /// <summary>
        /// Determines whether two byte arrays are equal
        /// </summary>
        /// <param name="a">Array 1</param>
        /// <param name="astart">Position in array 1 where we should start comparing</param>
        /// <param name="b">Array 2</param>
        /// <param name="bstart">Position in array 2 where we should start comparing</param>
        /// <returns>True if two arrays are equal</returns>
        private static bool IsEqual(byte[] a, int astart, byte[] b, int bstart)
        {
            // Compares only up to the shorter remainder of either array, so a match that runs off
            // the end of b counts as equal.
            for (int k = 0; k < a.Length - astart && k < b.Length - bstart; ++k)
                if (a[astart + k] != b[bstart + k])
                    return false;
            return true;
        }

        /// <summary>
        /// Gets byte array from a string
        /// </summary>
        /// <param name="str">String from which the bytes are taken</param>
        /// <returns>Array of bytes based on the string</returns>
        private static byte[] GetBytes(string str)
        {
            // Copies the UTF-16 code units as they are, two bytes per char in machine order, with
            // no text encoding.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }



        /// <summary>
        /// Opens a PDF document for reading
        /// </summary>
        /// <param name="stream">Stream from which the document is read</param>
        /// <param name="password">Password (if required) to open document </param>
        /// <returns>Document reader object</returns>
		private PdfReader OpenForReading(System.IO.Stream stream, string password)
		{
			StdLog.SL.Write(LogEventType.Dump, "OpenForReading - Start");
            // One reader is cached until CloseInternalReader. Callers that change the file must
            // close it, so later reads see the new bytes.
            if (m_Reader != null)
            {
                return m_Reader;
            }

			if (!string.IsNullOrEmpty(password))
			{
                // No need to open twice, reader un-encrypts the document with the password supplied
				StdLog.SL.Write(LogEventType.Dump, "OpenForReading: try to open with password");
				try
				{
					// The password is given as UTF-8 bytes.
					byte[] educatedPassword = Encoding.UTF8.GetBytes(password);
                    using (StreamCopy sc = new StreamCopy(stream))
                    {
                        m_Reader = new PdfReader(sc, educatedPassword);
                    }
				}
				catch (iTextSharp.text.pdf.BadPasswordException)
				{
					throw new DocumentDSAException("OpenForReading: BadPasswordException, probably wrong password");
				}
			}
			else
			{
				try
				{
                    using (StreamCopy sc = new StreamCopy(stream))
                    {
                        this.m_Reader = new PdfReader(sc);
                    }
				}
				catch (iTextSharp.text.pdf.BadPasswordException)
				{
					StdLog.SL.Write(LogEventType.Dump, "OpenForReading: BadPasswordException, document encrypted, try to get password using NeedPassword event");

					NeedPasswordEventArgs nia = new NeedPasswordEventArgs();
					string PasswordToUse = null;

					// OwnerPassword wins over the NeedPassword event. The event is asked only when
					// no owner password is set, and only a true return supplies a password.
					if (!string.IsNullOrEmpty(this.OwnerPassword))
					{
						PasswordToUse = OwnerPassword;
						StdLog.SL.Write(LogEventType.Dump, "OpenForReading: got password from property OwnerPassword");
					}
					else
					{
						if (m_NeedPasswordEvent != null)
						{
							bool retVal = m_NeedPasswordEvent(this, nia);
							if (retVal == true)
							{
							   PasswordToUse = nia.OwnerPassword;
							   StdLog.SL.Write(LogEventType.Dump, "OpenForReading: got password from event NeedPassword");
							}
						}
					}
					if (PasswordToUse == null)
					{
						StdLog.SL.Write(LogEventType.Dump, "OpenForReading: document encrypted and no password is supplied");
						throw new DocumentEncryptedException();
					}
					// Opens again with the password. That call sets m_Reader and the page count,
					// which the lines below then repeat.
					OpenForReading(stream, PasswordToUse);
				}
			}

			m_PageCount = m_Reader.NumberOfPages;
			StdLog.SL.Write(LogEventType.Dump, "OpenForReading - End");
			return m_Reader;
		}

        /// <summary>
        /// Close work copy of the document that was opened in OpenForReading
        /// </summary>
		private void CloseInternalReader()
		{
			// Callers must have opened a reader first.
			m_Reader.Close();
			m_Reader = null;
		}
	}
}
