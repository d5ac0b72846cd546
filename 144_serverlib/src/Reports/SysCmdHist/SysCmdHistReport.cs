using System;
using System.Data.SqlClient;
using CS_Utility_Lib.Database;
using serverlib.Database;
using System.Data.Odbc;
using serverlib.Users.Roles;

namespace serverlib.Reports.SysCmdHist
{
	public static class SysCmdHistReport
	{
		public static string defStartDate
		{
			get
			{
				System.DateTime Today = System.DateTime.Now;
                System.DateTime Start = Today.AddDays(0.0 - 7.0);
                return Start.ToShortDateString();
			}
		}

		public static string defEndDate
		{
			get
			{
				return System.DateTime.Now.ToShortDateString();
			}
		}
	}
}
