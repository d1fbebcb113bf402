using System.Drawing;

namespace CYNOTEC.Controls
{
    public class Screw
    {
        private readonly Graphics _graphics;
        private readonly RectangleF _rect;

        public Screw(Graphics graphics, RectangleF rect)
        {
            _graphics = graphics;
            _rect = rect;
        }

        /// <summary>
        /// Draws a screw head filling the rectangle: an outlined circle with a slot across it.
        /// </summary>
        public void DrawScrew()
        {
            float centerY = _rect.Y + _rect.Height / 2;

            _graphics.FillEllipse(Brushes.LightGray, _rect);
            _graphics.DrawEllipse(Pens.DimGray, _rect);

            using (Pen slotPen = new Pen(Color.DimGray, 3))
            {
                _graphics.DrawLine(slotPen, _rect.X + 3, centerY, _rect.Right - 3, centerY);
            }
        }
    }
}
