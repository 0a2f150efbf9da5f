/*
 * Stamps the current local date and time in 12 pt Helvetica onto the current page through the
 * writer's direct content, loading the logo only to set the vertical offset.
 */
using Renrano.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;

namespace Blazor_PDF.PDF
{
    public class Page3
    {
       
       
        public static void PageImage(Document pdf, PdfWriter writer)
        {
            string picpath = Service.ProgramDir + "\\Bin\\libs\\RenranoLogo.png";
            Image imagebg = Image.GetInstance(picpath);
            //插入-右下角日期
            string date = "Date:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            float columnx1 = 440;
            // A4 is 842 pt high, so y = 50 minus the logo height; a 20 pt logo puts the text 30 pt
            // above the bottom.
            float columny1 = PageSize.A4.Height - imagebg.ScaledHeight - 730 - 62;
            BaseFont baseFont1 = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
            PdfContentByte PCB = writer.DirectContent;
            PCB.BeginText();
            PCB.SetFontAndSize(baseFont1, 12);
            PCB.SetTextMatrix(columnx1, columny1);
            PCB.ShowText(date);
            PCB.EndText();
            return;
        }
    }
}
