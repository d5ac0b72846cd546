/*
 * Pairs a user-defined function name with its definition text. Both stay settable after
 * construction.
 */
namespace CreateDB
{
    public class UDFunction
    {
        private string _funcName;
        private string _funcDef;

        public string FuncName
        {
            get
            {
                return _funcName;
            }
            set
            {
                _funcName = value;
            }
        }

        public string FuncDef
        {
            get
            {
                return _funcDef;
            }
            set
            {
                _funcDef = value;
            }
        }

        /// <summary>
        /// Stores both arguments as given; null or empty values are not rejected.
        /// </summary>
        public UDFunction(string szName, string szFuncDef)
        {
            FuncName = szName;
            FuncDef = szFuncDef;
        }
    }
}
