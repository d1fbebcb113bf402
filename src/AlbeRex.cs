/*
 * A WinForms user control that draws a 37-pin two-column connector on screen and into a PDF page.
 * The pin array, connector metadata and the shared panel, description and remark drawing all live
 * in a ConnectorCommon instance, and the IConnector members forward to it. The constructor creates
 * that instance and then fills each pin slot with a RoundPin. OnPaint draws the panel, then the
 * body outline, the screws and the pins. Pin positions are computed on the first paint and reused
 * afterwards. The PDF path lays out a fixed-size box inside the given rectangle and works out the
 * pin positions again on every call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell;
using PdfSharp.Drawing;

namespace CYNOTEC.Controls.AlbeRex
{
    [ProvideToolboxControl("CYNOTEC", false)]
    public partial class AlbeRex : UserControl, IConnector, IPdfConnector
    {
        /// <summary>
        /// Set after SetPinsLocation has run once. Nothing shown clears it, so every later paint
        /// reuses the first layout.
        /// </summary>
        private bool _locationInitialized;
        /// <summary>
        /// Owns the pins and the connector texts. It must exist before InitPins runs, because
        /// InitPins writes into its Pins array.
        /// </summary>
        private ConnectorCommon _connectorCommon;

        /// <summary>
        /// With _pinNumRowMax at 19, the left column gets indexes 0 to 17 (18 pins) and the right
        /// column gets indexes 18 to 36 (19 pins).
        /// </summary>
        private readonly int _pinCount = 37;
        /// <summary>
        /// Side length of each square pin in the PDF, used for both the width and the height of
        /// pinRect.
        /// </summary>
        private readonly double _pinPdfHeight = 15f;
        /// <summary>
        /// Row count of the longer right column. Both layouts split the height into this many pin
        /// slots plus one more gap.
        /// </summary>
        private readonly int _pinNumRowMax = 19;

        /// <summary>
        /// Outline pen width for the on-screen body. The body rectangle is also shrunk by twice
        /// this value on every side.
        /// </summary>
        private int _connectorPenWidth = 2;
        /// <summary>
        /// Width and height of each corner arc in both the screen and the PDF outline.
        /// </summary>
        private int _cornerRadius = 20;

        public AlbeRex()
        {
            InitializeComponent();

            // Must come before InitPins, which fills this object's Pins array.
            _connectorCommon = new ConnectorCommon(_pinCount, "37pin D-Sub female connector", "St1");
            InitPins();
        }

        /// <summary>
        /// Gives every slot a RoundPin that carries its zero-based index. SetPinsLocation later
        /// reads Pins[0].BoundsRect for the pin size.
        /// </summary>
        private void InitPins()
        {
            for (int i = 0; i < _pinCount; i++)
            {
                _connectorCommon.Pins[i] = new RoundPin(i);
            }
        }

        #region IConnector Members
        public string BoardName
        {
            get
            {
                return _connectorCommon.BoardName;
            }
            set
            {
                _connectorCommon.BoardName = value;
            }
        }

        public string ConnectorName
        {
            get
            {
                return _connectorCommon.ConnectorName;
            }
            set
            {
                _connectorCommon.ConnectorName = value;
            }
        }

        public string Designator
        {
            get
            {
                return _connectorCommon.Designator;
            }
            set
            {
                _connectorCommon.Designator = value;
            }
        }

        public string[] Remarks
        {
            get
            {
                return _connectorCommon.Remarks;
            }
            set
            {
                _connectorCommon.Remarks = value;
            }
        }

        public PinGroupCollection PinGroups
        {
            get { return _connectorCommon.PinGroups; }
        }

        public IConnectorPin[] Pins
        {
            get
            {
                return _connectorCommon.Pins;
            }
        }

        public void AssignPin(int pinIndex, string displayPinNr, string pinName, string pinDescription, PinGroup group, int indexInGroup)
        {
            _connectorCommon.AssignPin(pinIndex, displayPinNr, pinName, pinDescription, group, indexInGroup);
        }

        /// <summary>
        /// Same as the other overload, but with an empty description.
        /// </summary>
        public void AssignPin(int pinIndex, string displayPinNr, string pinName, PinGroup group, int indexInGroup)
        {
            _connectorCommon.AssignPin(pinIndex, displayPinNr, pinName, string.Empty, group, indexInGroup);
        }

        public void SetPinsValue(int pinValue)
        {
            _connectorCommon.SetPinsValue(pinValue);
        }

        public void SetPinDescription(int pinIndex, string pinDescription)
        {
            _connectorCommon.SetPinDescription(pinIndex, pinDescription);
        }

        public void SetPinColors(int pinIndex, Color activeColor, Color inactiveColor)
        {
            _connectorCommon.SetPinColors(pinIndex, activeColor, inactiveColor);
        }

        public void SetPinFontColors(int pinIndex, Color activeColor, Color inactiveColor)
        {
            _connectorCommon.SetPinFontColors(pinIndex, activeColor, inactiveColor);
        }

        public void SetPort(int port, int value)
        {
            _connectorCommon.SetPort(port, value);
            // Invalidate queues a repaint so the new port value shows in the pins.
            base.Invalidate();
        }
        #endregion

        #region Visual part
        private void SetPinsLocation(ref Rectangle rect)
        {
            if (_locationInitialized)
            {
                return;
            }

            int pinHeight = _connectorCommon.Pins[0].BoundsRect.Height;
            // The width left after two pin widths is split into three equal gaps: left margin,
            // between the columns, and right margin, plus one pixel. For example, a 62-pixel-wide
            // body with 14-pixel pins gives (62-28)/3+1 = 12.
            int horOffset = ((rect.Width - 2 * pinHeight) / 3) + 1;
            int rowUnit;

            int columnLeft = rect.Left + horOffset;
            int columnRight = rect.Right - horOffset - pinHeight;
            int rowYCoord;
            int rowYCoordFirst;
            // top to bottom
            rowUnit = ((rect.Height - 14 - _pinNumRowMax * pinHeight) / (_pinNumRowMax + 1));
            rowYCoord = rect.Y + rowUnit + 7;
            // The left column starts half a slot lower, so its 18 pins sit between the right
            // column's 19. With rowUnit 6 and 14-pixel pins, that is 10 pixels down.
            rowYCoordFirst = rowYCoord + (rowUnit + pinHeight) / 2;

            // Pins 1 - 18
            for (int i = 0; i < _pinNumRowMax - 1; i++)
            {
                _connectorCommon.Pins[i].SetLocation(columnLeft, rowYCoordFirst);
                rowYCoordFirst += rowUnit + pinHeight;
            }

            // Pins 19 - 37
            for (int i = _pinNumRowMax - 1; i < _pinCount; i++)
            {
                _connectorCommon.Pins[i].SetLocation(columnRight, rowYCoord);
                rowYCoord += rowUnit + pinHeight;
            }

            _locationInitialized = true;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Nothing is drawn for widths under 10 pixels.
            if (Width < 10)
            {
                return;
            }

            // Passed by ref, so whatever DrawConnectorPanel leaves in rect is what DrawConnector,
            // and through it DrawScrews, receives. The panel is painted first so everything else
            // lands on top.
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            DrawConnectorBase(e.Graphics, ref rect);
            DrawConnector(e.Graphics, ref rect);
        }

        private void DrawConnectorBase(Graphics graphics, ref Rectangle rect)
        {
            _connectorCommon.DrawConnectorPanel(graphics, ref rect);
        }

        private void DrawConnector(Graphics graphics, ref Rectangle rect)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // At the default 80x486 size this gives (4, 30, 70, 426). After the inflate by -4 on
            // each side it becomes (8, 34, 62, 418).
            Rectangle connRect = new Rectangle(4, 30, rect.Width - 10, rect.Height - 60);
            connRect = Rectangle.Inflate(connRect, -2 * _connectorPenWidth, -2 * _connectorPenWidth);

            // Pins must be located before they are drawn. Outline, screws and pins are painted in
            // that order, so the pins end up on top.
            SetPinsLocation(ref connRect);
            DrawConnectorBounds(graphics, ref connRect);
            // The screws use the full control rectangle, not the pin body, so they sit in the
            // strips above and below it.
            DrawScrews(graphics, ref rect);

            foreach (IConnectorPin pin in _connectorCommon.Pins)
            {
                pin.DrawPin(graphics);
            }
        }

        private void DrawScrews(Graphics graphics, ref Rectangle rect)
        {
            RectangleF screwRect = new RectangleF();
            screwRect.Width = 24f;
            screwRect.Height = 24f;
            // Centers the 24x24 screw horizontally, shifted one pixel left, 8 pixels below the
            // top. A width of 80 gives X = -1 + 28 = 27.
            screwRect.X = rect.X - 1 + (rect.Width - 24f) / 2.0f;
            screwRect.Y = rect.Y + 8.0f;
            new Screw(graphics, screwRect).DrawScrew();

            // Mirrors the top screw, 8 pixels above the bottom edge.
            screwRect.Y = rect.Bottom - 8.0f - 24f;
            new Screw(graphics, screwRect).DrawScrew();
        }

        private void DrawConnectorBounds(Graphics graphics, ref Rectangle rect)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // The left arcs are inset 15 units from the top and bottom and sweep 75 degrees,
                // while the right arcs sweep 105. The left side therefore comes out 30 units
                // shorter than the right, and the top and bottom edges slant, giving a tapered
                // outline.
                path.AddArc(rect.X, rect.Y + 15, _cornerRadius, _cornerRadius, 180.0F, 75.0F);
                path.AddArc(rect.X + rect.Width - _cornerRadius, rect.Y, _cornerRadius, _cornerRadius, 255.0F, 105.0F);
                path.AddArc(rect.X + rect.Width - _cornerRadius, rect.Y + rect.Height - _cornerRadius, _cornerRadius, _cornerRadius, 0.0F, 105.0F);
                path.AddArc(rect.X, rect.Y + rect.Height - 15 - _cornerRadius, _cornerRadius, _cornerRadius, 105.0F, 75.0F);
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(Color.MintCream))
                {
                    // Filled first, then stroked with the blue pen, so the full outline stays
                    // visible over the fill.
                    graphics.FillPath(brush, path);
                    
                    using (Pen pen = new Pen(Color.Blue, _connectorPenWidth))
                    {
                        graphics.DrawPath(pen, path);
                    }
                }
            }
        }
        #endregion
        #region Pdf

        public void DrawPdfConnector(XGraphics xGraphics, XRect rect)
        {
            XRect connRect = new XRect();
            // The PDF body size is fixed and does not follow the rect. It is centered horizontally
            // and placed 20 units below rect's top.
            connRect.Width = 100;           //particularly width
            connRect.Height = 520;          //Heigth related to number of pins
            connRect.X = rect.Left + (rect.Width - connRect.Width) / 2;
            connRect.Y = rect.Top + 20;

            DrawPdfConnectorPanel(xGraphics, connRect);

            DrawPdfScrews(xGraphics, connRect);

            XRect pinsRect = new XRect(connRect.Location, connRect.Size);
            // Insets 20 on the left and right and 50 on the top and bottom. The 100x520 box
            // becomes 60x420, which leaves room for the screws.
            pinsRect.Inflate(-20, -50);

            DrawPdfConnectorBounds(xGraphics, pinsRect);
            DrawPdfPins(xGraphics, pinsRect);

            DrawPdfDescription(xGraphics, connRect);
            // Remarks get the whole outer rect, not the connector box.
            DrawPdfRemarks(xGraphics, rect);
        }

        private void DrawPdfConnectorPanel(XGraphics xGraphics, XRect connRect)
        {
            _connectorCommon.DrawPdfConnectorPanel(xGraphics, ref connRect);
        }

        private void DrawPdfDescription(XGraphics xGraphics, XRect connRect)
        {
            _connectorCommon.DrawPdfDescription(xGraphics, connRect);            
        }

        private void DrawPdfRemarks(XGraphics xGraphics, XRect rect)
        {
            _connectorCommon.DrawPdfRemarks(xGraphics, rect);
        }

        private void DrawPdfConnectorBounds(XGraphics xGraphics, XRect rect)
        {
            // Same arc geometry as the screen outline. DrawPath with both a pen and a brush fills
            // and strokes in one call.
            XGraphicsPath path = new XGraphicsPath();
            path.AddArc(rect.X, rect.Y + 15, _cornerRadius, _cornerRadius, 180.0F, 75.0F);
            path.AddArc(rect.X + rect.Width - _cornerRadius, rect.Y, _cornerRadius, _cornerRadius, 255.0F, 105.0F);
            path.AddArc(rect.X + rect.Width - _cornerRadius, rect.Y + rect.Height - _cornerRadius, _cornerRadius, _cornerRadius, 0.0F, 105.0F);
            path.AddArc(rect.X, rect.Y + rect.Height - 15 - _cornerRadius, _cornerRadius, _cornerRadius, 105.0F, 75.0F);
            path.CloseFigure();
            xGraphics.DrawPath(XPens.Blue, XBrushes.MintCream, path);
        }

        private void DrawPdfScrews(XGraphics xGraphics, XRect rect)
        {
            XRect screwRect = new XRect();
            screwRect.Width = 24;
            screwRect.Height = 24;
            // Centered with no one-pixel shift, 15 units from the top and bottom edges.
            screwRect.X = rect.X + (rect.Width - 24) / 2f;
            screwRect.Y = rect.Y + 15;
            new XScrew(xGraphics, screwRect).DrawScrew();

            screwRect.Y = rect.Bottom - 15 - 24;
            new XScrew(xGraphics, screwRect).DrawScrew();
        }

        private void DrawPdfPins(XGraphics xGraphics, XRect rect)
        {
            XRect pinRect = new XRect();
            // Same three-gap split as on screen, but in doubles with no extra unit. For a 60-wide
            // rect: (60-30)/3 = 10, so columnLeft = X+10 and columnRight = X+35.
            double horOffset = (rect.Width - 2 * _pinPdfHeight) / 3;
            double columnLeft = rect.Left + horOffset;
            double columnRight = rect.Right - horOffset - _pinPdfHeight;
            double rowUnit;
            double yRowCoord;
            double yRowCoordFirst;

            // Uses a 3-unit margin instead of 7 and keeps the fraction. A height of 420 gives
            // (420-6-285)/20 = 6.45, so yRowCoord = Y+9.45 and the left column starts at Y+20.175.
            rowUnit = (rect.Height - 6f - _pinNumRowMax * _pinPdfHeight) / (_pinNumRowMax + 1);
            yRowCoord = rect.Y + rowUnit + 3;
            yRowCoordFirst = yRowCoord + (rowUnit + _pinPdfHeight) / 2;

            pinRect.X = columnLeft;
            pinRect.Y = yRowCoordFirst;
            pinRect.Width = _pinPdfHeight;
            pinRect.Height = _pinPdfHeight;
            // Pins 1 - 18
            for (int i = 0; i < _pinNumRowMax - 1; i++)
            {
                _connectorCommon.Pins[i].DrawPdfPin(xGraphics, pinRect);
                // The two columns pass opposite name offsets, -50 here and 50 for the right
                // column.
                _connectorCommon.Pins[i].DrawPdfPinName(xGraphics, pinRect, -50);
                yRowCoordFirst += rowUnit + _pinPdfHeight;
                // Y advances only after drawing, so the first pin of each column sits at its
                // column's starting coordinate.
                pinRect.Y = yRowCoordFirst;
            }

            pinRect.X = columnRight;
            pinRect.Y = yRowCoord;
            // Pins 19 - 37
            for (int i = _pinNumRowMax - 1; i < _pinCount; i++)
            {
                _connectorCommon.Pins[i].DrawPdfPin(xGraphics, pinRect);
                _connectorCommon.Pins[i].DrawPdfPinName(xGraphics, pinRect, 50);
                yRowCoord += rowUnit + _pinPdfHeight;
                pinRect.Y = yRowCoord;
            }
        }
        #endregion
    }
}
