/*
 * Defines alignment and anchor enums, and a class holding the optional images of a signature
 * appearance: a signature image, a logo and an attribution image. Each image has a Has flag that
 * is true when it is not null, and CreateLayersDictionary reads these flags to decide which images
 * to place.
 */
using System.Drawing;
using Com.DocuSign.DSA.Crypt;


namespace Com.DocuSign.DSA.Document
{
    #region SignatureAppearance
    /// <summary>
    /// Base class for signature appearance definitions
    /// </summary>
    public class SignatureAppearance
    {
        public enum Alignment
        {
            Left = 0,
            Center = 1,
            Right = 2,
        }

        public enum GrphicalSignatureAnchor
        {
            Left = 0,
            Top = 1,
        }
    } // class SignatureAppearance
    #endregion

    #region CommonSignatureAppearance
    /// <summary>
    /// Appearance definitions that are shared between different document types
    /// </summary>
    public class CommonSignatureAppearance : SignatureAppearance
    {
        public bool HasSignatureImage
        {
            get { return m_SignatureImage != null; }
        }

        System.Drawing.Image m_SignatureImage;

        public System.Drawing.Image SignatureImage
        {
            get { return m_SignatureImage; }
            set { m_SignatureImage = value; }
        }

        public bool HasLogoImage
        {
            get { return m_LogoImage != null; }
        }

        System.Drawing.Image m_LogoImage;
        public System.Drawing.Image LogoImage
        {
            get { return m_LogoImage; }
            set { m_LogoImage = value; }
        }
        public bool HasAttribution
        {
            get { return m_AttributionImage != null; }
        }

        /// <summary>
        /// Unlike the other two images, the attribution starts out as a default image built from an
        /// embedded byte table. HasAttribution is therefore true until a caller sets this image to
        /// null.
        /// </summary>
        System.Drawing.Image m_AttributionImage = GraphicalSignatureImage.ByteArrayToImage(global::Com.DocuSign.DSA.Document.DefaultAttribution.bytes);
        public System.Drawing.Image AttributionImage
        {
            get { return m_AttributionImage; }
            set { m_AttributionImage = value; }
        }
    } // class CommonSignatureAppearance
    #endregion
}
