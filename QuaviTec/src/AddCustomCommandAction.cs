/*
 * Builds upgrade actions whose work is a single SQL statement. One inserts a shipped tbl_syscmd
 * row for a custom client command. Another rewrites the stored data-structure version in tbl_conf.
 * The enum names each custom migration step, tagged with the tables it touches.
 */
using CreateDB;
using System;

namespace QuaviTec
{

    public class AddCustomCommandAction : RowDataInsertAction
    {
        /// <summary>
        /// Adds a shipped, server-wide client command to tbl_syscmd.
        /// </summary>
        public AddCustomCommandAction(string CommandName, string ScriptFile, CustomCommandMode Mode)
            : base("tbl_syscmd", new string[] { "syscmd_desc", "syscmd_file", "syscmd_command", "isShipped" },
                new string[] { "'" + CommandName + "'", "'" + ScriptFile + "'", "'" + Mode.ToString() + "'", "1" })
        {
        }

        /// <summary>
        /// The private constructor limits instances to the two static fields. Their ToString text
        /// is what lands in syscmd_command.
        /// </summary>
        public class CustomCommandMode
        {
            private string CommandName;
            private CustomCommandMode(string cmdname) { CommandName = cmdname; }

            public override string ToString()
            {
                return this.CommandName;
            }

            public static readonly CustomCommandMode ServiceCommand = new CustomCommandMode("service_cmd");
            public static readonly CustomCommandMode NormalCommand = new CustomCommandMode("cmd");
        }
    }

    public enum CUSTOMACTIONTYPE { 
        //INSERT-ONLY
        [StringValue("kiosk")]
        CAT_400_CREATEDEVICEFORKIOSK,
        [StringValue("tbl_roleperm")]
        CAT_400_CREATETBLROLEPERMSITE1,
        [StringValue("tbl_roleperm")]
        CAT_400_CREATEADMINFORPROJMGMTUSERS,
        [StringValue("tbl_roleperm")]
        CAT_400_CREATENONADMINUSERS,
        [StringValue("tbl_project_release")]
        CAT_400_CREATEPROJECTRELEASEITEMS,

        //INSERT and UPDATE
        [StringValue("tbl_release,tbl_kiosk_release,tbl_release_det,tbl_kiosk")]
        CAT_400_CREATEKIOSKSPECIFICRELEASEITEMS,

        //NO REQUIRE CONFIG
        [StringValue("tbl_user")]
        CAT_400_HASHMD5USERPASS
    }

    public class DataStructuresUpgradeAction : ActionItem
    {
        public DataStructuresUpgradeAction(Version NewDataStructureVersion)
        {
            OpType = OPTYPE.OPTYPE_DATASTRUCTVERSIONCHANGE;
            // Overwrites the description of the ds_version row with the formatted version text.
            SQL = "UPDATE tbl_conf set description = '" + Utils.ProductDSVERSIONString(NewDataStructureVersion) + "' where parameter = 'ds_version'";
        }
    }
}
