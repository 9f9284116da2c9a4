// Stand-in for the ADO COM library's Recordset: a disconnected recordset that holds the rows
// added to it, with a current record to move through.
using System;
using System.Collections;

namespace ADODB
{
    /// <summary>
    /// Rows of values under named fields, and a current record.
    /// </summary>
    public class Recordset
    {
        private Fields _fields;
        private ArrayList _rows;
        private int _position;

        public Recordset()
        {
            _fields = new Fields(this);
        }

        public Fields Fields
        {
            get { return _fields; }
        }

        internal bool IsOpen
        {
            get { return _rows != null; }
        }

        /// <summary>
        /// Opens the recordset with the fields appended so far and no rows.
        /// </summary>
        public void Open()
        {
            _rows = new ArrayList();
            _position = 0;
        }

        /// <summary>
        /// Adds a record holding those values for those fields, and makes it the current one.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            object[] names = (object[])FieldList;
            object[] values = (object[])Values;
            object[] row = new object[_fields.Count];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = DBNull.Value;
            }
            for (int i = 0; i < names.Length; i++)
            {
                row[_fields[names[i]].Index] = values[i];
            }
            _rows.Add(row);
            _position = _rows.Count - 1;
        }

        public int RecordCount
        {
            get { return _rows.Count; }
        }

        /// <summary>
        /// True when the current position is past the last record.
        /// </summary>
        public bool EOF
        {
            get { return _position >= _rows.Count; }
        }

        public void MoveFirst()
        {
            _position = 0;
        }

        public void MoveNext()
        {
            _position++;
        }

        internal object GetValue(int index)
        {
            if (EOF)
            {
                throw new InvalidOperationException("There is no current record.");
            }
            return ((object[])_rows[_position])[index];
        }
    }
}
