/*
 * Collects the schema changes that bring the database to version 4.1.0 and hands them over in one
 * call. Run appends table creations, foreign keys, indexes and column changes to the inherited
 * ActionList, then returns the result of PerformUpdate. The list is ordered so that each foreign
 * key comes after both of its tables: each table is followed by its own keys and indexes, and keys
 * that point to lookup tables created further down are added near the end. The constructor only
 * passes the version numbers to the base class, so Run must be called on the instance for anything
 * to happen.
 */
using System.Windows.Forms;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrade step to schema 4.1.0: adds file audit tables, heartbeat device monitoring tables and
    /// the kiosk journal, and widens tbl_user.logon.
    /// </summary>
    class DB_4_1_0 : KWSDBStructUpgradeBase
    {

        /// <summary>
        /// The three numbers passed to the base constructor are this step's version, 4, 1, 0,
        /// matching the class summary; the constructor does no other setup.
        /// </summary>
        public DB_4_1_0() :
          base(4, 1, 0)
        {
        }


        /// <summary>
        /// Until its last line, Run only appends actions to ActionList. The list is built the same
        /// way on every call, with no engine check like the Utils.IsMSSQL test in DB_4_0_2, so
        /// every engine gets the same actions. Every Add here takes only the action, without the
        /// ITEMFAILURETYPE argument that DB_4_2_0 passes for its index drop. The caller's only
        /// outcome is the bool from PerformUpdate for the whole batch.
        /// </summary>
        public bool Run()
        {

            // The audit tables for groups, kiosks and projects share one layout: file name and
            // client path of any length, a 32-character checksum and the length stored as a
            // double.
            ActionList.Add(new TableCreateAction(new TableDef("tblAudit_Group",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "AuditGroupID", true, "PK_tblAudit_Group_1"  ),
				                                          new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
				                                          new ColumnDef("Filename", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                          new ColumnDef("client_path", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                          new ColumnDef("checksum", COLTYPE.COLTYPE_CHAR, 32, true),
				                                          new ColumnDef("filelength", COLTYPE.COLTYPE_FLOAT, 0, true)
				                                        }
													)
							   ));

                        // Each audit table gets a foreign key to its owner table with both flags
                        // true.
                        ActionList.Add(new FKConstraintAddAction("tblAudit_Group",
                            "FK_tblAudit_Group_tbl_group",
                            "group_id",
                            "tbl_group",
                            "group_id",
                            true,
                            true));




            // The kiosk audit table repeats the group layout; only the key column and the
            // constraint names differ. Its primary key constraint is PK_tblAudit_Kiosk, while the
            // group one ends in _1, so any later step that drops these constraints must use each
            // exact name.
            ActionList.Add(new TableCreateAction(new TableDef("tblAudit_Kiosk",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "AuditKioskID", true, "PK_tblAudit_Kiosk" ),
				                                          new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
				                                          new ColumnDef("Filename", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                          new ColumnDef("client_path", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                          new ColumnDef("checksum", COLTYPE.COLTYPE_CHAR, 32, true),
				                                          new ColumnDef("filelength", COLTYPE.COLTYPE_FLOAT, 0, true)
				                                        }
													)
							   ));

            // This key can only be added after tblAudit_Kiosk is created just above. Because the
            // table is new and has no rows yet, the constraint meets no existing data that could
            // block it. The referenced column kiosk_id must be the name declared in tbl_kiosk.
            ActionList.Add(new FKConstraintAddAction("tblAudit_Kiosk",
                "FK_tblAudit_Kiosk_tbl_kiosk",
                "kiosk_id",
                "tbl_kiosk",
                "kiosk_id",
                true,
                true));


            // The project audit table spells its owner column Project_ID, the same spelling the
            // key below uses on tbl_project. Changing the spelling in one place and not the other
            // would make the two names disagree.
            ActionList.Add(new TableCreateAction(new TableDef("tblAudit_Project",
                                                  new ColumnDef[]
				                                      {
				                                        // Columns for table
				                                        new PriKeyIntColDef( "AuditProjectID", true, "PK_tblAudit_Project" ),
				                                        new ColumnDef("Project_ID", COLTYPE.COLTYPE_INT, 0, false),
				                                        new ColumnDef("Filename", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                        new ColumnDef("client_path", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                        new ColumnDef("checksum", COLTYPE.COLTYPE_CHAR, 32, true),
				                                        new ColumnDef("filelength", COLTYPE.COLTYPE_FLOAT, 0, true)
				                                      }
												  )
                            ));

                        // This is the third audit key. With the two above, every audit row is tied
                        // to exactly one group, kiosk or project through its non-null id column.
                        ActionList.Add(new FKConstraintAddAction("tblAudit_Project",
                "FK_tblAudit_Project_tbl_project",
                "Project_ID",
                "tbl_project",
                "Project_ID",
                true,
                true));
                     
            // hb_wmi_class_id is nullable, so additional info rows may have no WMI class, while
            // hb_property_id is required.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_addlinfo",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_addlinfo_id", true, "PK_tbl_heartbeat_addlinfo" ),
				                              new ColumnDef( "heartbeat_id", COLTYPE.COLTYPE_INT, 0, false ),
                                              new ColumnDef( "hb_wmi_class_id", COLTYPE.COLTYPE_INT, 0, true ),
                                              new ColumnDef( "hb_property_id", COLTYPE.COLTYPE_INT, 0, false ),
                                              new ColumnDef( "value", COLTYPE.COLTYPE_ASTRING, 256, true )                                              
				                            }
										)
                   ));

            // The foreign keys to the lookup tables for property and WMI class are added near the
            // end of the list, because those tables are created further down.
            ActionList.Add( new FKConstraintAddAction( "tbl_heartbeat_addlinfo",
                                        "FK_tbl_heartbeat_addlinfo_tbl_heartbeat",
                                       "heartbeat_id",
                                       "tbl_heartbeat",
                                       "heartbeat_id",
                                       true,
                                       true ) );


            // This indexes heartbeat_id, the column the foreign key above uses. Its name starts
            // with IX_tbl_hbai while the next index starts with IX_hbai, so a later drop step has
            // to use each name exactly as written.
            ActionList.Add( new IndexAddAction( "IX_tbl_hbai_heartbeat_id",
                                                "tbl_heartbeat_addlinfo",
                                                "heartbeat_id" ) );

            // This index covers the nullable hb_wmi_class_id. It is created before the key to
            // tbl_heartbeat_wmi_classname is added further down, because it needs only this column
            // and not the lookup table.
            ActionList.Add( new IndexAddAction( "IX_hbai_wmi_class_id",
                                                "tbl_heartbeat_addlinfo",
                                                "hb_wmi_class_id" ) );


            // A monitored device row belongs to one heartbeat and names its device by id through
            // tbl_heartbeat_mon_devices_name.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_mon_devices",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_mon_dev_id", true, "PK_tbl_heartbeat_mon_devices" ),
				                              new ColumnDef( "heartbeat_id", COLTYPE.COLTYPE_INT, 0, false ),
                                              new ColumnDef( "hb_dev_name_id", COLTYPE.COLTYPE_INT, 0, false ),                                              
                                              new ColumnDef( "device_status", COLTYPE.COLTYPE_INT, 0, true )
				                            }
										)
                   ) );

            // Monitored device rows reference tbl_heartbeat through the required heartbeat_id
            // column, in the same way as the additional info rows above.
            ActionList.Add( new FKConstraintAddAction( "tbl_heartbeat_mon_devices",
                                        "FK_tbl_heartbeat_mon_devices_tbl_heartbeat",
                                       "heartbeat_id",
                                       "tbl_heartbeat",
                                       "heartbeat_id",
                                       true,
                                       true ) );

            // This indexes heartbeat_id for the device table, as IX_tbl_hbai_heartbeat_id does for
            // the additional info table.
            ActionList.Add(new IndexAddAction("IX_hbmd_heartbeat_id",
                                                "tbl_heartbeat_mon_devices",
                                                "heartbeat_id"));




            // This table holds device names referenced by tbl_heartbeat_mon_devices; that foreign
            // key is added once this table exists.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_mon_devices_name",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_dev_name_id", true, "PK_tbl_heartbeat_mon_devices_name" ),
                                              new ColumnDef( "device_name", COLTYPE.COLTYPE_ASTRING, 255, true )                                              
				                            }
										)
                   ) );

            // This overload passes false before the column name, unlike the plain index calls used
            // elsewhere.
            ActionList.Add( new IndexAddAction( "IX_hbdn_device_name",
                                                "tbl_heartbeat_mon_devices_name",
                                                false, "device_name" ) );

            // This table holds the value names that tbl_heartbeat_mon_devices_vals points to. It
            // has to be created before that table, because the values table's foreign keys are
            // added right after it is created.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_mon_devices_valnames",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_mon_dev_valname_id", true, "PK_tbl_heartbeat_mon_devices_valnames" ),
                                              new ColumnDef( "hb_mon_dev_valname", COLTYPE.COLTYPE_ASTRING, 255, true )                                              
				                            }
										)
                   ) );

            // Like IX_hbdn_device_name, this index uses the overload that passes false before the
            // column name.
            ActionList.Add( new IndexAddAction( "IX_hbdvn_hb_mon_dev_valname",
                                                "tbl_heartbeat_mon_devices_valnames",
                                                false, 
                                                "hb_mon_dev_valname" ) );

            // Each value row belongs to one monitored device and names its value through
            // tbl_heartbeat_mon_devices_valnames; both parent tables are created above.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_heartbeat_mon_devices_vals",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_mon_dev_val_id", true, "PK_tbl_heartbeat_mon_devices_vals" ),
				                              new ColumnDef( "hb_mon_dev_id", COLTYPE.COLTYPE_INT, 0, false),
                                              new ColumnDef( "hb_mon_dev_valname_id", COLTYPE.COLTYPE_INT, 0, false),
                                              new ColumnDef( "hb_mon_dev_value", COLTYPE.COLTYPE_ASTRING, 255, true ),
				                            }
										)
                   ));

            // Both parent tables are created above, so these two foreign keys can be added
            // directly.
            ActionList.Add(new FKConstraintAddAction("tbl_heartbeat_mon_devices_vals",
                                        "FK_tbl_heartbeat_mon_devices_vals_tbl_heartbeat_mon_devices",
                                       "hb_mon_dev_id",
                                       "tbl_heartbeat_mon_devices",
                                       "hb_mon_dev_id",
                                       true,
                                       true));

            // This is the second key on the values table. With it, a value row needs both an
            // existing device row and an existing value name, since both id columns are non-null.
            ActionList.Add(new FKConstraintAddAction("tbl_heartbeat_mon_devices_vals",
                                        "FK_tbl_heartbeat_mon_devices_vals_tbl_heartbeat_mon_devices_vns",
                                       "hb_mon_dev_valname_id",
                                       "tbl_heartbeat_mon_devices_valnames",
                                       "hb_mon_dev_valname_id",
                                       true,
                                       true));

            // Only hb_mon_dev_id is indexed on the values table. hb_mon_dev_valname_id, which the
            // key above also uses, gets no index in this step.
            ActionList.Add( new IndexAddAction( "IX_hbmdv_hb_mon_dev_id",
                                                "tbl_heartbeat_mon_devices_vals",
                                                "hb_mon_dev_id" ) );

            // Both name lookups here are non-null at 256 characters and are indexed by name;
            // DB_4_2_0 drops and rebuilds these same indexes.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_propertyname",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_property_id", true, "PK_tbl_heartbeat_propertyname" ),
                                              new ColumnDef( "property_name", COLTYPE.COLTYPE_ASTRING, 256, false )				                              
				                            }
										)
                   ) );

            // This index on property_name uses the three-argument form, not the overload with
            // false that the device and value name indexes use.
            ActionList.Add( new IndexAddAction( "IX_hbpn_property_name",
                                                "tbl_heartbeat_propertyname",
                                                "property_name" ) );


            // The primary key constraint here is named PK_tbl_heartbeat_classname, which does not
            // repeat the full table name. A later step that removes it has to use this exact name.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat_wmi_classname",
                                        new ColumnDef[]
				                            {
				                              // Columns for table
				                              new PriKeyIntColDef( "hb_wmi_class_id", true, "PK_tbl_heartbeat_classname" ),
                                              new ColumnDef( "wmi_class_name", COLTYPE.COLTYPE_ASTRING, 256, false )				                              
				                            }
										)
                   ) );

            // This is the last name index. The foreign keys held back until their lookup tables
            // existed follow it.
            ActionList.Add( new IndexAddAction( "IX_hbcn_wmi_class_name",
                                               "tbl_heartbeat_wmi_classname",
                                               "wmi_class_name" ) );

            // Added here rather than beside its table because tbl_heartbeat_mon_devices_name is
            // created after tbl_heartbeat_mon_devices.
            ActionList.Add( new FKConstraintAddAction( "tbl_heartbeat_mon_devices",
                                                        "FK_tbl_heartbeat_mon_devices_tbl_heartbeat_mon_devices_name",
                                                       "hb_dev_name_id",
                                                        "tbl_heartbeat_mon_devices_name",
                                                       "hb_dev_name_id",
                                                       true,
                                                       true ) );


            // Both lookup tables now exist, so the additional info table can reference them.
            ActionList.Add( new FKConstraintAddAction( "tbl_heartbeat_addlinfo",
                                                        "FK_tbl_heartbeat_addlinfo_tbl_heartbeat_propertyname",
                                                       "hb_property_id",
                                                        "tbl_heartbeat_propertyname",
                                                       "hb_property_id",
                                                       true,
                                                       true ) );

            // hb_wmi_class_id is nullable, so under standard SQL foreign key rules an additional
            // info row with no WMI class is not checked against tbl_heartbeat_wmi_classname.
            // Non-null values must exist in the lookup table.
            ActionList.Add( new FKConstraintAddAction( "tbl_heartbeat_addlinfo",
                                                        "FK_tbl_heartbeat_addlinfo_tbl_heartbeat_wmi_classname",
                                                       "hb_wmi_class_id",
                                                        "tbl_heartbeat_wmi_classname",
                                                       "hb_wmi_class_id",
                                                       true,
                                                       true ) );



            // Needed to add statuschg_email since the earlier update was removed (wasn't initially
            // intended to go out in 4.1).
            ActionList.Add( new ColumnAddAction("tbl_kiosk_email",
                                        new ColumnDef("statuschg_email",
                                                        COLTYPE.COLTYPE_INT,
                                                        0,
                                                        false,
                                                      "0",
                                                      "DF_tbl_kiosk_email_statuschg_email")));
 

            // Added for LORNETIX logging
            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_journal",
                                                  new ColumnDef[]
				                                    {
				                                        // Columns for table
				                                        new PriKeyIntColDef( "kiosk_journal_id", true, "PK_tbl_kiosk_journal" ),
				                                        new ColumnDef( "user_id", COLTYPE.COLTYPE_INT, 0, false),
				                                        new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
				                                        new ColumnDef( "entry_date", COLTYPE.COLTYPE_DATETIME, 0, false),
				                                        new ColumnDef( "entry_summary", COLTYPE.COLTYPE_ASTRING, 50, true),
				                                        new ColumnDef( "entry_text", COLTYPE.COLTYPE_ASTRING, -1,  true),
				                                        new ColumnDef( "is_public", COLTYPE.COLTYPE_BIT, 0, true)
				                                     }
												  )
                            ));
            // Journal entries require both an existing kiosk and an existing user; both foreign
            // keys pass true for the two flags.
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_journal",
                                        "FK_tbl_kiosk_journal_tbl_kiosk",
                                       "kiosk_id",
                                       "tbl_kiosk",
                                       "kiosk_id",
                                       true,
                                       true));
            // This key relies on tbl_user and its user_id column from earlier versions; this step
            // does not create them. The logon change at the end of Run also works on that table.
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_journal",
                                        "FK_tbl_kiosk_journal_tbl_user",
                                       "user_id",
                                       "tbl_user",
                                       "user_id",
                                       true,
                                       true));
            // Indexes on user, kiosk and entry date serve the journal lookups by each of those
            // columns.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_journal_user_id",
                                                "tbl_kiosk_journal",
                                                "user_id"));
            // kiosk_id is indexed as well as constrained, matching the pattern used for the
            // heartbeat tables.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_journal_kiosk_id",
                                                "tbl_kiosk_journal",
                                                "kiosk_id"));
            // entry_date is non-null, so every journal row has a value in this index.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_journal_entry_date",
                                                "tbl_kiosk_journal",
                                                "entry_date"));


            // logon is widened to a non-null 80-character varchar; DB_4_2_0 repeats this change
            // with the index around it dropped and restored.
            ActionList.Add( new ColumnModAction("tbl_user",
                new ColumnDef( "logon",
                COLTYPE.COLTYPE_ASTRING,
                80,
                false )
            ));

            // All actions are added above this return, so any new action for this version must be
            // added before it to be part of the update.
            return PerformUpdate();
        }
    }

}
