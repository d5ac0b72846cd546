using System.Windows.Forms;

namespace CreateDB
{
    /// <summary>
    /// Empty base class with no state and only a parameterless constructor.
    /// </summary>
    class DBActionBase
    {
        public DBActionBase()
        {
            // nothing to see here
        }
    }
}
