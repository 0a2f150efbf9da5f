// Missing classes of the AutoCal test report (a .docx the oscilloscope and EEPROM steps fill),
// written from their callers with the Open XML SDK: rows of title / picture / condition added to
// the report's table, and links to result files put into table cells.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Renrano.Shinebus.UI.AutoCal;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

namespace Renrano.Component.Cls
{
    /// <summary>Adds a row a test item to the report's last table (a table is made when it has none).</summary>
    public class AutoTestInsertTable
    {
        /// <summary>Rows of title and picture.</summary>
        public void InsertToTable(string docxPath, List<AutoItemTest> items) => Insert(docxPath, items, false);

        /// <summary>Rows of title, picture and the item's condition.</summary>
        public void InsertToTableWithCondition(string docxPath, List<AutoItemTest> items) => Insert(docxPath, items, true);

        private static void Insert(string docxPath, List<AutoItemTest> items, bool withCondition)
        {
            using (var doc = WordprocessingDocument.Open(docxPath, true))
            {
                var body = doc.MainDocumentPart.Document.Body;
                var table = body.Elements<Table>().LastOrDefault() ?? body.AppendChild(new Table(new TableProperties(new TableBorders(
                    new TopBorder { Val = BorderValues.Single }, new BottomBorder { Val = BorderValues.Single },
                    new LeftBorder { Val = BorderValues.Single }, new RightBorder { Val = BorderValues.Single },
                    new InsideHorizontalBorder { Val = BorderValues.Single }, new InsideVerticalBorder { Val = BorderValues.Single }))));
                foreach (var item in items)
                {
                    var row = new TableRow(TextCell(item.Title), new TableCell(new Paragraph(PictureRun(doc.MainDocumentPart, item.ImagePath))));
                    if (withCondition)
                        row.Append(TextCell(item.Condition));
                    table.Append(row);
                }
                doc.MainDocumentPart.Document.Save();
            }
        }

        private static TableCell TextCell(string text) => new TableCell(new Paragraph(new Run(new Text(text ?? ""))));

        /// <summary>The picture inline, 12 cm wide with its own proportions; an empty run when the file is missing.</summary>
        private static Run PictureRun(MainDocumentPart main, string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath))
                return new Run();
            var part = main.AddImagePart(Path.GetExtension(imagePath).ToLower() == ".png" ? ImagePartType.Png : ImagePartType.Jpeg);
            using (var stream = File.OpenRead(imagePath))
                part.FeedData(stream);
            long cx = 4320000, cy = cx * 3 / 4;
            using (var image = System.Drawing.Image.FromFile(imagePath))
                cy = cx * image.Height / image.Width;
            string id = main.GetIdOfPart(part);
            var picture = new PIC.Picture(
                new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = 0U, Name = Path.GetFileName(imagePath) }, new PIC.NonVisualPictureDrawingProperties()),
                new PIC.BlipFill(new A.Blip { Embed = id }, new A.Stretch(new A.FillRectangle())),
                new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = cx, Cy = cy }), new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
            var inline = new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = (UInt32Value)(uint)(main.ImageParts.Count()), Name = Path.GetFileName(imagePath) },
                new A.Graphic(new A.GraphicData(picture) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }));
            return new Run(new Drawing(inline));
        }
    }

    /// <summary>Puts links to result files into the report's table cells.</summary>
    public static class WordAttachmentInserter
    {
        /// <summary>
        /// Each link goes into table TableIndex, row RowIndex, cell CellIndex of the report (all
        /// counted from 1), as a blue underlined DisplayName; a relative link points beside the
        /// report. Links whose cell does not exist are skipped. The last three numbers are the
        /// first table, row and cell index a link may use.
        /// </summary>
        public static void InsertMultipleHyperlinksIntoCellRelativePathWithColor(string docxPath, List<HyperlinkInfo> links, int firstTable, int firstRow, int firstCell)
        {
            using (var doc = WordprocessingDocument.Open(docxPath, true))
            {
                var main = doc.MainDocumentPart;
                var tables = main.Document.Body.Elements<Table>().ToList();
                foreach (var link in links)
                {
                    if (link.TableIndex < firstTable || link.RowIndex < firstRow || link.CellIndex < firstCell || link.TableIndex > tables.Count)
                        continue;
                    var rows = tables[link.TableIndex - 1].Elements<TableRow>().ToList();
                    if (link.RowIndex > rows.Count)
                        continue;
                    var cells = rows[link.RowIndex - 1].Elements<TableCell>().ToList();
                    if (link.CellIndex > cells.Count)
                        continue;
                    string target = link.IsRelativePath ? Path.GetFileName(link.FileName) : Path.GetFullPath(link.FileName);
                    var relation = main.AddHyperlinkRelationship(new System.Uri(target, link.IsRelativePath ? System.UriKind.Relative : System.UriKind.Absolute), true);
                    cells[link.CellIndex - 1].Append(new Paragraph(new Hyperlink(new Run(
                        new RunProperties(new Color { Val = "0000FF" }, new Underline { Val = UnderlineValues.Single }),
                        new Text(link.DisplayName ?? ""))) { Id = relation.Id }));
                }
                main.Document.Save();
            }
        }
    }
}
