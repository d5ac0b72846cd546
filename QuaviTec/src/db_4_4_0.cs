/*
 * Upgrade step for version 4, 4, 0 that queues one AES-encrypted value into tbl_conf under
 * parameter 'chester', then applies it through PerformUpdate.
 */
using System;
using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    class DB_4_4_0 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_4_0()
            : base(4, 4, 0)
        { }

        #endregion

        #region Methods

        public bool Run()
        {
            // Insert the encrypted license for the backup database into the tbl_conf table.
            string chesterpass = CS_Utility_Lib.EZCrypto.Crypto.AES_Encrypt("{699EF76F-0088-404a-AB93-91545CF62D3E}" + DateTime.Now.ToUniversalTime().ToBinary().ToString() + "||$$||" + DateTime.Now.ToUniversalTime().ToBinary().ToString(), "YOUR_ENCRYPTION_KEY");
            // The plaintext is a fixed GUID plus two UTC binary timestamps joined by '||$$||',
            // each from its own DateTime.Now read. The ciphertext goes through DBFixStr before
            // being wrapped in quotes.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_conf", new string[] { "parameter", "description" }, new string[] { "'chester'", "'" + CreateDB.Callbacks.Database.DBFixStr(chesterpass) + "'" }));

            return PerformUpdate();
        }

        #endregion
    }
}
