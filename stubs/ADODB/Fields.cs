// Stand-in for the ADO COM library's Fields: the fields of a Recordset, by position or name.
using System;
using System.Collections;

namespace ADODB
{
    /// <summary>
    /// The fields of a Recordset.
    /// </summary>
    public class Fields
    {
        private Recordset _recordset;
        private ArrayList _fields = new ArrayList();

        internal Fields(Recordset recordset)
        {
            _recordset = recordset;
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        /// <summary>
        /// The field at that position (an int) or of that name (a string).
        /// </summary>
        public Field this[object index]
        {
            get
            {
                if (index is int)
                {
                    return (Field)_fields[(int)index];
                }
                foreach (Field field in _fields)
                {
                    if (string.Equals(field.Name, (string)index, StringComparison.OrdinalIgnoreCase))
                    {
                        return field;
                    }
                }
                throw new IndexOutOfRangeException((string)index);
            }
        }

        /// <summary>
        /// Adds a field; the Recordset must not be open yet.
        /// </summary>
        public void Append(string name, DataTypeEnum type)
        {
            if (_recordset.IsOpen)
            {
                throw new InvalidOperationException("The recordset is open.");
            }
            _fields.Add(new Field(_recordset, _fields.Count, name));
        }
    }
}
