// Stand-in for the ADO COM library's Field: a field's name and its value in the current record.
namespace ADODB
{
    /// <summary>
    /// One field of a Recordset.
    /// </summary>
    public class Field
    {
        private Recordset _recordset;
        private int _index;
        private string _name;

        internal Field(Recordset recordset, int index, string name)
        {
            _recordset = recordset;
            _index = index;
            _name = name;
        }

        internal int Index
        {
            get { return _index; }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The field's value in the current record.
        /// </summary>
        public object Value
        {
            get { return _recordset.GetValue(_index); }
        }
    }
}
