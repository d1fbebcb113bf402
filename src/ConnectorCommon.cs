/*
 * Holds the names, remarks, fixed-size pin array and port list that a connector control keeps, and
 * draws the parts of its picture that don't depend on the pin layout. Pins are assigned by index
 * and can be joined to a PinGroup, which enters the group list the first time one of its pins is
 * assigned. SetPort then writes each bit of a value to the pins of every group with that port
 * number. The PDF helpers put the designator, connector name and board name below the connector
 * rect, and the remarks near the foot of the page rect.
 */
using System.Collections.Generic;
using System.Drawing;

using PdfSharp.Drawing;

namespace CYNOTEC.Controls
{
    /// <summary>
    /// The state and the drawing that every connector control shares: names, remarks, pins and
    /// their ports.
    /// </summary>
    public class ConnectorCommon
    {
        /// <summary>
        /// The array starts with null slots. AssignPin and the Set methods dereference them, so
        /// each slot must hold a pin before those are called; an index outside 0 to pinCount-1
        /// throws.
        /// </summary>
        private readonly IConnectorPin[] _pins;
        /// <summary>
        /// Groups stay in the order they first joined. Contains compares references, so two
        /// PinGroup objects with the same port number are both kept.
        /// </summary>
        private readonly PinGroupCollection _pinGroups = new PinGroupCollection();

        private string _boardName;
        private string _connectorName;
        private string _designator;
        private string[] _remarks;

        /// <summary>
        /// This is the height of each text line, used both for the description lines and for the
        /// remarks.
        /// </summary>
        private readonly double _lineHeight = 12;

        public ConnectorCommon(int pinCount, string connectorName, string designator)
        {
            _pins = new IConnectorPin[pinCount];
            _connectorName = connectorName;
            _designator = designator;
        }

        public string BoardName
        {
            get
            {
                return _boardName;
            }
            set
            {
                _boardName = value;
            }
        }

        public string ConnectorName
        {
            get
            {
                return _connectorName;
            }
            set
            {
                _connectorName = value;
            }
        }

        public string Designator
        {
            get
            {
                return _designator;
            }
            set
            {
                _designator = value;
            }
        }

        public string[] Remarks
        {
            get
            {
                return _remarks;
            }
            set
            {
                _remarks = value;
            }
        }

        public PinGroupCollection PinGroups
        {
            get { return _pinGroups; }
        }

        public IConnectorPin[] Pins
        {
            get
            {
                return _pins;
            }
        }

        /// <summary>
        /// indexInGroup becomes the pin's bit number in SetPort. A pin already at that index in the
        /// group is replaced. Reassigning a pin leaves it in any group it joined before.
        /// </summary>
        public void AssignPin(int pinIndex, string displayPinNr, string pinName, string pinDescription, PinGroup group, int indexInGroup)
        {
            IConnectorPin pin = _pins[pinIndex];
            pin.DisplayPinNr = displayPinNr;
            pin.PinName = pinName;
            pin.PinDescription = pinDescription;

            // Without a group the pin belongs to no port.
            if (group == null)
            {
                return;
            }

            group.Pins[indexInGroup] = pin;
            // The check keeps each group in the list once, however many of its pins are assigned.
            if (!_pinGroups.Contains(group))
            {
                _pinGroups.Add(group);
            }
        }

        public void SetPinsValue(int value)
        {
            foreach (IConnectorPin pin in _pins)
            {
                pin.Value = value;
            }
        }

        /// <summary>
        /// Worked example: value 6 is binary 110, so the pins at bits 0, 1 and 2 get 0, 1 and 1. A
        /// port with no group changes nothing, and pins in other ports or in none keep their
        /// values. A negative value shifts in sign bits, so -1 sets every bit to 1.
        /// </summary>
        public void SetPort(int port, int value)
        {
            foreach (PinGroup group in _pinGroups)
            {
                if (group.Port != port)
                {
                    continue;
                }

                foreach (KeyValuePair<int, IConnectorPin> entry in group.Pins)
                {
                    // The & 1 keeps only that bit, so every value written here is 0 or 1.
                    entry.Value.Value = (value >> entry.Key) & 1;
                }
            }
        }

        public void SetPinDescription(int pinIndex, string pinDescription)
        {
            _pins[pinIndex].PinDescription = pinDescription;
        }

        public void SetPinColors(int pinIndex, Color activeColor, Color inactiveColor)
        {
            _pins[pinIndex].SetColors(activeColor, inactiveColor);
        }

        public void SetPinFontColors(int pinIndex, Color activeColor, Color inactiveColor)
        {
            _pins[pinIndex].SetFontColors(activeColor, inactiveColor);
        }

        public void DrawConnectorPanel(Graphics graphics, ref Rectangle rect)
        {
            graphics.FillRectangle(Brushes.Silver, rect);
        }

        public void DrawPdfConnectorPanel(XGraphics xGraphics, ref XRect rect)
        {
            xGraphics.DrawRectangle(new XPen(XColors.Black, 0.5), XBrushes.Silver, rect);
        }

        /// <summary>
        /// The lines start 10 units below connRect, each centred in a 12-high box. Order is
        /// designator, connector name, board name. A null or empty name is skipped without leaving
        /// a gap.
        /// </summary>
        public void DrawPdfDescription(XGraphics xGraphics, XRect connRect)
        {
            XFont font = new XFont("Arial", 10);
            XRect lineRect = new XRect(connRect.X, connRect.Bottom + 10, connRect.Width, _lineHeight);

            foreach (string line in new string[] { _designator, _connectorName, _boardName })
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                xGraphics.DrawString(line, font, XBrushes.Black, lineRect, XStringFormats.Center);
                lineRect.Y += _lineHeight;
            }
        }

        /// <summary>
        /// Worked example: for two remarks and a rect whose bottom is 842, the first box starts at
        /// 842 - 40 - 24 = 778 and the second at 790. Both are inset 40 from each side. With null
        /// remarks nothing is drawn.
        /// </summary>
        public void DrawPdfRemarks(XGraphics xGraphics, XRect rect)
        {
            if (_remarks == null)
            {
                return;
            }

            XFont font = new XFont("Arial", 8);
            // The last remark ends 40 units above the foot of rect.
            XRect lineRect = new XRect(rect.Left + 40, rect.Bottom - 40 - _remarks.Length * _lineHeight, rect.Width - 80, _lineHeight);

            foreach (string remark in _remarks)
            {
                xGraphics.DrawString(remark, font, XBrushes.Black, lineRect, XStringFormats.CenterLeft);
                lineRect.Y += _lineHeight;
            }
        }
    }
}
