namespace Quabetro.INSITE.INSITEUtilities
{
	using System;
	using System.Security.Permissions;

	/// <summary>
	/// Constants used by Insite Library
	/// 
	/// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	public class InsiteConstants
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated; it only holds static
        /// labels and messages.
        /// </summary>
        private InsiteConstants(){
        }


		#region Constants

        /// <summary> Holds the text for Menu Item Collapse All </summary>
        public static readonly string MenuStrCollapse = "Collapse All";
        /// <summary> Holds the text for Menu Item Expand All </summary>
        public static readonly string MenuStrExpand = "Expand All";
        /// <summary> Holds the text for Menu Item Find Key </summary>
        public static readonly string MenuStrFindKey = "Find Key";
		/// <summary> Holds the error message for Database connection failure </summary>
		public static readonly string MSG_DATABASE_CONNECTION_NOTAVAILABLE="Could not get Database connection";
		/// <summary> Holds the error message for Getting variable error </summary>
		public static readonly string MSG_ERROR_GETTING_VARS="Error getting variables";	
		/// <summary> Holds the message when no match is found </summary>
		public static readonly string MSG_NO_MATCH_FOUND="No further nodes in this direction.";
		/// <summary> Holds the temporary string </summary>
        public const string TEMPSTR = "Temp";
		/// <summary> Holds the err message when there is an error retrieving default key for relaxed mode </summary>
		public static readonly string MSG_ERROR_SETTING_DEFAULTKEY_REALXEDMODE = "Error setting default Key for Relaxed Mode";
		/// <summary> Holds the local server's string "The well daat is stored within Log Academy" </summary>
		public const string LOCALSERVERSTR = "-Local-";
		/// <summary> Holds the variable string </summary>
		public const string VARSTR = "Variable IName";
		/// <summary> Holds the Record Type string </summary>
		public const string RECSTR = "Record Type";
		/// <summary> Holds the T/D Activity string </summary>
		public const string TDACTIVITYSTR = "T/D Activity";
		/// <summary> Holds the empty string </summary>
		public const string EMPTYSTR = "";
		/// <summary> Holds the Description string </summary>
		public const string DESCSTR = "Description";
		/// <summary> Holds the Help when not available string </summary>
		public static readonly string MSG_HELP_NOT_AVAILABLE = "Help is not available with this version";
		/// <summary> Holds the Survey string </summary>
		public const string SURVEYSTR = "Survey";
		/// <summary> Holds the Survey disabled string </summary>
		public const string SURVEYDISABLEDSTR = "Survey Disabled";
		/// <summary> Holds the Run Number string </summary>
		public const string RUNNUMBERSTR = "Run Number";
		/// <summary> Holds the Remark/Dept string </summary>
		public const string REMARKDEPTHSTR = "Remark/Depth";
		/// <summary> Holds the Remark/Time string </summary>
		public const string REMARKTIMESTR = "Remark/Time";
		/// <summary> Holds the DESCSURVEY string </summary>
		public const string DESCSURVEYSTR = "Desc Survey";
		/// <summary> Holds the Variable string </summary>
		public const string VARIABLESTR = "Variable";
		/// <summary> Holds the run string </summary>
		public const string STRRUN = "Run";
		/// <summary> Holds the record string </summary>
		public const string STRREC = "Rec";
		/// <summary> Holds the variable string </summary>
		public const string STRVAR = "Var";
		/// <summary> Holds the depth string </summary>
		public const string STRDEPTH = "Depth";
		/// <summary> Holds the message for unhandled exceptions </summary>
		public const string UNHANDLED_EXCEPTION = "Unhandled Exceptional Error encountered";
		/// <summary> Holds the activity needed </summary>
		public const int ACTIVITY_NEEDED=0x08;

		
		#endregion
	}
}
