/*
 * Answers one kiosk request per page load. It takes the kiosk platform from the form, then reads
 * and parses the posted XML. It stores the request, command and legacy table in Globals and checks
 * that the command is allowed. Requests with their own Execute run themselves; the switch
 * dispatches the other commands or answers them directly. Any failure other than a thread abort is
 * logged and answered as an error, and the session is cleaned up on every path.
 */
using System;
using System.Threading;
using System.Web;

namespace SELVITEC
{
    /// <summary>
    /// The page kiosks post to (site/default.aspx). The request is a multipart POST whose file part
    /// ClientData holds the Kio XML; further file parts (a screenshot) are named by that XML. The
    /// form value Platform (Windows, Android or iOS) names the kiosk's platform, Windows by default.
    /// Every answer is written by EndResponse: OK or ERR, a line break and the payload.
    /// </summary>
    public class DataTransfer : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        public const string ClientDataFile = "ClientData";

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                ClientPlatforms platform;
                // TryParse ignores case and also accepts numbers such as "7" that name no member,
                // so IsDefined sends those to Windows too; a missing value becomes "" and fails to
                // parse.
                if (!Enum.TryParse(Request["Platform"] ?? String.Empty, true, out platform) || !Enum.IsDefined(typeof(ClientPlatforms), platform))
                {
                    platform = ClientPlatforms.Windows;
                }
                // Set before parsing and dispatch so that code reading it during this request,
                // such as kiosk registration in GetKioskId, sees the posted platform.
                Globals.CurrentClientPlatform = platform;

                String xml = Globals.UtilityFunctions.GetFileAsString(ClientDataFile);
                // An absent or empty ClientData part ends the request here, before anything is
                // parsed or logged.
                if (String.IsNullOrEmpty(xml))
                {
                    EndResponse.ReturnError("No client data was posted.");
                    return;
                }
                Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestData, "Request data:\r\n\r\n" + xml);

                ClientRequestData req = ClientRequestData.Parse(xml);
                // The handlers below take no arguments, so the request reaches them only through
                // these globals; they must be set before the permission check and dispatch.
                Globals.CurrentClientRequest = req;
                Globals.CurrentProc = req.Command;
                Globals.CurrentClientData = req.ToLegacyTable();

                if (!Globals.UtilityFunctions.IsProcAllowed())
                {
                    EndResponse.ReturnError("The server blocks '" + req.Command + "' for this kiosk.");
                    return;
                }
                Globals.UtilityFunctions.UpdateKioskKNOXVersion();

                // Requests that carry their own behaviour run it and skip the switch entirely.
                var executable = req as IExecutableClientRequestData;
                if (executable != null)
                {
                    executable.Execute();
                    return;
                }

                // CurrentProc was copied from req.Command, so the error messages quote the same
                // command the switch tested.
                switch (Globals.CurrentProc)
                {
                    case LORNETIXFunc.version: EndResponse.ReturnSuccess(DllVersionInfo.VersionString); break;
                    case LORNETIXFunc.mon_kiosk_heartbeat: RemoteMonitoring.mon_kiosk_heartbeat(); break;
                    case LORNETIXFunc.mon_kiosk_event_query: RemoteMonitoring.mon_kiosk_event_query(); break;
                    case LORNETIXFunc.mon_kiosk_event_upload:
                    // Normal and urgent event uploads share one handler.
                    case LORNETIXFunc.mon_kiosk_event_urgent_upload: RemoteMonitoring.mon_kiosk_event_upload(); break;
                    case LORNETIXFunc.server_command: ServerCommands.server_command(); break;
                    case LORNETIXFunc.screen_capture: ServerCommands.screen_capture(); break;
                    case LORNETIXFunc.upd_con_list_stdcomp: ContentUpdate.con_list_standard(); break;
                    case LORNETIXFunc.upd_file_audit: ContentUpdate.upd_file_audit(); break;
                    case LORNETIXFunc.upd_file_log: ContentUpdate.upd_file_log(); break;
                    case LORNETIXFunc.upd_con_update_needed: ContentUpdate.upd_con_update_needed(); break;
                    case LORNETIXFunc.upd_con_update_complete: ContentUpdate.upd_con_update_complete(); break;
                    case LORNETIXFunc.upd_get_guid: ContentUpdate.upd_get_guid(); break;
                    // system updates have no releases since 4.0 (tbl_kiosk lost cur_sys_ID): none is needed
                    case LORNETIXFunc.upd_sys_update_needed: EndResponse.ReturnSuccess(false); break;
                    case LORNETIXFunc.upd_sys_update_complete: EndResponse.ReturnSuccess(); break;
                    // per-kiosk custom components (tbl_component_special) are gone since 4.0; kiosk
                    // releases come with the standard list. Both lists are empty.
                    case LORNETIXFunc.upd_sys_list_stdcomp:
                    // Both list commands answer with the same content list, built from
                    // ContentUpdate.GetContentDT.
                    case LORNETIXFunc.upd_con_list_custom: EndResponse.ReturnSuccess(ClientResponseData.GetUpdateListXML(ContentUpdate.GetContentDT())); break;
                    case LORNETIXFunc.stat_save_summary: Statistics.stat_save_summary(); break;
                    case LORNETIXFunc.stat_save_detail: Statistics.stat_save_detail(); break;
                    default: EndResponse.ReturnError("The function '" + req.Command + "' is not served by this server."); break;
                }
            }
            catch (ThreadAbortException)
            {
                // Response.End signals by throwing ThreadAbortException; rethrowing it keeps an
                // already finished answer from being logged and overwritten as an error.
                throw;
            }
            catch (Exception ex)
            {
                // The full exception, with its stack trace, goes only to the debug log; the kiosk
                // receives just the message.
                Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.ResponseData, "Request failed:\r\n\r\n" + ex.ToString());
                EndResponse.ReturnError(ex.Message);
            }
            finally
            {
                // Runs on every path, including the early returns after an error answer.
                EndResponse.CleanupSession();
            }
        }
    }
}
