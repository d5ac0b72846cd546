using System.Collections.Generic;

namespace Synobex.BO.BusinessNS
{
    /// <summary>
    /// Businesses as BusinessMgmtUIHelper.GetSiteBusinesses lists them.
    /// </summary>
    public class BusinessCollection : List<Business>
    {
    }
}
