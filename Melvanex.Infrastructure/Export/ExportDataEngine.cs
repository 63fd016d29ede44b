using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using OfficeOpenXml;

namespace Melvanex.Infrastructure.Export
{
    /// <summary>
    /// Writes rows to a one-sheet .xlsx: a header of the public property names (or their [DisplayName]), then one row per item.
    /// </summary>
    public class ExportDataEngine : IExportDataEngine
    {
        public Stream Export<T>(IEnumerable<T> rows, string sheetName)
        {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var stream = new MemoryStream();

            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add(sheetName);
                for (var column = 0; column < properties.Length; column++)
                {
                    sheet.Cells[1, column + 1].Value = properties[column].GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? properties[column].Name;
                }
                sheet.Row(1).Style.Font.Bold = true;

                var row = 2;
                foreach (var item in rows)
                {
                    for (var column = 0; column < properties.Length; column++)
                    {
                        var cell = sheet.Cells[row, column + 1];
                        cell.Value = properties[column].GetValue(item);
                        if (cell.Value is DateTime)
                            cell.Style.Numberformat.Format = "yyyy-mm-dd hh:mm";
                    }
                    row++;
                }

                package.SaveAs(stream);
            }

            stream.Position = 0;
            return stream;
        }
    }
}
