/*
 * Shows an AlbeRex on a WinForms form and checks the pin layout and colours, using pin bounds and
 * pixels of a bitmap the control draws into. Show adds the control to a form, shows it, and lets
 * pending window messages run before the control is captured. FillOf reads one pixel inside a
 * pin's circle.
 */
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace CYNOTEC.Controls.AlbeRex.Tests
{
    public class DisplayTests
    {
        private static Bitmap Show(AlbeRex rex)
        {
            using (Form form = new Form())
            {
                form.Controls.Add(rex);
                form.Show();
                // This runs the queued messages from showing the form before the control is
                // captured.
                Application.DoEvents();

                Bitmap bitmap = new Bitmap(rex.Width, rex.Height);
                // FillOf relies on the bitmap sharing the control's coordinates, in which
                // BoundsRect is given.
                rex.DrawToBitmap(bitmap, new Rectangle(Point.Empty, rex.Size));
                return bitmap;
            }
        }

        // The pin's fill is read midway between the top of its circle and its centred number.
        private static Color FillOf(Bitmap bitmap, IConnectorPin pin)
        {
            Rectangle bounds = pin.BoundsRect;
            // For bounds at (x, y) with a width of 15, this reads the pixel at (x + 7, y + 3).
            return bitmap.GetPixel(bounds.X + bounds.Width / 2, bounds.Y + 3);
        }

        [Fact]
        public void ShowsShellAndPinsInTwoColumns()
        {
            AlbeRex rex = new AlbeRex();
            Bitmap bitmap = Show(rex);
            IConnectorPin[] pins = rex.Pins;

            // Pins 0 to 17 share pin 0's column, and pins 18 to 36 share pin 18's.
            for (int i = 1; i < 37; i++)
            {
                Assert.Equal(pins[i < 18 ? 0 : 18].BoundsRect.X, pins[i].BoundsRect.X);
            }
            Assert.True(pins[0].BoundsRect.Right < pins[18].BoundsRect.X);
            // The left column sits half a row step lower than the right one.
            int rowStep = pins[19].BoundsRect.Y - pins[18].BoundsRect.Y;
            Assert.Equal(rowStep, pins[1].BoundsRect.Y - pins[0].BoundsRect.Y);
            // The range allows one pixel either way for rounding of half a step.
            Assert.InRange(pins[0].BoundsRect.Y - pins[18].BoundsRect.Y, rowStep / 2 - 1, rowStep / 2 + 1);
            // Pin 36 lies below the left column's last pin, so the right column holds one pin
            // more: 19 against 18.
            Assert.True(pins[36].BoundsRect.Y > pins[17].BoundsRect.Y);

            Point betweenColumns = new Point((pins[9].BoundsRect.Right + pins[27].BoundsRect.X) / 2, pins[9].BoundsRect.Y);
            // The gap between the columns, at pin 9's height, shows the MintCream shell.
            Assert.Equal(Color.MintCream.ToArgb(), bitmap.GetPixel(betweenColumns.X, betweenColumns.Y).ToArgb());
            // A pin with no assignment is drawn inactive, in white.
            Assert.Equal(Color.White.ToArgb(), FillOf(bitmap, pins[9]).ToArgb());
        }

        [Fact]
        public void PinsShowTheirStateAndColours()
        {
            AlbeRex rex = new AlbeRex();
            PinGroup port = new PinGroup(3);
            rex.AssignPin(3, "4", "OUT2", port, 2);
            rex.AssignPin(4, "5", "OUT3", port, 3);
            rex.SetPinColors(5, Color.Red, Color.Blue);
            // 4 is binary 100, so OUT2 at bit 2 turns lime green and OUT3 at bit 3 stays white.
            // Pin 5, in no port, shows its new inactive colour, blue.
            rex.SetPort(3, 4);

            Bitmap bitmap = Show(rex);
            Assert.Equal(Color.LimeGreen.ToArgb(), FillOf(bitmap, rex.Pins[3]).ToArgb());
            Assert.Equal(Color.White.ToArgb(), FillOf(bitmap, rex.Pins[4]).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), FillOf(bitmap, rex.Pins[5]).ToArgb());
        }
    }
}
