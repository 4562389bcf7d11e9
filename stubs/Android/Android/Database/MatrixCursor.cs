// Stand-in for Android.Database.MatrixCursor: a cursor over rows held in memory, in the columns it
// was made with.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
    public partial class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames)
        {
            _columns = columnNames;
        }

        public int Count => _rows.Count;

        /// <summary>Adds a row: one value a column, in the cursor's column order.</summary>
        public void AddRow(object[] columnValues)
        {
            if (columnValues.Length != _columns.Length)
            {
                throw new ArgumentException("A row has " + _columns.Length + " values, not " + columnValues.Length);
            }

            _rows.Add(columnValues);
        }

        public bool MoveToNext()
        {
            _position = Math.Min(_position + 1, _rows.Count);
            return _position < _rows.Count;
        }

        public int GetInt(int columnIndex) => (int)GetLong(columnIndex);

        public long GetLong(int columnIndex) => Convert.ToInt64(Value(columnIndex) ?? 0L, CultureInfo.InvariantCulture);

        public string GetString(int columnIndex) => Value(columnIndex) == null ? null : Convert.ToString(Value(columnIndex), CultureInfo.InvariantCulture);

        /// <summary>Lets the rows go; the cursor is then on none.</summary>
        public void Close()
        {
            _rows.Clear();
            _position = -1;
        }

        object Value(int columnIndex)
        {
            if (_position < 0 || _position >= _rows.Count)
            {
                throw new InvalidOperationException("The cursor is not on a row (position " + _position + ")");
            }

            return _rows[_position][columnIndex];
        }
    }
}
