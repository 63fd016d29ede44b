/*
 * Turns a sequence of rows into a readable spreadsheet stream with one named sheet.
 */
using System.Collections.Generic;
using System.IO;

namespace Melvanex.Infrastructure.Export
{
    public interface IExportDataEngine
    {
        Stream Export<T>(IEnumerable<T> rows, string sheetName);
    }
}
