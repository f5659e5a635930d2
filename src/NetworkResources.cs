/*
 * Lists the names of computers or domains seen by the Windows network browser by calling
 * NetServerEnum through P/Invoke. Each of the three public methods picks a server-type bit mask
 * and passes it, with an optional domain, to GetIDS. GetIDS makes one call at information level
 * 101, walks the returned buffer as a contiguous array of SERVER_INFO_101 records, copies out each
 * name, and then frees the buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Summary description for NetworkResources.
	/// </summary>
	public class NetworkResources
	{
		#region MEMBER VARIABLES

		#endregion

		#region CONSTRUCTORS
		public NetworkResources()
		{
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// The domain-enumeration flag with a null domain makes the call list domains rather than
		/// servers.
		/// </summary>
		public string[] GetDomains()
		{
			return GetIDS((uint)SV_101_TYPE.SV_TYPE_DOMAIN_ENUM, null);
		}
		public string[] GetServerNames(string domainName)
		{
			// Every bit is set, so servers of any type match.
			return GetIDS((uint)SV_101_TYPE.SV_TYPE_ALL, domainName);
		}
		/// <summary>
		/// Enum flags may be OR-ed together to match several server types at once.
		/// </summary>
		public string[] GetNetServerEnum(SV_101_TYPE type, string domainName)
		{
			return GetIDS((uint)type, domainName);
		}
		#endregion

		#region PRIVATE METHODS
		/// <summary>
		/// Returns null, not an empty array, whenever NetServerEnum returns anything other than 0.
		/// </summary>
		private string[] GetIDS(uint type,string domainName)
		{
			int entriesRead, totalEntries;
			IntPtr buffer = IntPtr.Zero;
			Type infoType = typeof(SERVER_INFO_101);
			SERVER_INFO_101 info;
			string[] names = null;
			try
			{
				// A null server name runs the query on the local computer, and -1 asks for all
				// entries in one buffer.
				if (NetServerEnum(null, INFORMATION_LEVEL, out buffer, -1, out entriesRead, out totalEntries, type, domainName, IntPtr.Zero) == SUCCESS)
				{
					names = new string[entriesRead];
					// The address is held as a 64-bit number so the walk works in both 32-bit and
					// 64-bit processes. Each step adds the marshalled record size: 24 bytes in a
					// 32-bit process, and 40 bytes in a 64-bit one because the two string pointers
					// are padded to 8-byte alignment.
					long current = buffer.ToInt64();
					for (int i = 0; i < entriesRead; i++)
					{
						info = (SERVER_INFO_101)Marshal.PtrToStructure(new IntPtr(current), infoType);
						names[i] = info.sv101_name;
						current += Marshal.SizeOf(infoType);
					}
				}
			}
			finally
			{
				// The buffer belongs to the API and must be released here. PtrToStructure has
				// already copied the names into managed strings.
				NetApiBufferFree(buffer);
				buffer = IntPtr.Zero;
			}
			return names;
		}

		[DllImport("Netapi32",CharSet=CharSet.Unicode)]
		private static extern int NetServerEnum(
			string servername,  
			int level,          
			out IntPtr bufptr,
			int prefmaxlen,    
			out int entriesread,
			out int totalentries,
			uint servertype,     
			[MarshalAs(UnmanagedType.LPWStr)]
			string domain,
			IntPtr resume_handle);
		[DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(IntPtr buffer);
		/// <summary>
		/// The field order and types must match the native record, because the loop above depends
		/// on this layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		private struct SERVER_INFO_101
		{
			public int sv101_platform_id;
			public string sv101_name;
			public int sv101_version_major;
			public int sv101_version_minor;
			public int sv101_type;
			public string sv101_comment;
		}

		private const int INFORMATION_LEVEL = 101;
		private const int SUCCESS = 0;
		public enum SV_101_TYPE:uint
		{
			SV_TYPE_WORKSTATION             =      0x00000001,
			SV_TYPE_SERVER                  =      0x00000002,
			SV_TYPE_SQLSERVER               =      0x00000004,
			SV_TYPE_DOMAIN_CTRL             =      0x00000008,
			SV_TYPE_DOMAIN_BAKCTRL          =      0x00000010,
			SV_TYPE_TIME_SOURCE             =      0x00000020,
			SV_TYPE_AFP                     =      0x00000040,
			SV_TYPE_NOVELL                  =      0x00000080,
			SV_TYPE_DOMAIN_MEMBER           =      0x00000100,
			SV_TYPE_PRINTQ_SERVER           =      0x00000200,
			SV_TYPE_DIALIN_SERVER           =      0x00000400,
			SV_TYPE_XENIX_SERVER            =      0x00000800,
			SV_TYPE_SERVER_UNIX             =      SV_TYPE_XENIX_SERVER,
			SV_TYPE_NT                      =      0x00001000,
			SV_TYPE_WFW                     =      0x00002000,
			SV_TYPE_SERVER_MFPN             =      0x00004000,
			SV_TYPE_SERVER_NT               =      0x00008000,
			SV_TYPE_POTENTIAL_BROWSER       =      0x00010000,
			SV_TYPE_BACKUP_BROWSER          =      0x00020000,
			SV_TYPE_MASTER_BROWSER          =      0x00040000,
			SV_TYPE_DOMAIN_MASTER           =      0x00080000,
			SV_TYPE_SERVER_OSF              =      0x00100000,
			SV_TYPE_SERVER_VMS              =      0x00200000,
			SV_TYPE_WINDOWS                 =      0x00400000,    
			SV_TYPE_DFS                     =      0x00800000,    
			SV_TYPE_CLUSTER_NT              =      0x01000000,    
			SV_TYPE_TERMINAL_SERVER         =      0x02000000,    
			SV_TYPE_CLUSTER_VS_NT           =      0x04000000,    
			SV_TYPE_DCE                     =      0x10000000,    
			SV_TYPE_ALTERNATE_XPORT         =      0x20000000,    
			SV_TYPE_LOCAL_LIST_ONLY         =      0x40000000,    
			SV_TYPE_DOMAIN_ENUM             =      0x80000000,    
			SV_TYPE_ALL                     =      0xFFFFFFFF     
		}
		#endregion

	}
}
