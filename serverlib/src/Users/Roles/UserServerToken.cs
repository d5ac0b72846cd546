using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using CS_Utility_Lib;
using CS_Utility_Lib.EZCrypto;
using CS_Utility_Lib.EnumManager;
using CS_Utility_Lib.Database;
using Utils = CS_Utility_Lib.Database.Utils;
using serverlib.CustomData;
using serverlib.Database;

namespace serverlib.Users.Roles
{
	/// <summary>
	/// A user's identity and the permissions granted to that user.
	/// </summary>
	public class UserToken
	{
		private static readonly UserToken _serviceToken = new UserToken();
		private int	_user_id;
		private int	_default_site_id;
		private string _user_name;
		private string _first_name;
		private string _last_name;
		private bool _can_change_own_password;
		private ArrayList _server_perms;
		private SitePermissionsCollection _Site_Collection;
		private GroupPermissionsCollection _Group_Collection;
		private ProjectPermissionsCollection	_Project_Collection;
		private PermissionsLinking	_permLinks;
		private CustomUserData _user_server_data;

		/// <summary>
		/// A singleton instance of the service user token.
		/// </summary>
		public static UserToken ServiceToken
		{
			get{ return _serviceToken;}
		}

		#region Constructors

		private UserToken() : this(0){}

		internal UserToken(int theUserID) : this(theUserID, null){}

		internal UserToken(int theUserID, IDbConnection dbc)
		{
			bool connIsInternal = false;
			if (dbc == null)
			{
				dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
				dbc.Open();
				connIsInternal = true;
			}
			try
			{
				_user_id = theUserID;
				_permLinks = new PermissionsLinking(dbc);
				LoadUserPerms(dbc);
				if(theUserID == 0) 
				{
					_first_name = string.Empty;
					_last_name = string.Empty;
					_user_name = "SERVICE TOKEN";
					_default_site_id = 0;
					_user_server_data = null;
					if (!_server_perms.Contains(RolePermConversion.GetGuidFromRolePerm(RolePerms.GODBIT)))
					{
						_server_perms.Add(RolePermConversion.GetGuidFromRolePerm(RolePerms.GODBIT));
					}
				}
				else
				{
					LoadUserProperties(dbc);
					_user_server_data = new CustomUserData(theUserID, 0, dbc);
				}
			}
			finally
			{
				if (connIsInternal)
				{
					dbc.Dispose();
				}
			}
		}

		/// <summary>
		/// Creates a new instance of UserToken based on an api key.
		/// </summary>
		/// <param name="szAPIKey">The key for the user that needs to be retrieved.</param>
		public UserToken(string szAPIKey) : this(szAPIKey, (IDbConnection)null){}

		/// <summary>
		/// Creates a new instance of UserToken based on an api key.
		/// </summary>
		/// <param name="szAPIKey">The key for the user that needs to be retrieved.</param>
		public UserToken(string szAPIKey, IDbConnection dbc)
		{
			bool connIsInternal = false;
			if (dbc == null)
			{
				dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
				dbc.Open();
				connIsInternal = true;
			}
			try
			{
				string szSQLStatement = "SELECT tbl_user_api_key.user_id FROM tbl_user_api_key " +
					"INNER JOIN tbl_user ON tbl_user_api_key.user_id = tbl_user.user_id " +
					"WHERE tbl_user.active > 0 AND tbl_user_api_key.api_key = '" + serverlib.Database.UtilityFunctions.SmartFixStr(szAPIKey,false) + "'";

				using(DataTable dt = Utils.GetDataTable(szSQLStatement, dbc))
				{
					if (dt.Rows.Count < 1)
					{
						throw new InvalidCredentialsException();
					}

					int uid = Convert.ToInt32(dt.Rows[0][0]);
					//initialize the object by assigning values to all fields with the row values.
					_user_id = uid;
					_permLinks = new PermissionsLinking(dbc);
					LoadUserPerms(dbc);
					LoadUserProperties(dbc);
					_user_server_data = new CustomUserData(uid, 0, dbc);
				}
			}
			finally
			{
				if (connIsInternal)
				{
					dbc.Dispose();
				}
			}
		}

