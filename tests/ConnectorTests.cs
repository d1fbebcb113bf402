/*
 * Checks an AlbeRex's port logic and its PDF output. One test assigns pins to two ports and checks
 * the values SetPort and SetPinsValue leave. The others draw the connector onto an A4 page with
 * PDFsharp, read the page back with PdfPig, and check the words and where they sit. The assembly
 * attribute makes all tests run one after another.
 */
using System.IO;
using System.Linq;

using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;
using UglyToad.PdfPig.Content;
using Xunit;

// WinForms under Mono wants its controls made and drawn on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYNOTEC.Controls.AlbeRex.Tests
{
    public class ConnectorTests
    {
        [Fact]
        public void SetPortSetsOnlyThatPortsPinsFromTheirBits()
        {
            AlbeRex rex = new AlbeRex();
            PinGroup portA = new PinGroup(1);
            PinGroup portB = new PinGroup(2);
            rex.AssignPin(0, "1", "D0", portA, 0);
            rex.AssignPin(1, "2", "D1", "Data 1", portA, 1);
            rex.AssignPin(2, "3", "D2", portA, 2);
            rex.AssignPin(18, "19", "C0", portB, 0);
            rex.AssignPin(20, "21", "NC", null, 0);

            // Groups appear in the order their first pin was assigned: portA once despite three
            // pins, and nothing for pin 20's null group.
            Assert.Equal(new[] { portA, portB }, rex.PinGroups);

            // 6 is binary 110: D0 gets 0, D1 and D2 get 1, and C0 in port 2 stays 0.
            rex.SetPort(1, 6);
            Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { 0, 1, 2, 18 }.Select(i => rex.Pins[i].Value));

            rex.SetPort(2, 1);
            // SetPort(2, 1) sets C0 to 1. Port 7 has no group, so -1 changes nothing, and pin 20,
            // in no port, stays 0.
            rex.SetPort(7, -1);
            Assert.Equal(new[] { 0, 1, 1, 1, 0 }, new[] { 0, 1, 2, 18, 20 }.Select(i => rex.Pins[i].Value));

            // Unlike SetPort, this reaches every pin, including pins in no group.
            rex.SetPinsValue(1);
            Assert.All(rex.Pins, pin => Assert.Equal(1, pin.Value));
        }

        private static Word[] DrawPdfPage(AlbeRex rex)
        {
            // The font resolver must be in place before drawing creates its fonts.
            GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            PdfDocument document = new PdfDocument();
            PdfPage page = document.AddPage();
            using (XGraphics xGraphics = XGraphics.FromPdfPage(page))
            {
                rex.DrawPdfConnector(xGraphics, new XRect(0, 0, page.Width.Point, page.Height.Point));
            }

            MemoryStream stream = new MemoryStream();
            // false keeps the stream open so ToArray can still read the bytes.
            document.Save(stream, false);
            using (UglyToad.PdfPig.PdfDocument read = UglyToad.PdfPig.PdfDocument.Open(stream.ToArray()))
            {
                // PdfPig numbers pages from 1, and GetWords groups the page's letters into words.
                return read.GetPage(1).GetWords().ToArray();
            }
        }

        [Fact]
        public void PdfPageShowsNamesPinNamesAndRemarks()
        {
            AlbeRex rex = new AlbeRex();
            rex.BoardName = "Mainboard";
            rex.Remarks = new[] { "Checked", "Second" };
            PinGroup port = new PinGroup(1);
            rex.AssignPin(0, "1", "TXD", "Transmit", port, 0);
            rex.AssignPin(20, "21", "RXD", port, 1);
            // Setting the description after assigning the pin gives "RXD - Receive".
            rex.SetPinDescription(20, "Receive");

            Word[] words = DrawPdfPage(rex);
            string text = string.Join(" ", words.Select(w => w.Text));
            // The designator and connector name are the AlbeRex defaults; the board name follows
            // them as the third description line.
            Assert.Contains("St1 37pin D-Sub female connector Mainboard", text);
            Assert.Contains("TXD - Transmit", text);
            Assert.Contains("RXD - Receive", text);
            Assert.Contains("Checked Second", text);

            // The 100-wide panel is centred on the A4 page; names stand beside it, the remarks at
            // the foot of the page.
            double panelLeft = (595 - 100) / 2.0;
            // Pin 0's name ends left of the panel and pin 20's starts right of it.
            Assert.True(words.First(w => w.Text == "Transmit").BoundingBox.Right < panelLeft);
            Assert.True(words.First(w => w.Text == "RXD").BoundingBox.Left > panelLeft + 100);
            // PdfPig measures from the page foot, and DrawPdfRemarks ends the last remark 40 units
            // above it.
            Assert.True(words.First(w => w.Text == "Second").BoundingBox.Bottom < 60);
        }

        [Fact]
        public void PdfPageWithoutBoardNameAndRemarks()
        {
            string text = string.Join(" ", DrawPdfPage(new AlbeRex()).Select(w => w.Text));
            // An empty board name is skipped and null remarks draw nothing, so nothing follows the
            // connector name.
            Assert.EndsWith("37 St1 37pin D-Sub female connector", text);
        }
    }
}
