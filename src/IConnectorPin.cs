/*
 * One pin as a connector sees it: its shown number, name, description and value, which picks
 * between the active and inactive colours, plus its screen bounds and the calls that place and
 * draw it on screen or in a PDF.
 */
using System.Drawing;

using PdfSharp.Drawing;

namespace CYNOTEC.Controls
{
    public interface IConnectorPin
    {
        string DisplayPinNr { get; set; }
        string PinName { get; set; }
        string PinDescription { get; set; }
        int Value { get; set; }
        Rectangle BoundsRect { get; }

        void SetColors(Color activeColor, Color inactiveColor);
        void SetFontColors(Color activeColor, Color inactiveColor);
        void SetLocation(int x, int y);
        void DrawPin(Graphics graphics);
        void DrawPdfPin(XGraphics xGraphics, XRect rect);
        void DrawPdfPinName(XGraphics xGraphics, XRect rect, int offset);
    }
}
