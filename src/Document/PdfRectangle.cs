/*
 * Holds a rectangle as left, bottom, right and top edges, derives its width and height from them,
 * and converts to and from System.Drawing rectangles, with edges rounded to integers on the way
 * out.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Xml.Serialization;

namespace Com.DocuSign.DSA.Document
{
    ///////////////////////////////////////////////////////////////////////////
    public class PdfRectangle
    {
        ///////////////////////////////////////////////////////////////////////////
        public PdfRectangle()
        {
        }

        /// <summary>
        /// The arguments are edges, not a size: (10, 20, 110, 70) gives Width 100 and Height 50.
        /// </summary>
        public PdfRectangle(float l, float b, float r, float t)
        {
            m_Left = l;
            m_Bottom = b;
            m_Right = r;
            m_Top = t;
        }

        public float Left { get { return m_Left; } }
        public float Bottom { get { return m_Bottom; } }
        public float Right { get { return m_Right; } }
        public float Top { get { return m_Top; } }

        float m_Left;
        float m_Bottom;
        float m_Right;
        float m_Top;

        public Single Width { get { return Right - Left; } }
        public Single Height { get { return Top - Bottom; } }

        public override string ToString()
        {
            return string.Format("Left={0},Bottom={1},Right={2},Top={3}", Left, Bottom, Right, Top);
        }

        public static PdfRectangle FromSystemRectangle(System.Drawing.Rectangle rect)
        {
            // The drawing rectangle's Y becomes the bottom edge, and Y plus Height becomes the
            // top.
            return new PdfRectangle(rect.X, rect.Y, rect.X + rect.Width, rect.Y + rect.Height);
        }

        private static int Round(float f)
        {
            // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
            return Convert.ToInt32(Math.Round(f));
        }

        public static System.Drawing.Rectangle ToSystemRectangle(PdfRectangle rect)
        {
            // Bottom becomes Y, and width and height are rounded on their own rather than derived
            // from the rounded edges.
            return new System.Drawing.Rectangle(
                Round(rect.Left),
                Round(rect.Bottom),
                Round(rect.Width),
                Round(rect.Height));
        }
    } // class PdfRectangle
}