		/// <summary>
		/// Creates a new instance of UserToken based on a user/password pair.
		/// </summary>
		/// <param name="szLogon">The user name for the user that needs to be retrieved.</param>
		/// <param name="szPass">The password for the user that needs to be retrieved.</param>
		public UserToken(string szLogon, string szPass) : this(szLogon, szPass, null){}

		/// <summary>
		/// Creates a new instance of UserToken based on a user/password pair.
		/// </summary>
		/// <param name="szLogon">The user name for the user that needs to be retrieved.</param>
		/// <param name="szPass">The password for the user that needs to be retrieved.</param>
		public UserToken(string szLogon, string szPass, IDbConnection dbc)
		{
			bool connIsInternal = false;
			if (dbc == null)
			{
				dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
				dbc.Open();
				connIsInternal = true;
			}
			try
			{
				string szSQLStatement = "SELECT user_id, salt, password FROM tbl_user WHERE active > 0 " +
					"AND logon = '" + serverlib.Database.UtilityFunctions.SmartFixStr(szLogon,false) + "'";

				using(DataTable dt = Utils.GetDataTable(szSQLStatement, dbc))
				{
					if (dt.Rows.Count < 1)
					{
						throw new InvalidCredentialsException();
					}
					if (string.Compare(Crypto.MD5_HashA(((string)dt.Rows[0]["salt"]) + szPass),(string)dt.Rows[0]["password"],true) != 0)
					{
						throw new InvalidCredentialsException();
					}

					int uid = Convert.ToInt32(dt.Rows[0]["user_id"]);
					//initialize the object by assigning values to all fields with the row values.
					_user_id = uid;
					_permLinks = new PermissionsLinking(dbc);
					LoadUserPerms(dbc);
					LoadUserProperties(dbc);
					_user_server_data = new CustomUserData(uid,0,dbc);
				}
			}
			finally
			{
				if (connIsInternal)
				{
					dbc.Dispose();
				}
			}
		}

		#endregion

		private void LoadUserProperties()
		{
			using(IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection()) 
			{
				dbc.Open();
				LoadUserProperties(dbc);
			}
		}

		private void LoadUserProperties(IDbConnection dbc)
		{
			string szSQL;

			szSQL = SQLStrings.GetUserTokenUserPropertiesSQL(_user_id);

			using(DataTable dt = Utils.GetDataTable(szSQL, dbc))
			{
				if(dt == null || dt.Rows.Count < 1)
				{
					throw new Exception("No active user exists with the id specified (" + _user_id.ToString() + ")");
				}
				//Stop and throw an error if there's too many matches.
				if(dt.Rows.Count > 1)
				{
					throw new Exception("More than one user exists with the id specified (" + _user_id.ToString() + ")");
				}

				if (dt.Rows[0]["first_name"] != null && dt.Rows[0]["first_name"] != DBNull.Value)
				{
					_first_name = (string)dt.Rows[0]["first_name"];
				}
				else
				{
					_first_name = null;
				}

				if (dt.Rows[0]["last_name"] != null && dt.Rows[0]["last_name"] != DBNull.Value)
				{
					_last_name = (string)dt.Rows[0]["last_name"];
				}
				else
				{
					_last_name = null;
				}

				if (dt.Rows[0]["logon"] != null && dt.Rows[0]["logon"] != DBNull.Value)
				{
					_user_name = (string)dt.Rows[0]["logon"];
				}
				else
				{
					_user_name = null;
				}

				if (dt.Rows[0]["default_site_id"] != null && dt.Rows[0]["default_site_id"] != DBNull.Value)
				{
					_default_site_id = Convert.ToInt32(dt.Rows[0]["default_site_id"]);
				}
				else
				{
					dt.Rows[0]["default_site_id"] = 0;
				}
 
				if (dt.Rows[0]["can_change_own_password"] != null && dt.Rows[0]["can_change_own_password"] != DBNull.Value)
				{
					_can_change_own_password = Convert.ToBoolean(dt.Rows[0]["can_change_own_password"]);
				}
				else
				{
					_can_change_own_password = true;
				}
			}//using
		}

		private void LoadUserPerms()
		{
			using(IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection()) 
			{
				dbc.Open();
				LoadUserPerms(dbc);
			}
		}

