/*
 * Three kinds of notification table rows: data, header and empty, numbered 0 to 2.
 */
namespace serverlib.Kiosks.Notifications {
    public enum NotifTableRowType {
        DataRow,
        HeaderRow,
        EmptyRow
    } // enum NotifTableRowType
}
