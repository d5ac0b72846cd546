/*
 * Ends the current HTTP request with a plain-text body that starts with an OK or ERR line,
 * followed by an optional payload. Every ReturnSuccess overload turns its value into a string and
 * passes it to the string overload. Tables are converted to a classic ADO recordset and serialized
 * as XML, and XML documents are saved as text first. Both final writers log the body at the
 * response-data debug level and then call Response.End. CleanupSession separately tears down the
 * global connection and the session.
 */
using System;
using System.Text;
using System.Web;
using System.Data;
using System.Xml;
using ADODB;
using BRIRONO.CS_Utility_Lib.IO;

namespace SELVITEC
{
   public static class EndResponse
   {
      public const string FailureString = "ERR\r\n";
      public const string SuccessString = "OK\r\n";

      public static void ReturnError()
      {
         ReturnError(String.Empty);
      }

      public static void ReturnError(string strMessage)
      {
         // Outside a web request there is nothing to write, so the call does nothing.
         if (System.Web.HttpContext.Current == null) { return; }

         string strOutputMessage = FailureString + strMessage;

         Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.ResponseData, "Response data:\r\n\r\n" + strOutputMessage);

         System.Web.HttpContext.Current.Response.ContentType = "text/html";
         System.Web.HttpContext.Current.Response.Write(strOutputMessage);
         // Response.End stops further processing of the request, so code after this call does not
         // run in the normal path.
         System.Web.HttpContext.Current.Response.End();
      }

      public static void ReturnSuccess()
      {
         EndResponse.ReturnSuccess(String.Empty);
      }

      public static void ReturnSuccess(int iReturnValue)
      {
         EndResponse.ReturnSuccess(iReturnValue.ToString());
      }

      public static void ReturnSuccess(bool bReturnValue)
      {
         EndResponse.ReturnSuccess(bReturnValue.ToString());
      }

      public static void ReturnSuccess(DataTable dtReturnValue)
      {
         Recordset rst = null;
         Exception e = null;
         try
         {
            // On a failed conversion, ReturnError ends the response, so the success write below is
            // not reached.
            if (!Globals.UtilityFunctions.ADOFunctions.DataTableToADORecordset(dtReturnValue, out rst, out e))
            {
               if (e == null)
               {
                  EndResponse.ReturnError("Failed to convert return data to classic ADO.");
               }
               else
               {
                  EndResponse.ReturnError("Failed to convert return data to classic ADO.\r\n\r\nDetails:\r\n\r\n" + e.ToString());
               }
            }
            EndResponse.ReturnSuccess(Globals.UtilityFunctions.ADOFunctions.ADORecordsetToXml(rst));
         }
         finally
         {
            e = null;

            // rst is still null if conversion never produced one; the empty catch absorbs that as
            // well as any close error.
            try { rst.Close(); }
            catch (Exception) { }

            rst = null;
         }
      }

      public static void ReturnSuccess(XmlDocument xdoc)
      {
         using (EncodedStringWriter sw = new EncodedStringWriter(Encoding.UTF8))
         {
            xdoc.Save(sw);
            string data = sw.ToString();
            EndResponse.ReturnSuccess(data);
         }
      }

      public static void ReturnSuccess(string strMessage)
      {
         if (System.Web.HttpContext.Current == null) { return; }

         string strOutputMessage = SuccessString + strMessage;

         Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.ResponseData, "Response data:\r\n\r\n" + strOutputMessage);

         System.Web.HttpContext.Current.Response.ContentType = "text/html";
         System.Web.HttpContext.Current.Response.Write(strOutputMessage);
         System.Web.HttpContext.Current.Response.End();
      }

      public static void CleanupSession()
      {
         // Each step has its own try, so one failure does not skip the later steps. For example,
         // an already-null connection or a missing context does not stop the others.
         try { Globals.GlobalDBConn.Close(); }
         catch (Exception) { }

         try { Globals.GlobalDBConn.Dispose(); }
         catch (Exception) { }

         try { Globals.GlobalDBConn = null; }
         catch (Exception) { }

         try { System.Web.HttpContext.Current.Items["SELVITEC_RequestID"] = null; }
         catch (Exception) { }

         try { System.Web.HttpContext.Current.Session.Abandon(); }
         catch (Exception) { }
      }
   }
}