		private void LoadUserPerms(IDbConnection dbc)
		{
			//Get the server perms; they're simple.
			_server_perms = new ArrayList(GetServerPerms(dbc));

			//Get the Project Perms list
			_Site_Collection = GetSitePerms(dbc);
			_Group_Collection = GetGroupPerms(dbc);
			_Project_Collection = GetProjectPerms(dbc);
		}

		#region Load Perms

		private string[] GetServerPerms(IDbConnection dbc)
		{
			DataTable dt = null;
			int[] server_members_role_id_list = null;
			ArrayList arTemp = new ArrayList();

			try
			{
				//Start by gathering a list of role id's
				dt = Utils.GetDataTable("SELECT role_id FROM tbl_server_members WHERE user_id = " + _user_id, dbc);
				if(dt == null || dt.Rows.Count < 1)
				{
					return new string[]{};
				}
				//Create the right number of slots
				server_members_role_id_list = new int[dt.Rows.Count];
				
				//Stash the id's
				foreach(DataRow myDR in dt.Rows)
				{
					int row_count = dt.Rows.IndexOf(myDR);
					server_members_role_id_list[row_count] = myDR[0]==null || myDR[0]==DBNull.Value?-1:(int)(myDR[0]);
				}

				dt.Dispose();
				dt=null;

				foreach(int role_id in server_members_role_id_list)
				{
					if(role_id != -1)
					{
						dt = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_perm WHERE role_id = " + role_id, dbc);
					}
					else
					{
						dt = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_server WHERE user_id = " + _user_id, dbc);
					}

					if(dt != null)
					{
						foreach(DataRow dr in dt.Rows)
						{
							if(!arTemp.Contains((string)dr[0]))
							{
								arTemp.Add((string)dr[0]);
							}
						}
					}
				}
				return (string[])(arTemp.ToArray(typeof(string)));
			}
			finally
			{
				if(dt != null)
				{
					try
					{
						dt.Dispose();
					}
					catch(Exception)
					{}
					dt = null;
				}
			}
		}

