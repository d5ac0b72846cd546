using System;
using System.Data;

namespace serverlib.ContentUpdate.FileAudit
{
    public abstract partial class FileAuditListBase
    {
        /// <summary>
        /// Reads the owner's rows (Filename, client_path, checksum, filelength) of the audit table,
        /// dropping unsaved changes.
        /// </summary>
        protected void Load()
        {
            // Both lists are cleared, so pending deletions are dropped along with pending edits.
            _ItemArray.Clear();
            _DelItemArray.Clear();
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // Columns are read by position below, so the select order must stay id, Filename,
                // client_path, checksum, filelength.
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT " + _EntryIdFieldName + ", Filename, client_path, checksum, filelength FROM "
                    + _DataTableName + " WHERE " + _EntryOwnerIdFieldName + " = ?", _OwnerId))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Null text columns become empty strings and a null length becomes 0.
                        FileAuditEntry fae = new FileAuditEntry(Convert.ToInt32(dr[0]), _OwnerId,
                            dr[1] == DBNull.Value ? string.Empty : Convert.ToString(dr[1]),
                            dr[2] == DBNull.Value ? string.Empty : Convert.ToString(dr[2]),
                            dr[3] == DBNull.Value ? string.Empty : Convert.ToString(dr[3]),
                            dr[4] == DBNull.Value ? 0L : Convert.ToInt64(dr[4]));
                        fae.Parent = this;
                        _ItemArray.Add(fae);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the list in one transaction (removed rows deleted, new ones inserted, changed ones
        /// updated) and reloads it. Callers check permissions first.
        /// </summary>
        protected void Save()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // Deletions run first, all in the same transaction as inserts and updates; if
                    // any statement throws, nothing is committed and the reload is not reached.
                    foreach (FileAuditEntry fae in _DelItemArray)
                        Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM " + _DataTableName + " WHERE " + _EntryIdFieldName + " = ?", fae.EntryId);
                    foreach (FileAuditEntry fae in _ItemArray)
                    {
                        // EntryId 0 marks an entry not yet in the table; its new id is not read
                        // back here.
                        if (fae.EntryId == 0)
                            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO " + _DataTableName + " (" + _EntryOwnerIdFieldName + ", Filename, client_path, checksum, filelength) VALUES (?, ?, ?, ?, ?)",
                                _OwnerId, fae.FileName, fae.ClientDirectory, fae.MD5, fae.FileLength);
                        else if (fae.IsDirty)
                            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE " + _DataTableName + " SET Filename = ?, client_path = ?, checksum = ?, filelength = ? WHERE " + _EntryIdFieldName + " = ?",
                                fae.FileName, fae.ClientDirectory, fae.MD5, fae.FileLength, fae.EntryId);
                    }
                    dbt.Commit();
                }
            }
            // Reloading gives inserted entries their real ids and drops the deletion list.
            Load();
        }

    }
}
