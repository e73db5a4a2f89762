// Stand-in for Microsoft.Office.Interop.Excel: opens a workbook read-only through ExcelDataReader
// and offers the members Mohaseb's imports call (Workbooks.Open, Sheets, UsedRange, Cells, Value).
using System.Collections.Generic;
using System.Data;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Empty here; the real Quit closes the Excel process.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        /// <summary>
        /// Only Filename is used; the rest are ignored and all sheets are read into memory before
        /// the file closes.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                Workbook book = new Workbook();
                do
                {
                    DataTable sheet = new DataTable();
                    while (reader.Read())
                    {
                        while (sheet.Columns.Count < reader.FieldCount) sheet.Columns.Add();
                        DataRow row = sheet.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++) row[i] = reader.GetValue(i) ?? System.DBNull.Value;
                        sheet.Rows.Add(row);
                    }
                    book.Sheets.Add(new Worksheet(sheet));
                } while (reader.NextResult());
                return book;
            }
        }
    }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public class Workbook : _Workbook
    {
        public Sheets Sheets { get; } = new Sheets();
        public void Close(object SaveChanges, object Filename, object RouteWorkbook) { }
    }

    // Excel counts sheets from 1
    public class Sheets : List<Worksheet>
    {
        public new object this[int index] { get { return base[index - 1]; } }
    }

    public interface _Worksheet
    {
        Range UsedRange { get; }
        Range Cells { get; }
    }

    public class Worksheet : _Worksheet
    {
        readonly DataTable table;
        public Worksheet(DataTable table) { this.table = table; }
        /// <summary>
        /// Always starts at A1, whereas Excel's UsedRange starts at the first used cell.
        /// </summary>
        public Range UsedRange { get { return new Range(table, 1, 1, table.Rows.Count * table.Columns.Count); } }
        public Range Cells { get { return UsedRange; } }
    }

    // a block of cells; rows and columns count from 1, as in Excel
    public class Range
    {
        readonly DataTable table;
        readonly int row, column;

        public Range(DataTable table, int row, int column, int count)
        {
            this.table = table; this.row = row; this.column = column; Count = count;
        }

        public int Count { get; private set; }
        public Range Rows { get { return new Range(table, row, column, table.Rows.Count - row + 1); } }
        public Range Columns { get { return new Range(table, row, column, table.Columns.Count - column + 1); } }

        public object this[int r, int c] { get { return new Range(table, row + r - 1, column + c - 1, 1); } }

        public object Value
        {
            // Gives only the first cell even for a larger range, where Excel returns a
            // two-dimensional array.
            get
            {
                if (row > table.Rows.Count || column > table.Columns.Count) return null;
                object v = table.Rows[row - 1][column - 1];
                return v == System.DBNull.Value ? null : v;
            }
        }
    }
}
