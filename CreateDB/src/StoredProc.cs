/*
 * Pairs a stored procedure name with its definition text. Both stay settable after construction.
 */
namespace CreateDB
{
    public class StoredProc
    {
        private string _procName;
        private string _procDef;

        public string ProcName
        {
            get
            {
                return _procName;
            }
            set
            {
                _procName = value;
            }
        }

        public string ProcDef
        {
            get
            {
                return _procDef;
            }
            set
            {
                _procDef = value;
            }
        }

        /// <summary>
        /// Stores both arguments as given; null or empty values are not rejected.
        /// </summary>
        public StoredProc(string szName, string szProcDef)
        {
            ProcName = szName;
            ProcDef = szProcDef;
        }
    }
}
