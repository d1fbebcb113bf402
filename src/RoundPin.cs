/*
 * Draws one pin as a filled circle holding its shown number, on screen with GDI+ at BoundsRect and
 * in a PDF at a rect the caller gives. Value picks the colours: nonzero uses the active fill and
 * text colours, zero the inactive ones, which start as lime green, white and black. DrawPdfPinName
 * writes the name, with " - " and the description when there is one, beside the rect on the side
 * the offset points to.
 */
using System.Drawing;

using PdfSharp.Drawing;

namespace CYNOTEC.Controls
{
    public class RoundPin : IConnectorPin
    {
        // 15 px, the PDF pin height, fits two columns of 19 rows into the control at its minimum
        // size.
        private Rectangle _boundsRect = new Rectangle(0, 0, 15, 15);

        /// <summary>
        /// Until DisplayPinNr is set, this holds the number the constructor derives.
        /// </summary>
        private string _displayPinNr;
        private string _pinName = string.Empty;
        private string _pinDescription = string.Empty;
        private int _value;

        private Color _activeColor = Color.LimeGreen;
        private Color _inactiveColor = Color.White;
        private Color _activeFontColor = Color.Black;
        private Color _inactiveFontColor = Color.Black;

        /// <summary>
        /// index is zero-based, so pin 0 shows "1".
        /// </summary>
        public RoundPin(int index)
        {
            _displayPinNr = (index + 1).ToString();
        }

        public string DisplayPinNr
        {
            get
            {
                return _displayPinNr;
            }
            set
            {
                _displayPinNr = value;
            }
        }

        public string PinName
        {
            get
            {
                return _pinName;
            }
            set
            {
                _pinName = value;
            }
        }

        public string PinDescription
        {
            get
            {
                return _pinDescription;
            }
            set
            {
                _pinDescription = value;
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public Rectangle BoundsRect
        {
            get
            {
                return _boundsRect;
            }
        }

        public void SetColors(Color activeColor, Color inactiveColor)
        {
            _activeColor = activeColor;
            _inactiveColor = inactiveColor;
        }

        public void SetFontColors(Color activeColor, Color inactiveColor)
        {
            _activeFontColor = activeColor;
            _inactiveFontColor = inactiveColor;
        }

        public void SetLocation(int x, int y)
        {
            // Only the position changes; the 15×15 size stays.
            _boundsRect.Location = new Point(x, y);
        }

        public void DrawPin(Graphics graphics)
        {
            // Any nonzero value counts as active, not just 1: SetPort writes only 0 or 1, but
            // SetPinsValue can write anything.
            bool active = _value != 0;

            // A fresh set of brushes, font and format is made on each call and disposed when the
            // block ends.
            using (SolidBrush brush = new SolidBrush(active ? _activeColor : _inactiveColor))
            using (SolidBrush fontBrush = new SolidBrush(active ? _activeFontColor : _inactiveFontColor))
            using (Font font = new Font(FontFamily.GenericSansSerif, 5.5f))
            using (StringFormat format = new StringFormat())
            {
                graphics.FillEllipse(brush, _boundsRect);
                // The outline is drawn after the fill so the fill does not cover it.
                graphics.DrawEllipse(Pens.Black, _boundsRect);

                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                graphics.DrawString(_displayPinNr, font, fontBrush, _boundsRect, format);
            }
        }

        public void DrawPdfPin(XGraphics xGraphics, XRect rect)
        {
            bool active = _value != 0;
            // The System.Drawing colour passes through its ARGB integer, so its alpha carries
            // over.
            XColor color = XColor.FromArgb((active ? _activeColor : _inactiveColor).ToArgb());
            XColor fontColor = XColor.FromArgb((active ? _activeFontColor : _inactiveFontColor).ToArgb());

            xGraphics.DrawEllipse(XPens.Black, new XSolidBrush(color), rect);
            xGraphics.DrawString(_displayPinNr, new XFont("Arial", 6), new XSolidBrush(fontColor), rect, XStringFormats.Center);
        }

        public void DrawPdfPinName(XGraphics xGraphics, XRect rect, int offset)
        {
            // Name "TXD" with description "Transmit" gives "TXD - Transmit"; a null or empty
            // description leaves the name alone.
            string text = _pinName;
            if (!string.IsNullOrEmpty(_pinDescription))
            {
                text += " - " + _pinDescription;
            }

            // XRect is a struct, so this moves only the local copy, not the caller's rect.
            rect.Offset(offset, 0);
            // Left of the panel the text ends at the moved rect's right edge, right of it the
            // text starts at its left edge.
            xGraphics.DrawString(text, new XFont("Arial", 7), XBrushes.Black, rect, offset < 0 ? XStringFormats.CenterRight : XStringFormats.CenterLeft);
        }
    }
}
