using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The built-in attribution image drawn in a corner of every visible signature unless the
    /// appearance's AttributionImage is set to another image or null. The original image resource
    /// is missing; this is a blank white placeholder of the same role, which the near-white colour
    /// mask of the appearance makes transparent.
    /// </summary>
    internal static class DefaultAttribution
    {
        private static byte[] s_Bytes;

        /// <summary>
        /// A 120x30 white PNG.
        /// </summary>
        internal static byte[] bytes
        {
            get
            {
                if (s_Bytes == null)
                {
                    using (Bitmap image = new Bitmap(120, 30, PixelFormat.Format24bppRgb))
                    using (Graphics graphics = Graphics.FromImage(image))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        graphics.Clear(Color.White);
                        image.Save(stream, ImageFormat.Png);
                        s_Bytes = stream.ToArray();
                    }
                }
                return s_Bytes;
            }
        }
    }
}
