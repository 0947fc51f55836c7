/*
 * Keeps the logged-in credentials in a static list, checks passwords against AppUser records, and
 * computes per-resource rights from permission rows. It also writes audit records and tracks
 * license state in static fields. Authenticate adds a credential to the list only after the
 * password hash and validity dates match. After that, AuthenticateThisUser finds the current
 * username in the list. GetPermission and GetPricePermission combine user, resource, permission
 * and group lookups. LoadLicense marks the license as loaded from the connection string, which
 * makes ValidateLicense succeed without checking any time limit. The constructor is private, so
 * all use goes through static members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.Configurations;
using TVAMS.Context;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.Encryption;
using TVAMS.Global;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.UTIL;
using PermissionServices = TVAMS.BusinessServices.BusinessRuleServices.Permission;

namespace TVAMS.Security
{
	public class SecurityManager : Permission
	{
		/// <summary>
		/// Shared by every caller in the process; an entry is added only by a successful
		/// Authenticate and removed by Logout.
		/// </summary>
		private static IList<Credential> _credentials = new List<Credential>();

		#region Autheticate and Authorization program
		private SecurityManager() { }

		public static bool AuthenticateThisUser()
		{
			string username = TVAMSContext.GetCurrentUsername();
			return IsThisAuthenticated(username);
		}

		/// <summary>
		/// The user named "Administrator" always passes. Any other user passes only when its stored
		/// Kind is 2.
		/// </summary>
		public static bool IsAdminAuthorizated()
		{
			string username = TVAMSContext.GetCurrentUsername();
			if (username == "Administrator")
				return true;

			AppUserDTO user = (AppUserDTO)AppUser.GetUserByUserName(username);
			if (user.Kind == 2)	//super user
				return true;
			return false;
		}
		/// <summary>
		/// Matches usernames with case-sensitive Equals against every credential already accepted.
		/// </summary>
		static bool IsThisAuthenticated(string currentUsername)
		{
			foreach (Credential credential in _credentials)
			{
				if (credential.Username.Equals(currentUsername))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A username already in the list returns true without checking the password again.
		/// Otherwise the stored user must exist, match the name exactly, have the same password
		/// hash, and be in range of its validity dates for today.
		/// </summary>
		public static bool Authenticate(Credential credential)
		{
			if (IsThisAuthenticated(credential.Username))
				return true;

			AppUserDTO user = (AppUserDTO)AppUser.GetUserByUserName(credential.Username);
			if (user == null || credential.Username != user.UserName)
				return false;

			string password = Encrypter.Hash(credential.Password);
			if (user.Password.Equals(password) && DateTimeUtil.InRange(
				user.ValidFromDate, user.ValidToDate, TVAMSContext.GetToday(), true))
			{
				_credentials.Add(credential);
				return true;
			}

			return false; //password not match
		}

		/// <summary>
		/// Returns the index of the row with the largest PermissionType, keeping the earlier row
		/// when two are equal. An empty list still returns 0.
		/// </summary>
		static int GetHighestPermission(IList<PermissionDTO> lstPermissions)
		{
			int max = 0;
			for (int i = 1; i < lstPermissions.Count; i++)
			{
				if (lstPermissions[max].PermissionType < lstPermissions[i].PermissionType)
				{
					max = i;
				}
			}
			return max;
		}

		/// <summary>
		/// Returns as soon as the entry is removed, so the foreach never moves to its next item
		/// after the list changes.
		/// </summary>
		internal static bool Logout(string username)
		{
			foreach (Credential credential in _credentials)
			{
				if (credential.Username == username)
				{
					_credentials.Remove(credential);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empty username or resource gives no rights, and "Administrator" gets all five rights.
		/// Other users get the rights from their permission rows for the resource, or for
		/// Guid.Empty when the code is not found.
		/// </summary>
		public static Permission GetPermission(string BusinessObject)
		{
            #region Apply all Rights for Adminstrator 
			string username = TVAMSContext.GetCurrentUsername();
			if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(BusinessObject))
				return new Permission(false, false, false, false, false);

			if (username == "Administrator")
				return new Permission(true, true, true, true, true);
			#endregion

			Guid UserID = ((AppUserDTO)AppUser.GetUserByUserName(username)).ID;

            ResourceDTO res = Resource.GetResourceByCode(BusinessObject);
			Guid ResourceID = Guid.Empty;
			if (res != null)
			{
				ResourceID = res.ID;
			}
			IList<PermissionDTO> lstPermissions = PermissionServices.GetPermissionByUserWithRes(UserID, ResourceID);
			//handle permission
			bool create = false, read = false, update = false, delete = false, reject = false;
			// Each row's PermissionType is a bit set: 1 create, 2 read, 4 update, 8 delete, 16
			// reject. Rights are combined across rows, but only from rows valid today. For
			// example, a valid row of type 6 grants read and update.
			for (var i = 0; i < lstPermissions.Count; i++)
			{
				bool isValid = DateTimeUtil.InRange(lstPermissions[i].ValidFrom, lstPermissions[i].ValidTo, TVAMSContext.GetToday(), true);

				if ((1 & lstPermissions[i].PermissionType) == 1)
				{
					if (isValid)
						create = true;
				}
				if ((2 & lstPermissions[i].PermissionType) == 2)
				{
					if (isValid) read = true;
				}
				if ((4 & lstPermissions[i].PermissionType) == 4)
				{
					if (isValid) update = true;
				}
				if ((8 & lstPermissions[i].PermissionType) == 8)
				{
					if (isValid) delete = true;
				}
				if ((16 & lstPermissions[i].PermissionType) == 16)
				{
					if (isValid) reject = true;
				}
			}
			return new Permission(create, read, update, delete, reject);
		}

		/// <summary>
		/// Returns true when the "DenyGetPrice" resource does not exist. If the current user has
		/// permission rows on it, the result depends on the SALES- groups of the user and of the
		/// owner. Otherwise, a permission from GetPermissionByUserID limits the result to the owner
		/// themselves.
		/// </summary>
		public static bool GetPricePermission(Guid ownerUserID)
		{
            string username = TVAMSContext.GetCurrentUsername();
            Guid UserID = ((AppUserDTO)AppUser.GetUserByUserName(username)).ID;
            ResourceDTO res = Resource.GetResourceByCode("DenyGetPrice");//get resource with special permission
            Guid ResourceID = Guid.Empty;
            if (res != null)
            {
              ResourceID = res.ID;
            }
            else
            {
              return true;//not exist resource_permission
            }
            IList<PermissionDTO> lstPermissions = PermissionServices.GetPermissionByUserWithRes(UserID, ResourceID);//get permission by UserID & ResourceID
            PermissionDTO permission=PermissionServices.GetPermissionByUserID(UserID, ResourceID);
             IList<GroupDTO> ownerGroups = new List<GroupDTO>();
             if (lstPermissions.Count > 0)
            {
               // An owner with no groups at all returns true before the current user's groups are
               // checked.
               ownerGroups = Group.GetGroupsByUser(ownerUserID);
               List<string> ownerSalesGroups=new List<string>();
               if (ownerGroups.Count > 0)
               {
                 for (int i = 0; i < ownerGroups.Count; i++)
                  {
                     if (ownerGroups[i].Code.StartsWith("SALES-", StringComparison.Ordinal))
                    {
                      ownerSalesGroups.Add(ownerGroups[i].Code);
                    }
                   
                  }
               }
               else
               {
                   return true;
               }
 
               // Sharing any SALES- group code with the owner grants access. For example, both in
               // "SALES-A" gives true. If the user belongs to some SALES- group but shares none
               // with the owner, the next loop returns false.
               IList<GroupDTO> userGroups = Group.GetGroupsByUser(UserID);
               if (userGroups.Count > 0) 
                    for (int i = 0; i < userGroups.Count; i++)
                  {
                      if (userGroups[i].Code.StartsWith("SALES-", StringComparison.Ordinal))
                      {
                        for (int j = 0; j < ownerSalesGroups.Count; j++)
                       {
                        if (ownerSalesGroups[j] == userGroups[i].Code)
                        return true;
                       }
                      }   
                  }
               for (int i = 0; i < userGroups.Count; i++)
               {
                       if (userGroups[i].Code.StartsWith("SALES-", StringComparison.Ordinal))
                      {
                           return false;
                      }
               }
            }

            // Reached when the user has no rows on the resource, or is in no SALES- group.
            if (permission != null)
            {
                if (ownerUserID == UserID)
                {
                    return true;
                }
                else { return false; }
            }
            return true;
		}

		/// <summary>
		/// Returns false when there is no username or resource code, or when the resource code is
		/// unknown. Otherwise it returns the result of Audit.Insert.
		/// </summary>
		public static bool Audit(BusinessObjects.ObjectCommand command, string businessObj, Guid objID, string description)
		{
			string username = TVAMSContext.GetCurrentUsername();
			if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(businessObj))
				return false;

			Guid UserID = ((AppUserDTO)AppUser.GetUserByUserName(username)).ID;
			ResourceDTO res = Resource.GetResourceByCode(businessObj);
			if (res == null)
				return false;

			AuditDTO audit = new AuditDTO();
			audit.UserID = UserID;
			audit.ResourceID = res.ID;
			audit.ObjectID = objID;
			audit.Time = TVAMSContext.GetNow();
			audit.AccessedObject = businessObj;
			audit.Description = description;
			// Create, Update and Delete map to actions 0, 1 and 2. Any other command leaves Action
			// at the new AuditDTO's default.
			switch (command)
			{
				case BusinessObjects.ObjectCommand.Create:
					audit.Action = 0;
					break;

				case BusinessObjects.ObjectCommand.Update:
					audit.Action = 1;
					break;

				case BusinessObjects.ObjectCommand.Delete:
					audit.Action = 2;
					break;

				default:
					break;
			}
			return TVAMS.BusinessServices.BusinessRuleServices.Audit.Insert(audit);
		}
		#endregion
		#region License program

		#region private variables

		private static string pivateKey = "LICENSE_PRIVATE_KEY_PLACEHOLDER";
		private static string _key = "";
		private static string _maxTime = "";
		private static string _currentTime = "";
		private static string _licenseType = "Trailer";
		private const string Trailer = "Trailer";
		private const string Genuine = "Genuine";
		private static string _hashed = "";
		private static string _firstUse = "";
		private static string _user = "";
		private static bool _validLicense = false;
		private static bool _isLoadCSKey = false;
		#endregion

		/// <summary>
		/// Copies the static license fields out through the ref parameters. The return value is
		/// _validLicense, which only LoadImportKeyLicense sets to true.
		/// </summary>
		public static bool GetLicense(ref string maxTime, ref string currentTime, ref string licenseType, ref string user)
		{
			maxTime = _maxTime;
			currentTime = _currentTime;
			licenseType = _licenseType;
			user = _user;
			return _validLicense;
		}

		/// <summary>
		/// Once LoadLicense has run, this returns true immediately. In Trailer mode, the first
		/// space-separated token of _maxTime is a day count added to _firstUse. For example, "30 …"
		/// stays valid until 30 days after first use. Any parse failure falls through to the expiry
		/// dialog and returns false.
		/// </summary>
		public static bool ValidateLicense()
		{
			if (_isLoadCSKey)
				return true;

			if (_licenseType == Trailer)
			{
				try
				{
					string[] str = _maxTime.Split(' ');
					string[] strCurrTime = _currentTime.Split(' ');
					DateTime eDate = Convert.ToDateTime(_firstUse);

					if (eDate.AddDays(int.Parse(str[0])) >= DateTime.UtcNow)
						return true;
				}
				catch (Exception) { }
			}
			else if (_licenseType == Genuine)
				return true;

			XtraMessageBox.Show("Thời gian sử dụng phần mềm đã hết, bạn vui long liên hệ với công ty Contoso", "Thời gian sử dụng đã hết", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			ManageLicenseFrm f = new ManageLicenseFrm();
			f.ShowDialog();
			return false;
		}

		public static bool LoadLicense()
		{
			return LoadConnectionStringLicense();
		}

		/// <summary>
		/// Loads the database configuration and marks the license as Genuine. It also sets
		/// _isLoadCSKey, which ValidateLicense checks first.
		/// </summary>
		private static bool LoadConnectionStringLicense()
		{
			DatabaseConfiguration.LoadConfig();
			_licenseType = Genuine;
			_isLoadCSKey = true;
			return true;
		}

		/// <summary>
		/// Reads the key attribute of the "license" element, decrypts it, and splits it on '$'. It
		/// recomputes the hash from fields 0–3, pivateKey and this machine's info, in the order
		/// shown, and accepts fields 0–3 only when field 4 matches. Field 5 is the first-use time;
		/// if it is absent, the current UTC time is used. The file is then rewritten with the
		/// fields re-encrypted so that the first-use time is stored. Any read failure leaves
		/// _validLicense false.
		/// </summary>
		private static bool LoadImportKeyLicense()
		{
			#region reading license
			if (File.Exists(Global.Global.Config))
			{
				try
				{
					XmlTextReader reader = new XmlTextReader(Global.Global.License);
					reader.XmlResolver = null;
					reader.WhitespaceHandling = WhitespaceHandling.None;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.Name == "license")
							{
								_key = Convert.ToString(reader.GetAttribute("key"));
							}
						}
					}
					_key = Crypto.ActionDecrypt(_key);
					string[] prop = _key.Split('$');
					if (prop.Length >= 5)
					{
						_hashed = prop[4];
						string hashString = string.Format("{0}{1}{2}{3}{4}{5}", prop[0], prop[1], pivateKey, prop[2], prop[3], GetSystemInfo());
						string hashed = Encrypter.Hash(hashString);
						if (_hashed == hashed)
						{
							_maxTime = prop[0];
							_currentTime = prop[1];
							_licenseType = prop[2];
							_user = prop[3];
						}
					}
					if (prop.Length >= 6)
					{
						_firstUse = prop[5];
					}
					else
					{
						DateTime dt = DateTime.UtcNow;
						_firstUse = dt.ToString();
					}
					reader.Close();
				}
				catch (Exception) { _validLicense = false; return false; }

				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(Global.Global.License);
				XmlNode nodeLicense = xmlDoc.SelectSingleNode("/license");
				string keys = string.Format("{0}${1}${2}${3}${4}${5}", _maxTime, _currentTime, _licenseType, _user, _hashed, _firstUse);
				keys = Crypto.ActionEncrypt(keys);
				nodeLicense.Attributes[0].InnerText = keys;
				xmlDoc.Save(Global.Global.License);
			}

			#endregion
			_validLicense = true;
			return true;
		}

		/// <summary>
		/// Queries WMI class "Win32_" plus TableName and returns the named property of the first
		/// object that yields it. A failure on one object shows its message and moves to the next.
		/// The result is empty when nothing is found.
		/// </summary>
		private static string RunQuery(string TableName, string MethodName)
		{
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_" + TableName);
			foreach (System.Management.ManagementObject share in searcher.Get())
			{
				try
				{
					return share[MethodName].ToString();
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			return "";
		}

		/// <summary>
		/// The machine identity is the computer name joined directly with the baseboard product
		/// string. It feeds the license hash, so a change to either one stops an existing key from
		/// matching.
		/// </summary>
		public static string GetSystemInfo()
		{
			//get Computer Name
			string systemInfo = SystemInformation.ComputerName + RunQuery("BaseBoard", "Product");
			return systemInfo;
		}

		public static string GetSystemKey()
		{
			return Crypto.ActionEncrypt(GetSystemInfo());
		}

		/// <summary>
		/// For "Contract" or "ContractSection", returns true when the record is missing or belongs
		/// to the current employee. A section with an empty EmployeeID also returns true. Any other
		/// value returns false.
		/// </summary>
		public static bool Employee(string value, Guid id)
		{
			Guid curEmployeeID = TVAMSContext.User.EmployeeID;
			if (value == "Contract")
			{
				ContractDTO con = Contract.GetContractByID(id);
				if (con == null) return true;		//then set all data are editable
				if (con.EmployeeID == curEmployeeID) return true;
			}
			else if (value == "ContractSection")
			{
				ContractSectionDTO conSec = ContractSection.GetContractSectionByID(id);
				if (conSec == null || conSec.EmployeeID == Guid.Empty) return true;		//then set all data are editable
				if (conSec.EmployeeID == curEmployeeID) return true;
			}

			return false;
		}

		#endregion
	}
}
