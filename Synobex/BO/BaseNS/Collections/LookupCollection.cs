using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Synobex.BO.BaseNS.Collections
{
    /// <summary>
    /// The code / name pairs of one lookup table, in the table's order.
    /// </summary>
    public class LookupCollection : List<KeyValuePair<string, string>>
    {
        /// <summary>
        /// Fills the list with a "Select" entry first (index 0, no value) and then each name with its
        /// code as the value.
        /// </summary>
        public void LoadDropDownList(DropDownList List)
        {
            List.Items.Clear();
            List.Items.Add(new ListItem("-- Select --", string.Empty));
            foreach (KeyValuePair<string, string> item in this)
            {
                List.Items.Add(new ListItem(item.Value, item.Key));
            }
        }
    }
}
