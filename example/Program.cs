using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Quabetro.INSITE.ApplicationFramework;
using Quabetro.INSITE.ClassAdi;
using Quabetro.INSITE.INSITEUtilities;

namespace Quabetro.INSITE.Example
{
	/// <summary>
	/// Starts the library's dialogs the way a host program does: "open", "new", "find" or
	/// "servers" names the dialog; its outcome goes to standard output.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			Install();
			return UserApplicationContext.Run(args, typeof(ExampleApplication));
		}

		/// <summary>
		/// What an installer would do: the registry settings the library reads, when missing, and
		/// the stand-ins' settings pointed at the data shipped in data/.
		/// </summary>
		private static void Install()
		{
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			string idas = Path.Combine(data, "idas");
			Directory.CreateDirectory(Path.Combine(idas, Path.Combine("Programs", "General Editor")));
			foreach (RegistryKey root in new RegistryKey[] { Registry.LocalMachine, Registry.CurrentUser })
			{
				using (RegistryKey key = root.CreateSubKey(RegistrySetting.RegBaseKey))
				{
					SetWhenMissing(key, "IDASPATH", idas);
					SetWhenMissing(key, "DATAPATH", data);
					SetWhenMissing(key, "Installation Option", 1);
					SetWhenMissing(key, "DB_SELECT_DISABLE", 0);
					SetWhenMissing(key, "CustResDllName", Path.Combine(idas, "bin/resdll7.dll"));
				}
			}
			SetWhenMissing("ADI_SERVER_DIR", data);
			SetWhenMissing("ADI_LOCAL_SERVER", "Demo");
			SetWhenMissing("NETWORK_SERVER_LIST", Path.Combine(data, "network.txt"));
			// The network list names this machine's domain, so it is written here, not shipped.
			string list = Environment.GetEnvironmentVariable("NETWORK_SERVER_LIST");
			if (!File.Exists(list))
			{
				string domain = Environment.UserDomainName;
				File.WriteAllText(list, domain + " Demo 0x3\n" + domain + " Offline 0x3\n" + domain + " Archive 0x1\nWORKGROUP Field 0x3\n");
			}
		}

		private static void SetWhenMissing(RegistryKey key, string name, object value)
		{
			if (key.GetValue(name) == null)
				key.SetValue(name, value);
		}

		private static void SetWhenMissing(string variable, string value)
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(variable)))
				Environment.SetEnvironmentVariable(variable, value);
		}
	}

	/// <summary>
	/// The example's single-instance application: each start's first argument names a dialog.
	/// </summary>
	public class ExampleApplication : UserApplicationContext
	{
		public ExampleApplication()
		{
			Startup += new StartupEventHandler(OnStartup);
			StartupArguments += new StartupArgumentsEventHandler(OnArguments);
			Shutdown += new EventHandler(OnShutdown);
		}

		private void OnStartup(object sender, StartupEventArgs e)
		{
			Console.WriteLine("Startup: {0}, new instance {1}", ResLibWrap.GetProductName(), e.NewInstance);
		}

		private void OnShutdown(object sender, EventArgs e)
		{
			Console.WriteLine("Shutdown");
		}

		private void OnArguments(object sender, StartupArgumentsEventArgs e)
		{
			string what = e.Arguments.Length > 0 ? e.Arguments[0] : "open";
			// The dialog opens once the application's message loop runs.
			System.Threading.SynchronizationContext.Current.Post(delegate { Open(what); }, null);
		}

		private void Open(string what)
		{
			try
			{
				Run(what);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			ExitThread();
		}

		private void Run(string what)
		{
			switch (what)
			{
				case "open":
				case "new":
					OpenDataSet(what == "new" ? LtDataSelector.DataSelectionMode.RELAXED : LtDataSelector.DataSelectionMode.STRICT);
					break;
				case "find":
					Find();
					break;
				case "servers":
					ChooseServer();
					break;
				default:
					Console.WriteLine("Usage: Example.exe open|new|find|servers");
					break;
			}
		}

		private DialogResult Show(Form dialog)
		{
			Forms.Add(dialog);
			DialogResult result = dialog.ShowDialog();
			Forms.Remove(dialog);
			Console.WriteLine("DialogResult: {0}", result);
			return result;
		}

		private void OpenDataSet(LtDataSelector.DataSelectionMode mode)
		{
			DataSetOpenDialog dialog = new DataSetOpenDialog(mode);
			dialog.OnApplyHandler += delegate { PrintKey("Apply", dialog.GetSelectedPriKey()); };
			// Mono's tree forgets its selection when the closed dialog's handle goes, so the key
			// is read as the dialog closes.
			dialog.FormClosed += delegate
			{
				if (dialog.DialogResult == DialogResult.OK)
					PrintKey("Selected", dialog.GetSelectedPriKey());
			};
			Show(dialog);
		}

		private static void PrintKey(string what, PriKey key)
		{
			AdiDB adi = new AdiDB(0, false);
			adi.SilentMode = true;
			adi.Initialize(adi.Server, false);
			Console.WriteLine("{0}: well={1} run={2} record={3} description={4} variables={5} activity={6} readonly={7}",
				what, key.Well, adi.ConvertToRunAlias(key.Run), key.Record, key.Description,
				string.Join(",", key.Variables.ToArray()), key.Activity, key.ReadOnly);
			adi.Dispose();
		}

		private void Find()
		{
			FindVarData data = new FindVarData();
			FindVarDlg dialog = new FindVarDlg(data);
			Show(dialog);
			data = dialog.GetFindVarData();
			Console.WriteLine("Find: \"{0}\" direction={1} wholeString={2} matchCase={3} well={4} run={5} record={6} descriptor={7} description={8} variable={9}",
				data.SearchStr, data.Direction, data.IsMatchWholeString, data.IsMatchCase, data.IsWell, data.IsRun,
				data.IsRecord, data.IsDescriptor, data.IsDescription, data.IsVariable);
		}

		private void ChooseServer()
		{
			ServerSelectionDlg dialog = new ServerSelectionDlg();
			if (Show(dialog) == DialogResult.OK)
				Console.WriteLine("Server: domain={0} server={1}", dialog.DomainName, dialog.ServerName);
		}
	}
}
