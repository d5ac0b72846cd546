/*
 * Manages the quiet-hour schedules linked to one site, group, project or kiosk. The base class
 * reads schedule ids from a link table, loads each Schedule, and keeps removed schedules in a
 * pending-delete list. SaveSchedules then rewrites the link rows and deletes the pending schedules
 * in a single transaction. Each sealed subclass supplies the link table name, the id column and a
 * permission check. Every database method requires an already opened connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using CS_Utility_Lib.Database;

using serverlib.Users.Roles;
using serverlib.Kiosks;

namespace serverlib.Scheduling.QuietHours
{
	public abstract class QuietHoursBase : ICollection<Schedule>
	{
		/// <summary>
		/// The id of the site, group, project or kiosk that the link table rows refer to.
		/// </summary>
		protected readonly int LinkId;

		private List<Schedule> Schedules;
		/// <summary>
		/// Schedules removed since the last load or save. Their rows are deleted on SaveSchedules,
		/// and Add takes a schedule back out of this list.
		/// </summary>
		private List<Schedule> DeletedSchedules;

		/// <summary>
		/// These names are placed into query text with string.Format.
		/// </summary>
		protected abstract string LinkTableName { get; }
		protected abstract string LinkTableIdName { get; }

		internal QuietHoursBase(int linkId, IDbConnection dbc)
		{
			if (dbc == null)
				throw new ArgumentNullException("dbc");
			if (dbc.State != ConnectionState.Open)
				throw new ArgumentException("Database connection must be opened.", "dbc");
			this.LinkId = linkId;
			this.Schedules = new List<Schedule>();
			this.DeletedSchedules = new List<Schedule>();
			// Loading happens here, which is before the subclass constructor runs its permission
			// check.
			this.LoadSchedules(dbc);
		}

		public void LoadSchedules(IDbConnection dbc)
		{
			if (dbc == null)
				throw new ArgumentNullException("dbc");
			if (dbc.State != ConnectionState.Open)
				throw new ArgumentException("Database connection must be opened.", "dbc");
			// Clearing both lists discards any unsaved additions and removals.
			this.Schedules.Clear();
			this.DeletedSchedules.Clear();
			string query = string.Format("SELECT schedule_id FROM {0} WHERE {1} = {2}", LinkTableName, LinkTableIdName, LinkId);
			using (DataTable tbl = Utils.GetDataTable(query, dbc))
			{
				foreach (DataRow row in tbl.Rows)
				{
					// The schedule_id column is read as text and parsed as a Guid.
					Schedule s = new Schedule(new Guid(row[0].ToString()));
					s.Load(dbc);
					Schedules.Add(s);
				}
			}
		}

		public void SaveSchedules(IDbConnection dbc)
		{
			if (dbc == null)
				throw new ArgumentNullException("dbc");
			if (dbc.State != ConnectionState.Open)
				throw new ArgumentException("Database connection must be opened.", "dbc");
			using (IDbTransaction trans = dbc.BeginTransaction())
			{
				// All link rows are deleted and then re-inserted from Schedules, so afterwards the
				// link table matches the in-memory list exactly.
				string qry = string.Format("DELETE FROM {0} WHERE {1} = {2}",
					this.LinkTableName,
					this.LinkTableIdName,
					this.LinkId);
				Utils.ExecuteNonQuery(qry, trans);
				foreach (Schedule s in this.Schedules)
				{
					// The schedule row is saved before the link row that points to it is inserted.
					s.Save(trans);
					qry = String.Format("INSERT INTO {0} ({1}, schedule_id) VALUES({2}, '{3}')",
						this.LinkTableName,
						this.LinkTableIdName,
						this.LinkId,
						s.ID
						);
					Utils.ExecuteNonQuery(qry, trans);
					// A schedule that is still in the list is dropped from the pending deletes, so
					// it is not deleted right after being linked again.
					for (int i = this.DeletedSchedules.Count - 1; i >= 0; --i)
					{
						Schedule ss = this.DeletedSchedules[i];
						if (ss.ID == s.ID)
							this.DeletedSchedules.RemoveAt(i);
					}
				}
				foreach (Schedule s in this.DeletedSchedules)
				{
					s.Delete(trans);
				}
				// The pending list is emptied only after every delete has run, and the commit
				// comes last.
				this.DeletedSchedules.Clear();
				trans.Commit();
			}
		}

		public int Count
		{
			get { return this.Schedules.Count; }
		}

		public void Add(Schedule item)
		{
			// Add replaces any schedule with the same ID and cancels a pending delete for it. For
			// example, adding schedule A twice leaves a single entry.
			for (int i = Schedules.Count - 1; i >= 0; --i)
			{
				Schedule s = Schedules[i];
				if (s.ID == item.ID)
					Schedules.RemoveAt(i);
			}
			for (int i = DeletedSchedules.Count - 1; i >= 0; --i)
			{
				Schedule s = DeletedSchedules[i];
				if (s.ID == item.ID)
					DeletedSchedules.RemoveAt(i);
			}
			Schedules.Add(item);
		}

		/// <summary>
		/// Always returns true and queues the item for deletion, whether or not it was in the list.
		/// </summary>
		public bool Remove(Schedule item)
		{
			for (int i = Schedules.Count - 1; i >= 0; --i)
			{
				Schedule s = Schedules[i];
				if (s.ID == item.ID)
					Schedules.RemoveAt(i);
			}
			for (int i = DeletedSchedules.Count - 1; i >= 0; --i)
			{
				Schedule s = DeletedSchedules[i];
				if (s.ID == item.ID)
					DeletedSchedules.RemoveAt(i);
			}
			DeletedSchedules.Add(item);
			return true;
		}

		public void Clear()
		{
			// Each Remove takes the first schedule out by ID, so the count drops each time and the
			// loop ends. Every cleared schedule is queued for deletion.
			while (Schedules.Count > 0)
			{
				Remove(Schedules[0]);
			}
		}

		public int IndexOf(Guid Id)
		{
			for (int i = 0; i < Schedules.Count; ++i)
			{
				if (Schedules[i].ID == Id) return i;
			}
			return -1;
		}

		public Schedule this[Guid Id]
		{
			// The getter returns null for an unknown id, and the setter does nothing for one.
			get { int idx = this.IndexOf(Id); return idx < 0 ? null : this[idx]; }
			set { int idx = this.IndexOf(Id); if (idx >= 0) this[idx] = value; }
		}

		public Schedule this[int Idx]
		{
			get { return this.Schedules[Idx]; }
			set { this.Schedules[Idx] = value; }
		}

		/// <summary>
		/// Returns true as soon as any schedule matches the current time.
		/// </summary>
		public bool CheckDateTime()
		{
			foreach (Schedule s in this)
			{
				if (s.CheckDateTime())
					return true;
			}
			return false;
		}

		public bool CheckDateTime(DateTime timeToCheck)
		{
			foreach (Schedule s in this)
			{
				if (s.CheckDateTime(timeToCheck))
					return true;
			}
			return false;
		}

		#region ICollection<Schedule> Members

		/// <summary>
		/// Matches by schedule ID, not by object reference.
		/// </summary>
		bool ICollection<Schedule>.Contains(Schedule item)
		{
			foreach (Schedule s in Schedules)
			{
				if (s.ID == item.ID)
					return true;
			}
			return false;
		}

		void ICollection<Schedule>.CopyTo(Schedule[] array, int arrayIndex)
		{
			this.Schedules.CopyTo(array, arrayIndex);
		}

		#endregion

		#region IEnumerable<Schedule> Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast routes this call to the generic enumerator over Schedules.
			return ((ICollection<Schedule>)this).GetEnumerator();
		}

		IEnumerator<Schedule> IEnumerable<Schedule>.GetEnumerator()
		{
			return Schedules.GetEnumerator();
		}

		#endregion

		#region ICollection<Schedule> Members


		bool ICollection<Schedule>.IsReadOnly
		{
			get { return ((ICollection<Schedule>)this.Schedules).IsReadOnly; }
		}

		#endregion
	}

	public sealed class SiteQuietHours : QuietHoursBase
	{
		protected override string LinkTableName
		{
			get { return "tbl_quiet_hours_site"; }
		}

		protected override string LinkTableIdName
		{
			get { return "site_id"; }
		}

		public int SiteId
		{
			get { return base.LinkId; }
		}

		public SiteQuietHours(UserToken ut, int siteId, IDbConnection dbc)
			: base(siteId, dbc)
		{
			// Requires site-level failure-alert edit rights. The schedules are already loaded by
			// the time this check runs.
			if (!ut.DoesTokenAllow(RolePerms.EditFailureAlertsSite, siteId, RoleAccessType.Site))
				throw new TokenPermissionException(RolePerms.EditFailureAlertsSite);
		}
	}

	public sealed class GroupQuietHours : QuietHoursBase
	{
		protected override string LinkTableName
		{
			get { return "tbl_quiet_hours_group"; }
		}

		protected override string LinkTableIdName
		{
			get { return "group_id"; }
		}

		public int ProjectId
		{
			get { return base.LinkId; }
		}

		public GroupQuietHours(UserToken ut, int groupId, IDbConnection dbc)
			: base(groupId, dbc)
		{
			// Checked with group-level access on the group id.
			if (!ut.DoesTokenAllow(RolePerms.EditFailureAlertsGroup, groupId, RoleAccessType.Group))
				throw new TokenPermissionException(RolePerms.EditFailureAlertsGroup);
		}
	}

	public sealed class ProjectQuietHours : QuietHoursBase
	{
		protected override string LinkTableName
		{
			get { return "tbl_quiet_hours_project"; }
		}

		protected override string LinkTableIdName
		{
			get { return "project_id"; }
		}

		public int ProjectId
		{
			get { return base.LinkId; }
		}

		public ProjectQuietHours(UserToken ut, int projectId, IDbConnection dbc)
			: base(projectId, dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.EditFailureMgr, projectId, RoleAccessType.Project))
				throw new TokenPermissionException(RolePerms.EditFailureMgr);
		}
	}

	public sealed class KioskQuietHours : QuietHoursBase
	{
		protected override string LinkTableName
		{
			get { return "tbl_quiet_hours_kiosk"; }
		}

		protected override string LinkTableIdName
		{
			get { return "kiosk_id"; }
		}

		public int KioskId
		{
			get { return base.LinkId; }
		}

		public KioskQuietHours(UserToken ut, int kioskId, IDbConnection dbc)
			: base(kioskId, dbc)
		{
			// Kiosk rights are checked against the project that owns the kiosk, looked up through
			// the same connection.
			if (!ut.DoesTokenAllow(RolePerms.EditFailureMgr, Projects.UtilityFunctions.GetProjectIdFromKioskId(kioskId, dbc), RoleAccessType.Project))
				throw new TokenPermissionException(RolePerms.EditFailureMgr);
		}
	}

}
