using PdfSharp.Drawing;

namespace CYNOTEC.Controls
{
    public class XScrew
    {
        private readonly XGraphics _xGraphics;
        private readonly XRect _rect;

        public XScrew(XGraphics xGraphics, XRect rect)
        {
            _xGraphics = xGraphics;
            _rect = rect;
        }

        /// <summary>
        /// Draws a screw head filling the rectangle: an outlined circle with a slot across it.
        /// </summary>
        public void DrawScrew()
        {
            double centerY = _rect.Y + _rect.Height / 2;

            _xGraphics.DrawEllipse(XPens.DimGray, XBrushes.LightGray, _rect);
            _xGraphics.DrawLine(new XPen(XColors.DimGray, 3), _rect.X + 3, centerY, _rect.Right - 3, centerY);
        }
    }
}
