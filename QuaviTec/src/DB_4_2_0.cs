using System.Windows.Forms;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrade step to schema 4.2.0: repeats the logon widening with its index dropped and
    /// restored, rebuilds the two heartbeat name indexes and adds name patterns to projects.
    /// </summary>
    class DB_4_2_0 : KWSDBStructUpgradeBase
    {

        public DB_4_2_0() :
          base(4, 2, 0)
        {
        }


        /// <summary>
        /// Each column change here is bracketed by dropping and re-adding its index.
        /// </summary>
        public bool Run()
        {

            // This might not have to be done as the logon is a varchar and the old one
            // was a char. This means even an expansion shouldn't have this problem. Leaving
            // in just for specificity.

            // DID have to do this for NPDB due to the nit pickiness in that 
            // DB engine. SQLServer and MySQL didn't require this however.  I believe this is due
            // to the fact that Microsoft assumed anyone moving to the next biggert size of column
            // wanted to also use the extra space.
            ActionList.Add( new IndexDropAction( "tbl_user", "tbl_user_logon_idx" ), ITEMFAILURETYPE.ALLOWFAIL_NOENGINES );
            
            // The index on logon is dropped just before this, so the column can be changed while
            // nothing depends on it.
            ActionList.Add( new ColumnModAction( "tbl_user",
                new ColumnDef( "logon",
                COLTYPE.COLTYPE_ASTRING,
                80,
                false )
            ) );


            // The index is re-added under the same name so that later steps can still find it.
            ActionList.Add( new IndexAddAction( "tbl_user_logon_idx",
                                    "tbl_user",
                                    "logon" ) );



            // Dropped and re-added under the same name so that both heartbeat name indexes are
            // rebuilt.
            ActionList.Add( new IndexDropAction( "tbl_heartbeat_propertyname",
                                "IX_hbpn_property_name" ) );

            ActionList.Add( new IndexAddAction( "IX_hbpn_property_name",
                                                "tbl_heartbeat_propertyname",
                                                "property_name" ) );

            ActionList.Add( new IndexDropAction( "tbl_heartbeat_wmi_classname",
                                                "IX_hbcn_wmi_class_name" ) );                                              

            ActionList.Add( new IndexAddAction( "IX_hbcn_wmi_class_name",
                                                "tbl_heartbeat_wmi_classname",
                                                "wmi_class_name" ) );

            // Both pattern columns are nullable at 500 characters, so existing projects are left
            // without patterns.
            ActionList.Add (new ColumnAddAction("tbl_project",
                new ColumnDef("kiosk_name_regex",
                COLTYPE.COLTYPE_ASTRING,
                500,
                true)));

            ActionList.Add (new ColumnAddAction("tbl_project",
                new ColumnDef("unit_name_regex",
                COLTYPE.COLTYPE_ASTRING,
                500,
                true)));

            return PerformUpdate();
        }
    }

}
