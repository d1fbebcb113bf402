/*
 * Builds one AlbeRex with a board name, two remarks, two four-pin ports and a ground pin, sets
 * port 1 to a bit pattern and recolours the ground pin. With exactly one argument it draws the
 * connector onto one PDF page and saves it under that path. Otherwise it opens a window that holds
 * the control.
 */
using System.Drawing;
using System.Windows.Forms;

using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

namespace CYNOTEC.Controls.AlbeRex.Example
{
    /// <summary>
    /// Shows one AlbeRex in a window or, given a file path, writes it to a PDF page there.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            AlbeRex rex = new AlbeRex();
            rex.BoardName = "IO board 2";
            rex.Remarks = new[] { "Port 1: outputs, port 2: inputs.", "Pin 37 is ground." };

            PinGroup outputs = new PinGroup(1);
            PinGroup inputs = new PinGroup(2);
            for (int i = 0; i < 4; i++)
            {
                // Each pass assigns one output pin with a description, at bit i of port 1, and one
                // input pin without a description, at bit i of port 2; the inputs start at index
                // 18, shown as 19.
                rex.AssignPin(i, (i + 1).ToString(), "OUT" + i, "Relay " + (i + 1), outputs, i);
                rex.AssignPin(18 + i, (19 + i).ToString(), "IN" + i, inputs, i);
            }
            // With a null group, pin 37 joins no port, so SetPort never changes its value.
            rex.AssignPin(36, "37", "GND", null, 0);

            // 5 is binary 101, so OUT0 and OUT2 become active and OUT1 and OUT3 inactive.
            rex.SetPort(1, 5);
            rex.SetPinColors(36, Color.Black, Color.Gold);

            if (args.Length == 1)
            {
                // The resolver is set before any XFont is made, because PDFsharp looks fonts up
                // through it.
                GlobalFontSettings.FontResolver = new FailsafeFontResolver();
                PdfDocument document = new PdfDocument();
                PdfPage page = document.AddPage();
                using (XGraphics xGraphics = XGraphics.FromPdfPage(page))
                {
                    rex.DrawPdfConnector(xGraphics, new XRect(0, 0, page.Width.Point, page.Height.Point));
                }
                document.Save(args[0]);
                return;
            }

            Form form = new Form();
            form.Text = rex.Designator + " " + rex.ConnectorName;
            // Together with the location of 10,10, this leaves a 10-pixel margin around the
            // control.
            form.ClientSize = new Size(rex.Width + 20, rex.Height + 20);
            rex.Location = new Point(10, 10);
            form.Controls.Add(rex);
            Application.Run(form);
        }
    }
}
