/*
 * Fixed length limits for columns of three tables, grouped as nested static classes named after
 * each table; logon is marked as calculated rather than stored, and role_longdesc carries a far
 * larger limit than the others.
 */
namespace serverlib.Database {
    internal static class DataBaseFieldLengths {
        internal static class tbl_kiosk {
            internal const int phone_num    =  12;
        } // class tbl_kiosk

        internal static class tbl_role {
            internal const int role_name = 50;
            internal const int role_longdesc = 1073741823;
        } // class tbl_role

        internal static class tbl_user {
            internal const int first_name = 30;
            internal const int last_name = 30;
            internal const int logon = 80; // not in database (calculated)
            internal const int password = 20;
            internal const int email_address = 80;
        } // class tbl_user
    } // class DataBaseFieldLengths
}
