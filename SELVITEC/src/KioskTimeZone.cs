/*
 * Represents one kiosk's time zone and converts timestamps between UTC and kiosk-local time. When
 * the zone is resolved to a TimeZoneInfo, conversions use it, including daylight-saving rules;
 * otherwise they fall back to the fixed minute bias. The Empty instance takes the TimeZoneInfo
 * path even though it is unresolved, and it carries the server's local zone. KioskToUtc first
 * repairs local times that fall in a daylight-saving gap. LookupTimeZoneInfo resolves a name by
 * system Id, then by standard or daylight display name, and can require the current offset to
 * match a bias.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Data;

namespace SELVITEC
{
   public class KioskTimeZone : IComparable<KioskTimeZone>
   {
      public long KioskTimeZoneID;
      public int KioskID;
      public TimeZoneInfo TimeZoneInfo = TimeZoneInfo.Local;
      public string KioskTimeZoneSysID = String.Empty;
      public string KioskTimeZoneDispName = String.Empty;
      /// <summary>
      /// Defaults to the server's current UTC offset in minutes, positive east of UTC. For example,
      /// it is -300 for a server at UTC-5 outside daylight saving, which is the sign UtcToKiosk
      /// adds.
      /// </summary>
      public int KioskTimeZoneBias = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
      public DateTime TimeZoneRecievedTime = DateTime.MinValue;
      public bool TimeZoneResolved = false;

      /// <summary>
      /// Shared default that the conversion methods recognise by reference comparison.
      /// </summary>
      public static readonly KioskTimeZone Empty = new KioskTimeZone();

      public string ToSQLInsertString()
      {
         // Values are spliced into the SQL text, and string fields go through FormatSQLValue. The
         // stored receive time is the current UTC time at the call, not TimeZoneRecievedTime.
         string strSQLInsert = "INSERT INTO tbl_kiosk_timezone (kiosk_id, timezone_sys_id," +
            " timezone_disp_name, timezone_bias, timezone_resolved," +
            " server_time_recvd_utc) VALUES(" +
            this.KioskID.ToString() + ", " +
            Globals.UtilityFunctions.FormatSQLValue(this.KioskTimeZoneSysID, SqlDbType.NVarChar) + ", " +
            Globals.UtilityFunctions.FormatSQLValue(this.KioskTimeZoneDispName, SqlDbType.NVarChar) + ", " +
            this.KioskTimeZoneBias + ", " +
            (this.TimeZoneResolved ? "1" : "0") + ", " +
            Globals.UtilityFunctions.FormatSQLValue(DateTime.UtcNow, SqlDbType.DateTime) +
            ")";
         return strSQLInsert;
      }

      public DateTime UtcToKiosk(DateTime UTCTime)
      {
         // Forcing the Utc kind keeps ConvertTimeFromUtc from rejecting a value marked Local.
         DateTime utcTime = DateTime.SpecifyKind(UTCTime, DateTimeKind.Utc);
         if ((this.TimeZoneResolved && this.TimeZoneInfo != null) || this == KioskTimeZone.Empty)
         {
            utcTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, this.TimeZoneInfo);
         }
         else
         {
            // Fixed-bias fallback: with bias -300, 12:00 UTC becomes 07:00. The result is marked
            // Unspecified because it is no longer UTC.
            utcTime = utcTime.AddMinutes(this.KioskTimeZoneBias);
            utcTime = DateTime.SpecifyKind(utcTime, DateTimeKind.Unspecified);
         }
         return utcTime;
      }

      public DateTime KioskToUtc(DateTime KioskTime)
      {
         // Normalizes the kind and shifts gap times, so ConvertTimeToUtc is not handed an invalid
         // local time, which it would reject.
         DateTime kioskTime = this.TryFixKioskTimestamp(KioskTime);
         if ((this.TimeZoneResolved && this.TimeZoneInfo != null) || this == KioskTimeZone.Empty)
         {
            kioskTime = TimeZoneInfo.ConvertTimeToUtc(kioskTime, this.TimeZoneInfo);
         }
         else
         {
            // Reverse of the UtcToKiosk fallback: with bias -300, 07:00 kiosk time becomes 12:00
            // UTC.
            kioskTime = kioskTime.AddMinutes(-this.KioskTimeZoneBias);
            kioskTime = DateTime.SpecifyKind(kioskTime, DateTimeKind.Utc);
         }
         return kioskTime;
      }

      public DateTime TryFixKioskTimestamp(DateTime KioskTime)
      {
         try
         {
            // clear DateTimeKind to be safe
            DateTime returnTime = DateTime.SpecifyKind(KioskTime, DateTimeKind.Unspecified);

            // dont attempt time fix when not using time zones
            if (!this.TimeZoneResolved || this.TimeZoneInfo == null) { if (this != KioskTimeZone.Empty) { return returnTime; } }

            // valid time
            if (!this.TimeZoneInfo.IsInvalidTime(returnTime)) { return returnTime; }

            // log error
            try
            {
               // The warning is written before the repair, and a logging failure is swallowed so
               // it cannot block the repair.
               string strError = String.Format("An invalid kiosk timestamp was detected; attemtping to fix.\r\n" +
                  "\r\nInvalid Time: {0}\r\n{1}", KioskTime, this.ToString());
               Globals.UtilityFunctions.LogEvent(strError, EventLogEntryType.Warning);
            }
            catch (Exception) { }

            // attempt time fix
            returnTime = returnTime.AddMinutes(-this.TimeZoneInfo.BaseUtcOffset.TotalMinutes);
            // Shifting by the standard offset, treating the result as UTC and converting back
            // lands past the gap. In a zone with base offset -300, the invalid time 02:30 becomes
            // 07:30 UTC and then 03:30 daylight time.
            returnTime = DateTime.SpecifyKind(returnTime, DateTimeKind.Utc);
            returnTime = DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(returnTime, this.TimeZoneInfo),
               DateTimeKind.Unspecified);

            return returnTime;
         }
         catch (Exception)
         {
            // Any failure returns the input unchanged apart from its kind being set to
            // Unspecified.
            return DateTime.SpecifyKind(KioskTime, DateTimeKind.Unspecified);
         }
      }

      public static TimeZoneInfo LookupTimeZoneInfo(string tzName)
      {
         return LookupTimeZoneInfo(tzName, TimeSpan.Zero, false);
      }

      public static TimeZoneInfo LookupTimeZoneInfo(string tzName, TimeSpan tzBias)
      {
         return LookupTimeZoneInfo(tzName, tzBias, true);
      }

      private static TimeZoneInfo LookupTimeZoneInfo(string tzName, TimeSpan tzBias, bool checkBias)
      {
         // A null name throws at once. A name matched by neither Id nor display name throws
         // TimeZoneNotFoundException at the end.
         if (tzName == null) { throw new ArgumentNullException("tzName"); }

         TimeZoneInfo tzInfo = null;

         try
         {
            // lookup time zone by Id
            tzInfo = TimeZoneInfo.FindSystemTimeZoneById(tzName);
         }
         catch (TimeZoneNotFoundException)
         {
            // not found -> set info data to null
            tzInfo = null;
         }

         // if time zone was found by its Id -> proceed to next test
         if (tzInfo != null)
         {
            // time zone was found and we are not checking time bias OR
            // time zone was found and matched bias value
            if (!checkBias || tzInfo.GetUtcOffset(DateTime.Now) == tzBias)
            {
               //found it...
               return tzInfo;
            }
         }

         // loop through a list of available time zones
         ReadOnlyCollection<TimeZoneInfo> tzinfos = TimeZoneInfo.GetSystemTimeZones();
         // Also reached when the Id matched but its current offset differed from the bias. Zones
         // are scanned in system order, and the first whose standard name, or daylight name if it
         // observes DST, equals tzName wins. With a bias, only zones whose current offset equals
         // it are considered.
         foreach (TimeZoneInfo tzinfoLoop in tzinfos)
         {

            // if we are not checking time bias OR
            // if the current loop's time zone matched the passed bias
            if (!checkBias || !(tzinfoLoop.GetUtcOffset(DateTime.Now) != tzBias))
            {

               // if zone matches standard name
               if (tzinfoLoop.StandardName == tzName)
               {
                  //found it
                  return tzinfoLoop;
               }
               // is zone supports DST and zone matches daylight name
               else if (tzinfoLoop.SupportsDaylightSavingTime && tzinfoLoop.DaylightName == tzName)
               {
                  // found it
                  return tzinfoLoop;
               }
            }
         }

         // not found, must throw exception
         throw new TimeZoneNotFoundException("No time zone could be found with a name of '" + tzName + "'.");
      }

      public override string ToString()
      {
         System.Text.StringBuilder SB = new System.Text.StringBuilder();
         SB.AppendLine("Kiosk Id: " + this.KioskID);
         SB.AppendLine("Time Zone Id: " + this.KioskTimeZoneID);
         SB.AppendLine("TimeZoneInfo Id: " + this.KioskTimeZoneSysID ?? String.Empty);
         SB.AppendLine("Time Zone Name: " + this.KioskTimeZoneDispName ?? String.Empty);
         SB.AppendLine("Time Zone Bias: " + this.KioskTimeZoneBias);
         SB.AppendLine("Time Zone Received: " + this.TimeZoneRecievedTime);
         SB.AppendLine("Time Zone Resolved: " + this.TimeZoneResolved);
         return SB.ToString();
      }

      /// <summary>
      /// Orders by bias, then by system Id using the default culture-sensitive string comparison.
      /// Display name, kiosk and resolved state are ignored, so zones with equal bias and Id
      /// compare as equal.
      /// </summary>
      public int CompareTo(KioskTimeZone other)
      {
         int intCompareValue = KioskTimeZoneBias.CompareTo(other.KioskTimeZoneBias);
         if (intCompareValue != 0) { return intCompareValue; }

         intCompareValue = KioskTimeZoneSysID.CompareTo(other.KioskTimeZoneSysID);
         if (intCompareValue != 0) { return intCompareValue; }

         return 0;
      }
   }
}