		private SitePermissionsCollection GetSitePerms(IDbConnection dbc)
		{
			SitePermissionsCollection SiteColTemp = new SitePermissionsCollection();
			DataTable myDataTable = null;

			try
			{
				myDataTable = Utils.GetDataTable("SELECT site_id, role_id FROM tbl_site_members WHERE user_id = " + _user_id, dbc);

				if(myDataTable == null || myDataTable.Rows.Count < 1)
				{
					return SiteColTemp;
				}
				Hashtable myHashTbl = new Hashtable();
				int _Site_ID, _Role_ID;
				//for every site in the collection...
				foreach(DataRow myDR in myDataTable.Rows)
				{
					_Site_ID = (int)myDR["site_id"];
					_Role_ID = (int)(myDR["role_id"]==null || myDR["role_id"]==DBNull.Value?-1:myDR["role_id"]);
					//Add the The Site to the hashtable.
					if(myHashTbl.ContainsKey(_Site_ID))
					{
						((ArrayList)myHashTbl[_Site_ID]).Add(_Role_ID);
					}
					else
					{
						myHashTbl.Add(_Site_ID, new ArrayList(new int[]{_Role_ID}));
					}
				}
				myDataTable.Dispose();
				myDataTable = null;

				//For each permission list.
				ArrayList myArrTemp;
				SitePermissions SitePrivs;
				foreach(int Site_ID in myHashTbl.Keys)
				{
					myArrTemp = (ArrayList)(myHashTbl[Site_ID]);
					foreach(int Role_ID in myArrTemp)
					{
						if(Role_ID != -1)
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_perm WHERE role_id = " + Role_ID, dbc);
						}
						else
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_site WHERE user_id = " + _user_id + " AND " +
								"site_id = " + Site_ID + "" , dbc);
						}

						//if there are any rows
						if(myDataTable != null)
						{
							myArrTemp = new ArrayList();
							foreach(DataRow dr in myDataTable.Rows)
							{
								if(!myArrTemp.Contains((string)dr[0]))
								{
									myArrTemp.Add((string)dr[0]);
								}
							}
							//Load all the values into a site object
							SitePrivs = new SitePermissions(Site_ID, (string[])(myArrTemp.ToArray(typeof(string))));
							//Add the site object into the site collection object.
							SiteColTemp.AddUpdateSite(SitePrivs);
							//Get rid of the temp. site object
							SitePrivs = null;
						}
					}
				}
				return SiteColTemp;
			}
			finally
			{
				if(myDataTable != null)
				{
					try
					{
						myDataTable.Dispose();
					}
					catch(Exception)
					{}
					myDataTable = null;
				}
			}
		}

		private GroupPermissionsCollection GetGroupPerms(IDbConnection dbc)
		{
			GroupPermissionsCollection GrpColTemp = new GroupPermissionsCollection();
			DataTable myDataTable = null;

			try
			{
				myDataTable = Utils.GetDataTable("SELECT group_id, role_id FROM tbl_group_members WHERE user_id = " + _user_id, dbc);
				if(myDataTable == null || myDataTable.Rows.Count < 1)
				{
					return GrpColTemp;
				}
				Hashtable myHashTbl = new Hashtable();
				int _Group_ID, _Role_ID;
				//for every group in the collection...
				foreach(DataRow myDR in myDataTable.Rows)
				{
					_Group_ID = (int)myDR["group_id"];
					_Role_ID = (int)(myDR["role_id"]==null || myDR["role_id"]==DBNull.Value?-1:myDR["role_id"]);
					//Add the The Group to the hashtable.
					if(myHashTbl.ContainsKey(_Group_ID))
					{
						((ArrayList)myHashTbl[_Group_ID]).Add(_Role_ID);
					}
					else
					{
						myHashTbl.Add(_Group_ID, new ArrayList(new int[]{_Role_ID}));
					}
				}
				myDataTable.Dispose();
				myDataTable = null;

				//For each permission list.
				ArrayList myArrTemp;
				GroupPermissions GroupPrivs;
				foreach(int Group_ID in myHashTbl.Keys)
				{
					myArrTemp = (ArrayList)(myHashTbl[Group_ID]);
					foreach(int Role_ID in myArrTemp)
					{
						if(Role_ID != -1)
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_perm WHERE role_id = " + Role_ID, dbc);
						}
						else
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_group WHERE user_id = " + _user_id + " AND " +
								"group_id = " + Group_ID + "" , dbc);
						}

						//if there are any rows
						if(myDataTable != null)
						{
							myArrTemp = new ArrayList();
							foreach(DataRow dr in myDataTable.Rows)
							{
								if(!myArrTemp.Contains((string)dr[0]))
								{
									myArrTemp.Add((string)dr[0]);
								}
							}
							//Load all the values into a group object
							GroupPrivs = new GroupPermissions(Group_ID, (string[])(myArrTemp.ToArray(typeof(string))));
							//Add the group object into the group collection object.
							GrpColTemp.AddUpdateGrp(GroupPrivs);
							//Get rid of the temp. group object
							GroupPrivs = null;
						}
					}
				}
				return GrpColTemp;
			}
			finally
			{
				if(myDataTable != null)
				{
					try
					{
						myDataTable.Dispose();
					}
					catch(Exception)
					{}
				}
			}
		}

		private ProjectPermissionsCollection GetProjectPerms(IDbConnection dbc)
		{
			ProjectPermissionsCollection ProjColTemp = new ProjectPermissionsCollection();
			DataTable myDataTable = null;

			try
			{
				myDataTable = Utils.GetDataTable("SELECT project_id, role_id FROM tbl_project_members WHERE user_id = " + _user_id, dbc);
				if(myDataTable == null || myDataTable.Rows.Count < 1)
				{
					return ProjColTemp;
				}
				Hashtable myHashTbl = new Hashtable();
				int _Proj_ID, _Role_ID;
				//for every project in the collection...
				foreach(DataRow myDR in myDataTable.Rows)
				{
					_Proj_ID = (int)myDR["project_id"];
					_Role_ID = (int)(myDR["role_id"]==null || myDR["role_id"]==DBNull.Value?-1:myDR["role_id"]);
					//Add the The Project to the hashtable.
					if(myHashTbl.ContainsKey(_Proj_ID))
					{
						((ArrayList)myHashTbl[_Proj_ID]).Add(_Role_ID);
					}
					else
					{
						myHashTbl.Add(_Proj_ID, new ArrayList(new int[]{_Role_ID}));
					}
				}
				myDataTable.Dispose();
				myDataTable = null;

				//For each permission list.
				ArrayList myArrTemp;
				ProjectPermissions ProjPrivs;
				foreach(int Proj_ID in myHashTbl.Keys)
				{
					myArrTemp = (ArrayList)(myHashTbl[Proj_ID]);
					foreach(int Role_ID in myArrTemp)
					{
						if(Role_ID != -1)
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_perm WHERE role_id = " + Role_ID, dbc);
						}
						else
						{
							myDataTable = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_project WHERE user_id = " + _user_id + " AND " +
								"project_id = " + Proj_ID + "" , dbc);
						}

						//if there are any rows
						if(myDataTable != null)
						{
							myArrTemp = new ArrayList();
							foreach(DataRow dr in myDataTable.Rows)
							{
								if(!myArrTemp.Contains((string)dr[0]))
								{
									myArrTemp.Add((string)dr[0]);
								}
							}
							//Load all the values into a project object
							ProjPrivs = new ProjectPermissions(Proj_ID, (string[])(myArrTemp.ToArray(typeof(string))));
							//Add the project object into the project collection object.
							ProjColTemp.AddUpdateProj(ProjPrivs);
							//Get rid of the temp. project object
							ProjPrivs = null;
						}
					}
				}
				return ProjColTemp;
			}
			finally
			{
				if(myDataTable != null)
				{
					try
					{
						myDataTable.Dispose();
					}
					catch(Exception)
					{}
				}
			}
		}

		#endregion

		~UserToken()
		{
			_user_name = null;
			_first_name = null;
			_last_name = null;
			_server_perms = null;
			_Site_Collection = null;
			_Project_Collection = null;
			_permLinks = null;
			_user_server_data = null;
		}

		#region Properties
		internal SitePermissionsCollection Sites
		{
			get{ return _Site_Collection;}
		}

		internal GroupPermissionsCollection Groups
		{
			get{ return _Group_Collection;}
		}

		internal ProjectPermissionsCollection Projects
		{
			get{ return _Project_Collection;}
		}

		public string this[string PropertyName]
		{
			get
			{
				if(_user_server_data == null)
				{
					return null;
				}
				if(_user_server_data[PropertyName] == null)
				{
					return null;
				}
				return _user_server_data[PropertyName].Data;
			}
			set
			{
				if(_user_server_data == null)
				{
					return;
				}
				//Put it in the hashtable if neccessary.
				if(_user_server_data[PropertyName] == null)
				{
					//Get the name ID...
					CustomDataNameList myNamesList = new CustomDataNameList(0, CustomDataType.User);
					int NameIndex = myNamesList.IndexOf(PropertyName);
					//If it doesn't use it, then add it...
					if(NameIndex == -1)
					{
						myNamesList.AddName(PropertyName);
						myNamesList.SaveList();
						//And now that it's added, let's get it.
						NameIndex = myNamesList.IndexOf(PropertyName);
						if(NameIndex == -1)
						{
							throw new Exception("Name '" + PropertyName + "' is invalid.  It is not part of the available name list.");
						}
					}
					_user_server_data[PropertyName] = new CustomDataItem(_user_id, myNamesList[NameIndex].NameID, value);
					myNamesList=null;
				}
				else
				{
					//Otherwise, just update it.
					_user_server_data[PropertyName].Data = value;
				}
				//Then save the changes to the database and DataNodes under me.
				_user_server_data.SaveItems(this);
			}
		}

		#region properties

		/// <summary>
		/// The user's ID (DB PK).
		/// </summary>
		public int UserID
		{
			get{return _user_id;}
		}

		/// <summary>
		/// The user's default site's ID (if previously pre-set).
		/// </summary>
		public int DefaultSiteID
		{
			get{return _default_site_id;}
		}
		
		/// <summary>
		/// The unencrypted first name of the user.
		/// </summary>
		public string FirstName
		{
			get{return _first_name;}
		}

		/// <summary>
		/// The unencrypted last name of the user.
		/// </summary>
		public string LastName
		{
			get{return _last_name;}
		}

		/// <summary>
		/// The user login name, or user principal name.
		/// </summary>
		public string UserName
		{
			get{return _user_name;}
		}

		/// <summary>
		/// If the user is allowed to change their own password, this will be true.
		/// </summary>
		public bool CanChangeOwnPassword
		{
			get{return _can_change_own_password;}
		}

		internal string[] ServerPermissions
		{
			get{return (string[])(_server_perms.ToArray(typeof(string)));}
		}

		#endregion

		#endregion

		#region Public Methods



		public bool DoesTokenAllow(RolePerms Permission, int ID, RoleAccessType IDType)
		{
			return DoesTokenAllow(RolePermConversion.GetGuidFromRolePerm(Permission), ID, IDType);
		}

		internal bool DoesTokenAllow(RolePerms Permission, int ID, RoleAccessType IDType, bool CheckDemoTime)
		{
			//Uses the component of the database workd to gets the list of permissions that can answer "yes" and
			//checks to see if any of them are in the token.
			return DoesTokenAllow(RolePermConversion.GetGuidFromRolePerm(Permission), ID, IDType, CheckDemoTime);
		}

		public bool DoesTokenAllow(string Permission, int ID, RoleAccessType IDType)
		{
			return DoesTokenAllow(Permission, ID, IDType, true);
		}

		internal bool DoesTokenAllow(string Permission, int ID, RoleAccessType IDType, bool CheckDemoTime)
		{
			if (CheckDemoTime && !Globals.HasDemoTimeOrLicense())
			{
				throw new License.DemoTimeExpiredException();
			}

			if (IDType != UtilityFunctions.GetPermissionType(Permission))
			{
				throw new Exception("The permission that you are checking is not available for the ID type specified.");
			}

			//First check for godbit.
			if (_server_perms.Contains(RolePermConversion.GetGuidFromRolePerm(RolePerms.GODBIT)))
			{
				return true;
			}
			//Get a list of the permissions that allow the permission specified.
			LORNETIXPermission[] PermissionList = _permLinks.GetEquivalentPermsLists(Permission, IDType, true);
			//for each of them
			for(int i = 0; i < PermissionList.Length; i++)
			{
				//When you find one that could answer "yes"
				switch(PermissionList[i].PermType)
				{
					case RoleAccessType.Project:
						if(IDType == RoleAccessType.Project)
						{
							//If I'm looking at the right project in my list.
							if (_Project_Collection[ID] != null)
							{
								//And if it has that permission...
								if (_Project_Collection[ID][PermissionList[i].Perm])
								{
									return true;
								}
							}
						}
						break;

					case RoleAccessType.Group:
						if(IDType == RoleAccessType.Group)
						{
							//If I'm looking at the right group in my list.
							if (_Group_Collection[ID] != null)
							{
								//And if it has that permission...
								if (_Group_Collection[ID][PermissionList[i].Perm])
								{
									return true;
								}
							}
						}
						break;

					case RoleAccessType.Site:
						if(IDType == RoleAccessType.Site || IDType == RoleAccessType.Project || IDType == RoleAccessType.Group)
						{
							if(IDType == RoleAccessType.Site)
							{
								//If I'm looking at the right site in my list.
								if (_Site_Collection[ID] != null)
								{
									//And if it has that permission...
									if (_Site_Collection[ID][PermissionList[i].Perm])
									{
										return true;
									}
								}
							}
							else if (IDType == RoleAccessType.Project)
							{
								int siteid;
								//I need to get the site id from the project id.
								if (_Project_Collection[ID] == null)
								{
									//I don't have the project.  I need to go to the database
									siteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ID);
								}
								else
								{
									siteid = _Project_Collection[ID].SiteID;
								}

								//if I own that site.
								if (_Site_Collection[siteid] != null)
								{
									//And if that site has that permission...
									if (_Site_Collection[siteid][PermissionList[i].Perm])
									{
										return true;
									}
								}
							}
							else if (IDType == RoleAccessType.Group)
							{
								int siteid;
								//I need to get the site id from the group id.
								if (_Group_Collection[ID] == null)
								{
									//I don't have the group.  I need to go to the database
									siteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(ID);
								}
								else
								{
									siteid = _Group_Collection[ID].SiteID;
								}
								
								//if I own that site.
								if (_Site_Collection[siteid] != null)
								{
									//And if that site has that permission...
									if (_Site_Collection[siteid][PermissionList[i].Perm])
									{
										return true;
									}
								}
							}
						}
						break;

					case RoleAccessType.Server:
						//If the type of permission is server and I'm asking about a server, a site, a project or a group, I'm good.
						if(IDType == RoleAccessType.Server || IDType == RoleAccessType.Site
							|| IDType == RoleAccessType.Project || IDType == RoleAccessType.Group)
						{
							if (_server_perms.Contains(PermissionList[i].Perm))
							{
								return true;
							}
						}
						break;

				}//switch
			}
			return false;
		}

		public static bool DoesTokenAllow(int UserID, RolePerms Permission, int ID, RoleAccessType IDType)
		{
			UserToken st = new UserToken(UserID);
			return st.DoesTokenAllow(Permission, ID, IDType);
		}

		internal static bool DoesTokenAllow(int UserID, RolePerms Permission, int ID, RoleAccessType IDType, bool CheckDemoTime)
		{
			UserToken st = new UserToken(UserID);
			return st.DoesTokenAllow(Permission, ID, IDType, CheckDemoTime);
		}

		public static bool DoesTokenAllow(int UserID, string Permission, int ID, RoleAccessType IDType)
		{
			UserToken st = new UserToken(UserID);
			return st.DoesTokenAllow(Permission, ID, IDType);
		}

		internal static bool DoesTokenAllow(int UserID, string Permission, int ID, RoleAccessType IDType, bool CheckDemoTime)
		{
			UserToken st = new UserToken(UserID);
			return st.DoesTokenAllow(Permission, ID, IDType, CheckDemoTime);
		}

		#endregion
	}


	/// <summary>
	/// Thrown when the supplied credentials do not match an active user.
	/// </summary>
	public class InvalidCredentialsException : Exception
	{
		public InvalidCredentialsException(string message) : base(message){}
		public InvalidCredentialsException() : base("The specified username and/or password are not valid."){}
	}
	public class SitePermissionsCollection
	{
		private ArrayList _LORNETIX_SitePrivsArr;

		internal SitePermissionsCollection()
		{
			_LORNETIX_SitePrivsArr = new ArrayList();
		}
		~SitePermissionsCollection()
		{
			_LORNETIX_SitePrivsArr.Clear();
			_LORNETIX_SitePrivsArr = null;
		}
		public SitePermissions this[int SiteId]
		{
			get
			{
				foreach(SitePermissions temp in _LORNETIX_SitePrivsArr)
				{
					if(temp.SiteID == SiteId)
						return temp;
				}
				return null;
			}
		}
		public int Count
		{
			get{return _LORNETIX_SitePrivsArr.Count;}
		}
		public SitePermissions GetAtIndex(int index)
		{
			return (SitePermissions)_LORNETIX_SitePrivsArr[index] ;
		}
		public int IndexOf(int SiteID)
		{
			for(int i=0; i < _LORNETIX_SitePrivsArr.Count; i++)
				if(((SitePermissions)_LORNETIX_SitePrivsArr[i]).SiteID == SiteID)
					return i;
			return -1;
		}
		internal int AddUpdateSite(SitePermissions SiteToAddorUpdate)
		{
			//Check that it's called within a UserToken.
			System.Diagnostics.StackTrace StkTrc;
			System.Reflection.MethodBase MthBse;
			try
			{
				StkTrc = new System.Diagnostics.StackTrace();
				MthBse = StkTrc.GetFrame(1).GetMethod();
				if(MthBse.DeclaringType != typeof(UserToken) && !MthBse.DeclaringType.IsSubclassOf(typeof(UserToken)))
				{
					throw new TokenPermissionException("Only a UserToken instance is allowed to " +
						"add sites to a site collection.");
				}
			}
			catch(TokenPermissionException){throw;}
			catch{}

			//Find it.
			int i = IndexOf(SiteToAddorUpdate.SiteID);
			//if it exists...
			if(i != -1)
			{
				_LORNETIX_SitePrivsArr[i] = SiteToAddorUpdate + (SitePermissions)_LORNETIX_SitePrivsArr[i];
			}
			else
			{
				//Or else add it.
				i = _LORNETIX_SitePrivsArr.Add(SiteToAddorUpdate);
			}
			return i;
		}
	}

	public class SitePermissions
	{
		ArrayList _LORNETIX_SitePerms;
		int _Site_ID;
		public static SitePermissions operator+(SitePermissions a, SitePermissions b)
		{
			if(a.SiteID != b.SiteID)
			{
				throw new ArgumentException("The two site id's must match in order to be added together.");
			}
			ArrayList arrTemp = new ArrayList();
			arrTemp.AddRange(a.Permissions);
			foreach(string szTemp in b.Permissions)
			{
				if(!arrTemp.Contains(szTemp))
				{
					arrTemp.Add(szTemp);
				}
			}
			return new SitePermissions(a.SiteID, (string[])(arrTemp.ToArray(typeof(string))));
		}
		internal SitePermissions(int Site_ID, string[] PermissionsValues)
		{
			_Site_ID = Site_ID;
			_LORNETIX_SitePerms = new ArrayList(PermissionsValues);
		}
		~SitePermissions()
		{
			_LORNETIX_SitePerms = null;
		}
		public int SiteID
		{
			get{return _Site_ID;}
		}
		internal string[] Permissions
		{
			get{return (string[])_LORNETIX_SitePerms.ToArray(typeof(string));}
		}
		internal bool this[string PermGuid]
		{
			get
			{
				return _LORNETIX_SitePerms.Contains(PermGuid);
			}
		}
	}

	public class GroupPermissionsCollection
	{
		private ArrayList _LORNETIX_GrpPrivsArr;

		internal GroupPermissionsCollection()
		{
			_LORNETIX_GrpPrivsArr = new ArrayList();
		}
		~GroupPermissionsCollection()
		{
			_LORNETIX_GrpPrivsArr = null;
		}
		public GroupPermissions this[int GroupId]
		{
			get
			{
				foreach(GroupPermissions temp in _LORNETIX_GrpPrivsArr)
				{
					if(temp.GroupID == GroupId)
						return temp;
				}
				return null;
			}
		}
		public int Count
		{
			get{return _LORNETIX_GrpPrivsArr.Count;}
		}
		public int IndexOf(int GrpID)
		{
			for(int i=0; i < _LORNETIX_GrpPrivsArr.Count; i++)
				if(((GroupPermissions)_LORNETIX_GrpPrivsArr[i]).GroupID == GrpID)
					return i;
			return -1;
		}
		public GroupPermissions GetAtIndex(int index)
		{
			return (GroupPermissions)_LORNETIX_GrpPrivsArr[index] ;
		}
		internal int AddUpdateGrp(GroupPermissions GrpToAddorUpdate)
		{
			//Check that it's called within a UserToken.
			System.Diagnostics.StackTrace StkTrc;
			System.Reflection.MethodBase MthBse;
			try
			{
				StkTrc = new System.Diagnostics.StackTrace();
				MthBse = StkTrc.GetFrame(1).GetMethod();
				if(MthBse.DeclaringType != typeof(UserToken) && !MthBse.DeclaringType.IsSubclassOf(typeof(UserToken)))
				{
					throw new TokenPermissionException("Only a UserToken instance is allowed to " +
						"add groups to a group collection.");
				}
			}
			catch(TokenPermissionException){throw;}
			catch{}
			//Find it.
			int i = IndexOf(GrpToAddorUpdate.GroupID);

			//if it exists...
			if(i != -1)
			{
				_LORNETIX_GrpPrivsArr[i] = GrpToAddorUpdate + (GroupPermissions)_LORNETIX_GrpPrivsArr[i];
			}
			else
			{
				//Or else add it.
				i = _LORNETIX_GrpPrivsArr.Add(GrpToAddorUpdate);
			}
			return i;
		}
	}

}
