/*
 * Lets a connector draw itself into a given rectangle of a PDFsharp page.
 */
using PdfSharp.Drawing;

namespace CYNOTEC.Controls
{
    public interface IPdfConnector
    {
        void DrawPdfConnector(XGraphics xGraphics, XRect rect);
    }
}
