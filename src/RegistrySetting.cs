using System;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;
using Quabetro.INSITE.ClassAdi;
using static Quabetro.INSITE.ClassAdi.PriKey;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// RegistrySetting has methods needed to get to the registry of the client computer
	/// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class RegistrySetting
	{

		#region Constructors

		public RegistrySetting()
		{
		}

		#endregion Constructors

		#region Properties

		//obtain base key from class adi utility
		public static string RegBaseKey
		{
			get
			{
				// Read fresh on every access and always used relative to HKEY_LOCAL_MACHINE.
				return RegistryUtil.GetBaseKey();
			}
		}

		#endregion Properties

		#region Public Static Methods

        #region GetPriKeyOrder
        /// <summary>
        /// This function gets the Primarykey Display Order As saved in the registry
        /// </summary>
        /// <returns>Enum/Primarykeyparts array</returns>
        public static PrimaryKeyParts[] GetPriKeyOrder()
        {
            // Any failure returns keys as it stands at that point, so slots filled before the
            // failure keep their new values.
            RegistryKey hklm = null;
            RegistryKey subKey = null;

            // default order
            PrimaryKeyParts[] keys = { PrimaryKeyParts.Company, PrimaryKeyParts.Job, PrimaryKeyParts.Stage, PrimaryKeyParts.Zone };

            try
            {
                hklm = Registry.LocalMachine;
                // OpenSubKey returns null when this path is absent. The GetValueNames call then
                // throws and the catch returns the default order.
                subKey = hklm.OpenSubKey(RegBaseKey + @"\InsiteExplorer\PrimaryKeyDisplayOrder");
                string[] names = subKey.GetValueNames();

                for (int i = 0; i < names.Length; i++)
                {
                    int pos = 0;
                    object value = subKey.GetValue(names[i]);
                    // Each value name picks a slot and its number picks the part. For example,
                    // ThirdKey = 4 puts Zone in the third position.
                    switch (names[i])
                    {
                        case STRFIRSTKEY:
                            pos = 0;
                            break;
                        case STRSECONDKEY:
                            pos = 1;
                            break;
                        case STRTHIRDKEY:
                            pos = 2;
                            break;
                        // Matches the stored value name spelled "ForthKey" exactly.
                        case STRFOURTHKEY:
                            pos = 3;
                            break;
                    }

                    // Values must be DWORDs, because other types fail the cast. Numbers outside 1
                    // to 4 leave the slot unchanged.
                    switch ((int)value)
                    {
                        case 1:
                            keys[pos] = PrimaryKeyParts.Company;
                            break;
                        case 2:
                            keys[pos] = PrimaryKeyParts.Job;
                            break;
                        case 3:
                            keys[pos] = PrimaryKeyParts.Stage;
                            break;
                        case 4:
                            keys[pos] = PrimaryKeyParts.Zone;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // if we catch an exception return the default order PrimaryKeyParts.Company, PrimaryKeyParts.Job, PrimaryKeyParts.Stage, PrimaryKeyParts.Zone
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
                if (hklm != null)
                    hklm.Close();
            }
            return keys;
        }

        #endregion

        #region GetInstallationOption
        /// <summary>
        /// This method gets the value of the "Installation Option" ("1" or "0") from the
        /// registry. A full installation means the client will remotely connect to a server
        ///  and thus "1" means the option was set to "Server/Workstation". "0" means the
        ///  installation was set to "Stand a Alone" thus no remote connectios will be used
        ///  by the client to comminucate with a server.
        /// </summary>
        /// <returns>The int value of the registry key "Installation Option"</returns>
        public static int GetInstallationOption()
        {
            RegistryKey hklm = null;
            RegistryKey subKey = null;
            // default installation is standalone
            int response = 0;

            try
            {
                hklm = Registry.LocalMachine;
                subKey = hklm.OpenSubKey(RegBaseKey);
                // Only a SecurityException is handled: it is shown in a message box and 0 is
                // returned. The default of 0 covers a missing value; a missing key, or a non-DWORD
                // value, throws to the caller.
                response = (int)subKey.GetValue(STRREGGINSTALLOPTION, 0);
            }
            catch (System.Security.SecurityException se)
            {
                System.Windows.Forms.MessageBox.Show(se.Message);
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
                if (hklm != null)
                    hklm.Close();
            }

            return response;
        }
        #endregion

        #region GetDBServerDisableSelectionOption
        /// <summary>
        /// This method returns the value of the registry key "DB_SELECT_DISABLE". 
        /// The value "1" means turn off the 'select database' dialog popup. A value 
        /// of "0" means turn on the dialog. 
        /// </summary>
        /// <returns>int - The registry key value</returns>
        public static int GetDBServerDisableSelectionOption()
        {
            RegistryKey hklm = null;
            RegistryKey subKey = null;

            //by default, just the usual dialog (DB_SELECT_DISABLE = 0) will show up
            int response = 0;
            try
            {
                hklm = Registry.LocalMachine;
                subKey = hklm.OpenSubKey(RegBaseKey);
                // The default of 0 covers a missing value, but a missing base key still throws a
                // NullReferenceException.
                response = (int)subKey.GetValue(STRREGGDBSERVEROPTION, 0);
            }
            catch (System.Security.SecurityException se)
            {
                System.Windows.Forms.MessageBox.Show(se.Message);
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
                if (hklm != null)
                    hklm.Close();
            }
            return response;
        }
        #endregion

        #region GetIdasPath
        /// <summary>
        /// This method returns the connection to idas specified in the
        /// computer's registry
        /// </summary>
        /// <returns>string - idas connection string</returns>
        public static string GetIdasPath()
        {
            string response = null;
            RegistryKey hklm = null;
            RegistryKey subKey = null;

            try
            {
                hklm = Registry.LocalMachine;
                subKey = hklm.OpenSubKey(RegBaseKey);
                // A missing value gives null, and a value that is not a string throws
                // InvalidCastException.
                response = (string)subKey.GetValue(STRREGGIDASPATH);

            }
            catch (System.Security.SecurityException se)
            {
                System.Windows.Forms.MessageBox.Show(se.Message);
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
                if (hklm != null)
                    hklm.Close();
            }
            return response;
        }
        #endregion

        #region GetINSITEDataPath()
        /// <summary>
        /// Returns the DATAPATH value from the base key, or null when that value is absent. A
        /// missing base key throws to the caller.
        /// </summary>
        public static string GetINSITEDataPath()
        {
            string response = null;
            RegistryKey hklm = null;
            RegistryKey subKey = null;

            try
            {
                hklm = Registry.LocalMachine;
                subKey = hklm.OpenSubKey(RegBaseKey);
                response = (string)subKey.GetValue(STRREGDATAKEY);
            }
            catch (System.Security.SecurityException se)
            {
                System.Windows.Forms.MessageBox.Show(se.Message);
            }
            finally
            {
                if (subKey != null) subKey.Close();
                if (hklm != null) hklm.Close();
            }

            return response;
        }
        #endregion
        #endregion 

    
		#region Private Static Variables
		private const string STRFIRSTKEY				= "FirstKey";
		private const string STRSECONDKEY				= "SecondKey";
		private const string STRTHIRDKEY				= "ThirdKey";
		private const string STRFOURTHKEY				= "ForthKey";
		private const string STRREGGINSTALLOPTION		= "Installation Option";
		private const string STRREGGDBSERVEROPTION	= "DB_SELECT_DISABLE";
		private const string STRREGGIDASPATH			= "IDASPATH";
		private const string STRREGDATAKEY			= "DATAPATH";
		#endregion
	}
}
