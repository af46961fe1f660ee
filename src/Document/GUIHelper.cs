/*
 * Renders lines of text onto a new bitmap of a fixed size, scaling the font so the text block
 * fills the space without reaching its edges. The lines are joined into one string, measured, then
 * the font grows or shrinks in 10% steps from the given size. The text is drawn in black,
 * vertically centred, and the caller owns the returned image.
 */
namespace Com.DocuSign.DSA.Document
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;

    internal class GUIHelper
    {
        internal static Image GetTextAsImage(string[] lines, Font font, Size size, StringAlignment align = StringAlignment.Near)
        {
            Bitmap image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            // With no lines, the bitmap is returned before it is cleared to white.
            if (lines.Length == 0)
            {
                return image;
            }
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            string text = lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                text = text + "\r\n" + lines[i];
            }
            float size2 = font.Size;
            SizeF ef = graphics.MeasureString(text, font);
            StringFormat format = new StringFormat();
            format.Alignment = align;
            format.LineAlignment = StringAlignment.Center;
            // Growth case: from 10pt it tries 11, 12.1, and so on, and stops at the first trial
            // that reaches the width or height, keeping the previous size.
            if ((ef.Width < size.Width) && (ef.Height < size.Height))
            {
                float num2 = 1.1f;
                while (true)
                {
                    Font font2 = new Font(font.FontFamily, size2 * num2, font.Style);
                    ef = graphics.MeasureString(text, font2, PointF.Empty, format);
                    if ((ef.Width >= size.Width) || (ef.Height >= size.Height))
                    {
                        break;
                    }
                    size2 *= num2;
                }
            }
            else
            {
                // Shrink case: tries 90% of the current size in turn until a trial is smaller than
                // the bitmap in both dimensions.
                float num3 = 0.9f;
                while (true)
                {
                    Font font3 = new Font(font.FontFamily, size2 * num3, font.Style);
                    ef = graphics.MeasureString(text, font3, PointF.Empty, format);
                    if ((ef.Width < size.Width) && (ef.Height < size.Height))
                    {
                        break;
                    }
                    size2 *= num3;
                }
            }
            Font font4 = new Font(font.FontFamily, size2, font.Style);
            // Integer division halves the height, so 101 gives 50; with centred line alignment the
            // text is centred vertically on this point.
            PointF layoutRectangle = new PointF(0f, size.Height / 2);
            if (align == StringAlignment.Center)
            {
                layoutRectangle = new PointF(size.Width / 2, size.Height / 2);
            }
            graphics.DrawString(text, font4, Brushes.Black, layoutRectangle, format);
            // Only the drawing surface is released; the bitmap stays usable.
            graphics.Dispose();
            return image;
        }
    }
}
