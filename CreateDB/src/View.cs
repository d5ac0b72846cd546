/*
 * Pairs a view name with its definition text. Both stay settable after construction.
 */
namespace CreateDB
{
    public class View
    {
        private string _viewName;
        private string _viewDef;

        public string ViewName
        {
            get
            {
                return _viewName;
            }
            set
            {
                _viewName = value;
            }
        }

        public string ViewDef
        {
            get
            {
                return _viewDef;
            }
            set
            {
                _viewDef = value;
            }
        }

        /// <summary>
        /// Stores both arguments as given; null or empty values are not rejected.
        /// </summary>
        public View(string szName, string szViewDef)
        {
            ViewName = szName;
            ViewDef = szViewDef;
        }
    }
}
