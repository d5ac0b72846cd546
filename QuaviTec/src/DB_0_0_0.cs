/*
 * Passes 0, 0, 0 to the upgrade base class; Run returns PerformUpdate's result.
 */
using System.Windows.Forms; 
 
using CreateDB; 

namespace QuaviTec 
{ 
    class DB_0_0_0 : KWSDBStructUpgradeBase
    {
        public DB_0_0_0() : base(0, 0, 0) { } 
 
        public bool Run() 
        {
            return PerformUpdate(); 
        } 
    } 
}
