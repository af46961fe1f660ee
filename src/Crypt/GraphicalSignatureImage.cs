using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// A user's graphical signature image: its name, its image bytes and where it came from.
    /// </summary>
    public class GraphicalSignatureImage
    {
        /// <summary>
        /// Images larger than this, in pixels either way, are scaled down before they are stored.
        /// </summary>
        private const int MaxImageSide = 1000;

        public GraphicalSignatureImage(string name, byte[] data, DSAEnum.GraphicalSigImgSrc source)
        {
            Name = name;
            Data = data;
            Source = source;
        }

        public string Name { get; private set; }
        public byte[] Data { get; private set; }
        public DSAEnum.GraphicalSigImgSrc Source { get; private set; }

        /// <summary>
        /// Draws the name in the configured signature font. Returns null when it cannot be drawn.
        /// </summary>
        public static GraphicalSignatureImage CreateAutoImg(string name)
        {
            try
            {
                using (Font font = new Font(DSAConfiguration.Instance.AutoSigFontName, DSAConfiguration.Instance.AutoSigFontSize, GraphicsUnit.Pixel))
                {
                    Size size;
                    using (Bitmap probe = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(probe))
                        size = Size.Ceiling(g.MeasureString(name, font));

                    using (Bitmap image = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1)))
                    {
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.Clear(Color.Transparent);
                            g.DrawString(name, font, Brushes.Black, 0, 0);
                        }
                        return new GraphicalSignatureImage(name, ImageToByteArray(image), DSAEnum.GraphicalSigImgSrc.Auto);
                    }
                }
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Info, string.Format("GraphicalSignatureImage::CreateAutoImg: failed to draw the image, error: {0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Scales the image down to fit MaxImageSide, keeping its proportions, and encodes it.
        /// </summary>
        public static byte[] ResizeImage(Image image)
        {
            double scale = Math.Min(1.0, Math.Min((double)MaxImageSide / image.Width, (double)MaxImageSide / image.Height));
            if (scale >= 1.0)
                return ImageToByteArray(image);

            using (Bitmap resized = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
                return ImageToByteArray(resized);
        }

        public static byte[] ImageToByteArray(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static Image ByteArrayToImage(byte[] data)
        {
            // GDI+ needs the stream for the life of the image, so it is not disposed here.
            return Image.FromStream(new MemoryStream(data));
        }
    }
}
