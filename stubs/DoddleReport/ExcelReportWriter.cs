// Stand-in for DoddleReport.OpenXml (not served by the package registry): writes the report as an .xlsx
// workbook through DocumentFormat.OpenXml, a header row of the field names and one row per item.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DoddleReport.OpenXml
{
    public class ExcelReportWriter : IReportWriter
    {
        public void WriteReport(Report report, Stream destination)
        {
            using (var document = SpreadsheetDocument.Create(destination, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                var sheetData = new SheetData();
                worksheetPart.Worksheet = new Worksheet(sheetData);
                workbookPart.Workbook.AppendChild(new Sheets()).AppendChild(new Sheet
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Report"
                });

                var fields = report.Source.Fields;
                sheetData.AppendChild(new Row(fields.Select(f => TextCell(f.Name))));
                foreach (var item in report.Source.Items)
                {
                    sheetData.AppendChild(new Row(fields.Select(f => ValueCell(f.GetValue(item, null)))));
                }
            }
        }

        private static Cell TextCell(string text)
        {
            return new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(text ?? string.Empty)) };
        }

        private static Cell ValueCell(object value)
        {
            if (value is int || value is long || value is short || value is decimal || value is double || value is float)
            {
                return new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)) };
            }
            if (value is DateTime)
            {
                return TextCell(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return TextCell(value == null ? null : value.ToString());
        }
    }
}
