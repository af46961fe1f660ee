/*
 * Builds the image layers for a visible PDF signature field's appearance. It reads the field
 * template's appearance mask and layout flags, drops any element whose data is missing from the
 * attributes, and places an attribution image, a logo, a graphical signature image and a block of
 * text lines inside the field rectangle. Each placed element becomes a PdfLayerImageData holding
 * the image, its scale factors and an offset, stored under an integer key in a
 * PdfLayerImageDataDictionary. Text is not kept as text: the lines are rendered into an enlarged
 * bitmap and scaled back down by the same factor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.Document
{
    #region PdfLayerImageData
    /////////////////////////////////////////////////////////////////////////
    internal class PdfLayerImageData
    {
        /// <summary>
        /// Horizontal and vertical scale factors for the image. CreateLayersDictionary passes the
        /// same value for both in every call.
        /// </summary>
        float m_Fracx;
        float m_Fracy;
        /// <summary>
        /// Placement offset relative to the field rectangle, as computed by CreateLayersDictionary.
        /// </summary>
        float m_X;
        float m_Y;
        /// <summary>
        /// The only constructor sets this to false, and nothing else changes it, so ImageData
        /// always converts the stored image.
        /// </summary>
        bool m_IsText;
        System.Drawing.Image m_CsharpImage;

        //////////////////////////////////////////////////////////////////////////
        public PdfLayerImageData(Image image, float fracx, float fracy, float x, float y)
        {
            // Rejecting null here means ImageData never hands a null image to the conversion.
            if (image == null)
            {
                throw new ArgumentNullException("image cannot be null");
            }
            m_CsharpImage = image;
            m_IsText = false;
            m_Fracx = fracx;
            m_Fracy = fracy;
            m_X = x;
            m_Y = y;
        }

        //////////////////////////////////////////////////////////////////////////
        public bool IsText
        {
            get { return m_IsText; }
        }

        public float Fracx
        {
            get { return m_Fracx; }
        }

        public float Fracy
        {
            get { return m_Fracy; }
        }

        public float X
        {
            get { return m_X; }
        }

        public float Y
        {
            get { return m_Y; }
        }

        public Byte[] ImageData
        {
            get 
            {
                if(IsText) 
                {
                    return null;
                }
                else 
                {
                    // The conversion runs on each read of this property, because nothing is
                    // cached.
                    return GraphicalSignatureImage.ImageToByteArray(m_CsharpImage);
                }
            }
        }

        public string[] TextData
        {
            get 
            {
                throw new NotImplementedException("TextData");
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////
    internal class PdfLayerImageDataDictionary : Dictionary<int, PdfLayerImageData>
    {
    }
    #endregion

    /////////////////////////////////////////////////////////////////////////
    internal static class PdfLayersHelper
    {
        /// <summary>
        /// Text bitmaps are drawn this many times larger than their area and then placed at the
        /// inverse scale. For example, a 100x40 text area becomes a 1000x400 bitmap placed at scale
        /// 0.1.
        /// </summary>
        const int IMAGE_INCREASING_FACTOR = 10;
        /// <summary>
        /// When a text area side is under 10 units, the enlargement becomes 100 divided by the
        /// smaller side. A 5-unit-high area therefore gets factor 20, which makes the bitmap 100
        /// pixels high.
        /// </summary>
        const int MIN_IMAGE_SIZE = 100;

        #region Logging
        internal static void LOG(LogEventType et, params object[] args)
        {
            // GetCallingAssembly is evaluated inside LOG, so the entry is attributed to the
            // assembly of LOG's caller.
            StdLog.SL.Write(System.Reflection.Assembly.GetCallingAssembly(), et, args);
        }
        #endregion

        /////////////////////////////////////////////////////////////////////////
        internal static PdfLayerImageDataDictionary CreateLayersDictionary(PdfSignatureField sigField, PdfSignatureAttributes attributes, Signer signTool, DateTime sigTime, bool rotated)
        {
            #region LOG
            LOG(LogEventType.Detail, "CreateLayersDictionary - Start");
            #endregion

            #region Visibility
            // An invisible field gets no layers at all, and callers receive null rather than an
            // empty dictionary.
            if (sigField.Template.Visible == false)
            {
                #region LOG
                LOG(LogEventType.Detail, "CreateLayersDictionary - sigField.Visible is false. Bail out");
                #endregion
                return null;
            }
            #endregion

            PdfRectangle rect = sigField.Template.PdfRectangle;
            PdfLayerImageDataDictionary layers = new PdfLayerImageDataDictionary();
            AppearanceMask mask = sigField.Template.AppearanceMask;

            // Either the graphical image bit or the initials bit requires the signature image. If
            // the attributes carry none, the image part is silently dropped instead of failing.
            bool mustHaveImage = (mask & AppearanceMask.GraphicalImage) != 0 || (mask & AppearanceMask.Initials) != 0;
            if (mustHaveImage && !attributes.SignatureAppearance.HasSignatureImage)
            {
                LOG(LogEventType.Info, "AppearanceMask said the we should have GraphicalImage but none specified in attributes");
                mustHaveImage = false;
            }

            // Without a signer the name stays null, which later suppresses the signed-by line even
            // when the mask asks for it.
            string signerName = signTool == null ? null : signTool.Certificate.GetNameInfo(X509NameType.SimpleName, false);
            LOG(LogEventType.Detail, "Signer Name is: " + signerName);
            // The reason line appears only if the mask requests it and the attributes give a
            // non-empty reason.
            bool mustHaveReason = (mask & AppearanceMask.Reason) != 0;
            if (mustHaveReason)
            {
                if (string.IsNullOrEmpty(attributes.Reason))
                {
                    LOG(LogEventType.Info, "AppearanceMask said the we should have reason but none specified in attributes");
                    mustHaveReason = false;
                }
                // else use from attributes
            }

            bool mustHaveTitle = (mask & AppearanceMask.Title) != 0;
            string signerTitle = null;
            if (mustHaveTitle)
            {
                // The title likewise needs both the mask bit and a non-empty title in the
                // attributes.
                signerTitle = attributes.Title;
                if (string.IsNullOrEmpty(signerTitle) && string.IsNullOrEmpty(attributes.Title))
                {
                    LOG(LogEventType.Info, "AppearanceMask said the we should have title but none specified in attributes or template");
                    mustHaveTitle = false;
                }
            }

            PdfSignatureFieldTemplate.SignatureFlags flags = sigField.Template.SignatureSettingsFlags;
            // Vertical layout puts the image above the text instead of beside it. No-resize places
            // the signature image at its natural size, and center alignment centers each text
            // line.
            bool verticalLayout = (flags & PdfSignatureFieldTemplate.SignatureFlags.VerticalLayout) != 0;
            bool noImageResize = (flags & PdfSignatureFieldTemplate.SignatureFlags.NoImageResize) != 0;
            bool middleAlign = (flags & PdfSignatureFieldTemplate.SignatureFlags.CenterAlignTextLines) != 0;

            #region Attribution
            bool hasAttribution = attributes.SignatureAppearance.HasAttribution;
            float attributionHeight = 0;
            float attributionWidth = 0;
            if (hasAttribution)
            {
                MemoryStream stream = new MemoryStream(GraphicalSignatureImage.ImageToByteArray(attributes.SignatureAppearance.AttributionImage));
                
                // Create an image element
                Image attributionImgae = Image.FromStream(stream);

                // The attribution is fitted into 25% of the field width and 30% of its height,
                // keeping its aspect ratio through the smaller scale. It sits 2 units from the
                // right edge and 1 unit up. Example: a 200x60 field and a 100x40 image give xScale
                // 0.5 and yScale 0.45, so scale is 0.45, the image is 45x18, and x is 153.
                float attributionFracX = 0.25f;
                float attributionFracY = 0.3f;
                float xScale = rect.Width * attributionFracX / attributionImgae.Width;
                float yScale = rect.Height* attributionFracY / attributionImgae.Height;
                float scale = xScale < yScale ? xScale : yScale;
                float x = rect.Width - attributionImgae.Width * scale - 2;
                float y = 1;
                // Stored under key 3. Its scaled size is kept so the image and text areas below
                // can leave room for it.
                layers.Add(3, new PdfLayerImageData(attributes.SignatureAppearance.AttributionImage, scale, scale, x, y));

                attributionWidth = attributionImgae.Width * scale;
                attributionHeight = attributionImgae.Height * scale;
            }
            #endregion

            #region Negotiated
            // The logo needs both the Logo mask bit and a logo image. The info line is logged
            // whenever no logo image exists, even if the mask never asked for one.
            bool mustHaveNegotiated = (mask & AppearanceMask.Logo) != 0;
            if (attributes.SignatureAppearance.HasLogoImage == false)
            {
                LOG(LogEventType.Info, "Logo should appear by AM but no logo image given");
                mustHaveNegotiated = false;
            }

            if (mustHaveNegotiated)
            {
                LOG(LogEventType.Detail, "Showing logo");
                System.Drawing.Image JacStr = attributes.SignatureAppearance.LogoImage;

                //we want to scale the image to take 99% of the place available

                float Wfield = rect.Width;
                float Hfield = rect.Height;
                // The smaller ratio makes the logo fill 99% of the field in its limiting
                // direction, and the logo is then centered. Example: a 200x100 field and a 400x100
                // logo give scale 0.495, a size of 198x49.5, and offsets 1 and 25.25.
                float Wscale = Wfield * 0.99f / JacStr.Width;
                float Hscale = Hfield * 0.99f / JacStr.Height;
                float scale = Wscale < Hscale ? Wscale : Hscale;

                float tw = (Wfield - (JacStr.Width * scale)) / 2.0f;
                float th = (Hfield - (JacStr.Height * scale)) / 2.0f;

                // The logo spans the whole field under key 4, independent of the image and text
                // areas computed below.
                layers.Add(4, new PdfLayerImageData(JacStr, scale, scale, tw, th));

            }
            #endregion

            #region Text
            bool mustHaveSignedBy = (mask & AppearanceMask.SignedBy) != 0 && signerName != null;
            bool mustHaveTime = (mask & AppearanceMask.Time) != 0;

            // layerCount is the number of text lines and sizes the array exactly. Lines are filled
            // in the fixed order time, signed-by, title, reason.
            int layerCount = (mustHaveTime ? 1 : 0) + (mustHaveSignedBy ? 1 : 0) + (mustHaveTitle ? 1 : 0) + (mustHaveReason ? 1 : 0);
            string[] s = new string[layerCount];
            int s_count = 0;

            if (mustHaveTime)
            {
                // The template's date and time formats are joined with a space into a single
                // DateTime format string.
                string time = sigTime.ToString(sigField.Template.DateFormat + " " + sigField.Template.TimeFormat);
                if (sigField.Template.ExtendedTimeFormat == ExtendedTimeFormat.GMT)
                {
                    char direction = '+';
                    // For GMT format, the attribute offset is appended as a sign followed by
                    // hh:mm, with fractional minutes floored. Example: -330 minutes becomes "
                    // -05:30", and 60 becomes " +01:00".
                    int minOffset = (int)Math.Floor(attributes.GMTOffset.TotalMinutes);
                    if (minOffset < 0)
                    {
                        direction = '-';
                        minOffset = -minOffset;
                    }

                    time += " ";
                    time += direction;
                    time += (minOffset / 60).ToString("00");
                    time += ":";
                    time += (minOffset % 60).ToString("00");
                }
                s[s_count++] = time;
            }
            if (mustHaveSignedBy)
            {
                // With no label, the signer name stands alone on its line.
                string signedByPrefix = string.IsNullOrEmpty(sigField.Template.SignerLabel)?"": sigField.Template.SignerLabel;
                s[s_count++] = signedByPrefix + signerName;
            }

            if (mustHaveTitle)
            {
                s[s_count++] = attributes.Title;
            }
            if (mustHaveReason)
            {
                s[s_count++] = attributes.Reason;
            }

            #endregion

            #region Calculate fields geometry
            // Both areas start empty, and only those used by the chosen layout get set.
            RectangleF graphicalImageRect = RectangleF.Empty;
            RectangleF stringRect = RectangleF.Empty;
            if (mustHaveImage && !attributes.SignatureAppearance.HasSignatureImage)
            {
                LOG(LogEventType.Info, "Graphical signature should appear by AM but no image given");
                mustHaveImage = false;
            }
            if (mustHaveImage)
            {
                // We have an image!
                if (layerCount > 0)
                {
                    // AND we have text as well, so let's allocate extra space for it.
                    if (verticalLayout)
                    {
                        // Assume image is in top half, and the rest for the string
                        float yRatio = (IMAGE_INCREASING_FACTOR) / (1.0f + layerCount);
                        // yRatio is 10 divided by one more than the line count, and the text strip
                        // takes 1/yRatio of the height. Example: with 2 lines in a 90-high field,
                        // yRatio is 3.33, the image area starts at y=27 with height 63, and the
                        // text strip starts at 1 and is 26 high.
                        graphicalImageRect = new RectangleF(0, rect.Height / yRatio, rect.Width, rect.Height * (1 - 1 / yRatio));
                        stringRect = new RectangleF(1, 1, rect.Width - attributionWidth - 1, rect.Height / yRatio - 1);

                        if (attributionHeight > 0)
                        {
                            // Attribution appears in the bottom right conrner. Let's shift all components up
                            float ratio = (rect.Height - attributionHeight) / rect.Height;
                            // With an attribution, the image area's height is scaled by the share
                            // of the field the attribution leaves free, and its Y moves by the new
                            // height times the removed share. The text width is cut to end where
                            // the attribution starts.
                            graphicalImageRect.Height *= ratio;
                            graphicalImageRect.Y += graphicalImageRect.Height * (1 - ratio);

                            stringRect.Width = rect.Width - attributionWidth;
                        }

                        // A non-zero spacing plus 4 units per text line must fit in the text
                        // strip, or the field is rejected. Otherwise half the spacing is taken
                        // from each of the two areas, using integer division, so a spacing of 5
                        // leaves a gap of 4.
                        uint sigtextSpacing = sigField.Template.SignatureSpacing;
                        if (sigtextSpacing > 0)
                        {
                            // String spacing is given. So let's verify we got enough room for it, and shrink (from both image and text) as needed
                            if (stringRect.Height < sigtextSpacing + (layerCount * 4))
                            {
                                // Field too small in height!
                                throw new DSAException("Invalid field size", DSAException.ExceptionErrorCode.NoError, DSAException.ExceptionFamily.Document);
                            }
                            else
                            {
                                // shrinking from the middle
                                stringRect.Height -= sigtextSpacing / 2;
                                graphicalImageRect.Y += sigtextSpacing / 2; ;
                                graphicalImageRect.Height -= sigtextSpacing / 2;;
                            }
                        }
                    }
                    else
                    {
                        // assume image is in left half
                        graphicalImageRect = new RectangleF(0, 0, rect.Width / 2, rect.Height);
                        // In horizontal layout, the image takes the left half and the text takes
                        // the right half above the attribution.
                        stringRect = new RectangleF(rect.Width / 2, attributionHeight, rect.Width / 2, rect.Height - attributionHeight);
                    }
                }
                else
                {
                    // NO text. the image takes the entire rect actually
                    graphicalImageRect = new RectangleF(2, attributionHeight, rect.Width - 2 * 2, rect.Height - attributionHeight - 2);
                }
            }
            else
            {
                // Without an image, the text uses the full width above the attribution.
                stringRect = new RectangleF(0, attributionHeight, rect.Width, rect.Height - attributionHeight);
            }
            #endregion

            if (mustHaveImage)
            {
                // we have an image. fit it in
                float areaWidth = graphicalImageRect.Width;
                float areaHeight = graphicalImageRect.Height;
                System.Drawing.Image image = attributes.SignatureAppearance.SignatureImage;
                if (noImageResize)
                {
                    // At scale 1 the image must fit the area, or an exception reports both sizes.
                    // It is centered horizontally, and its y offset aligns its upper edge with the
                    // area's upper edge.
                    if (areaWidth < image.Width || areaHeight < image.Height)
                    {
                        string error = "image is too big for the designated area ({0},{1})<({2},{3})";
                        throw new DSAException(string.Format(error, image.Width, image.Height, areaWidth, areaHeight), DSAException.ExceptionErrorCode.NoError, DSAException.ExceptionFamily.Document);
                    }
                    else
                    {
                        layers.Add(2,
                            new PdfLayerImageData(image, 1.0f, 1.0f, ((graphicalImageRect.Width - image.Width) / 2.0f), ((graphicalImageRect.Y + (graphicalImageRect.Height - image.Height)))));
                    }
                }
                else
                {
                    // Otherwise the image fills 99% of the area in its limiting direction and is
                    // centered in it, with y measured from the area's Y. Example: a 100x63 area at
                    // Y=27 with a 300x100 image gives ratio 0.33, a size of 99x33, x 0.5 and y 42.
                    float xRatio = (areaWidth * .99f) / image.Width;
                    float yRatio = (areaHeight * .99f) / image.Height;
                    float ratio = xRatio < yRatio ? xRatio : yRatio;

                    float tw = (areaWidth - (image.Width * ratio)) / 2.0f;
                    float th = ((areaHeight - (image.Height * ratio)) / 2.0f) + graphicalImageRect.Y;
                    layers.Add(2, new PdfLayerImageData(image, ratio, ratio, tw, th));
                }
            }

            if (layerCount > 0)
            {
                // we have text
                Font mainFont = new Font("Times New Roman", 12);
                int IMAGE_ENLARGEMENT = IMAGE_INCREASING_FACTOR;
                // Math.Max(1, ...) keeps a zero or negative side from causing a division by zero.
                if (stringRect.Width < 10 || stringRect.Height < 10)
                {
                    IMAGE_ENLARGEMENT = (int)(MIN_IMAGE_SIZE / Math.Max(1, Math.Min(stringRect.Width, stringRect.Height)));
                }
                Size stringImageRect = new Size((int)Math.Round(stringRect.Width * IMAGE_ENLARGEMENT), (int)Math.Round(stringRect.Height * IMAGE_ENLARGEMENT));
                StringAlignment alignment = StringAlignment.Near;
                if (middleAlign)
                {
                    alignment = StringAlignment.Center;
                }
                // All lines go into one bitmap in 12-point Times New Roman at the enlarged size.
                // Scaling that bitmap by 1/enlargement maps it back onto stringRect.
                Image stringImage = GUIHelper.GetTextAsImage(s, mainFont, stringImageRect, alignment);
                // The text is stored under key 5 when an image is present and key 2 otherwise, so
                // it never collides with the image's key 2.
                int textMask = mustHaveImage ? 5 : 2;
                layers.Add(textMask, new PdfLayerImageData(stringImage, 1.0f / IMAGE_ENLARGEMENT, 1.0f / IMAGE_ENLARGEMENT, stringRect.X, stringRect.Y));
            }
            #region LOG
            LOG(LogEventType.Detail, "CreateLayersDictionary - End");
            #endregion
            // If no element ends up shown, the dictionary is returned empty.
            return layers;
        }
    }
}
