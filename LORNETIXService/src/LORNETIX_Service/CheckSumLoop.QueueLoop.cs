using System;
using System.Data;
using System.Data.Odbc;
using System.IO;

namespace LORNETIX_Service
{
    public partial class CheckSumLoop
    {
        /// <summary>
        /// Works off tbl_chksum_queue: for each queued release item whose file is on the server, the
        /// MD5 hash and length of the file are written to its tbl_release_det row and the queue
        /// row is removed. A file that is not there yet (still uploading) keeps its queue row for a
        /// later pass; an error on one row is logged and the next row is handled.
        /// </summary>
        private void QueueLoop(ref OdbcConnection dbConn)
        {
            if (dbConn == null) { return; }

            DataTable queue = GetQueueItems(ref dbConn);
            if (queue == null || queue.Rows.Count < 1) { return; }

            foreach (DataRow row in queue.Rows)
            {
                if (this.shouldStop) { return; }

                int queueId = Convert.ToInt32(row["chksum_queue_id"]);
                int releaseDetId = Convert.ToInt32(row["release_det_id"]);
                string path = Convert.ToString(row["local_file_path"]);
                try
                {
                    FileInfo fi = new FileInfo(path);
                    if (!fi.Exists) { continue; }

                    string hash = CS_Utility_Lib.EZCrypto.Crypto.MD5_Hash(fi);

                    using (OdbcTransaction dbt = dbConn.BeginTransaction())
                    {
                        using (OdbcCommand cmd = new OdbcCommand("UPDATE tbl_release_det SET checksum = ?, filelength = ? WHERE Change_ID = ?", dbConn, dbt))
                        {
                            cmd.Parameters.Add("checksum", OdbcType.Char, 32).Value = hash;
                            cmd.Parameters.Add("filelength", OdbcType.BigInt).Value = fi.Length;
                            cmd.Parameters.Add("change_id", OdbcType.Int).Value = releaseDetId;
                            cmd.ExecuteNonQuery();
                        }
                        using (OdbcCommand cmd = new OdbcCommand("DELETE FROM tbl_chksum_queue WHERE chksum_queue_id = ?", dbConn, dbt))
                        {
                            cmd.Parameters.Add("chksum_queue_id", OdbcType.Int).Value = queueId;
                            cmd.ExecuteNonQuery();
                        }
                        dbt.Commit();
                    }
                }
                catch (Exception ex)
                {
                    Globals.LogEvent("LORNETIXService", "An error occurred in FENLEMEX.CheckSumLoop.QueueLoop() for queue item " + queueId.ToString() +
                        " ('" + path + "').\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }
    }
}
