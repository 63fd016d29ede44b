/*
 * Builds an Excel workbook in memory with EPPlus from any sequence, using reflection over T's
 * public instance properties for the columns. It returns a rewound MemoryStream that the caller
 * owns and must dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using OfficeOpenXml;

namespace Melvanex.Infrastructure.Export
{
    /// <summary>
    /// Writes rows to a one-sheet .xlsx: a header of the public property names (or their [DisplayName]), then one row per item;
    /// a list is written as its items joined by commas.
    /// </summary>
    public class ExportDataEngine : IExportDataEngine
    {
        public Stream Export<T>(IEnumerable<T> rows, string sheetName)
        {
            // Columns follow the order reflection returns, which .NET does not promise to be
            // declaration order.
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
                        var value = properties[column].GetValue(item);
                        // Strings are IEnumerable of char, so they are excluded to keep them
                        // whole. For example, a List<int> {1, 2} becomes "1, 2", and a null value
                        // leaves the cell empty.
                        cell.Value = value is IEnumerable list && !(value is string) ? string.Join(", ", list.Cast<object>()) : value;
                        // Tests the stored cell value, so a DateTime inside a joined list gets no
                        // date format.
                        if (cell.Value is DateTime)
                            cell.Style.Numberformat.Format = "yyyy-mm-dd hh:mm";
                    }
                    row++;
                }

                package.SaveAs(stream);
            }

            // Rewinds after SaveAs so the reader starts at the first byte; the stream outlives the
            // package disposed above.
            stream.Position = 0;
            return stream;
        }
    }
}
