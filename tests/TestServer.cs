using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	/// <summary>
	/// Writes a data server file in a temporary folder, points the data-access stand-in at it as
	/// the local server, and writes the registry settings the library reads.
	/// </summary>
	internal static class TestServer
	{
		public const string Name = "TestServer";

		public const string Xml = @"<server>
  <current well='Well A' run='1' pass='Main Pass' />
  <run number='1' alias='BHA 1' /><run number='2' alias='BHA 2' /><run number='3' alias='BHA 3' />
  <record name='Depth Data' index='STD, ACTIVITY' well='true' run='true' description='true'>
    <variable name='GR' type='FLOAT_VARIABLE' /><variable name='ROP' type='FLOAT_VARIABLE' />
    <variable name='T/D Activity' type='STRING_VARIABLE' format='optionlist' />
  </record>
  <record name='Time Data' index='STD' well='true' run='true' description='false'>
    <variable name='Hookload' type='FLOAT_VARIABLE' />
  </record>
  <record name='Desc Run Info' index='STD' well='true' run='true' description='true'>
    <variable name='Run Number' type='INTEGER_VARIABLE' /><variable name='Description' type='STRING_VARIABLE' />
  </record>
  <record name='Desc Record Logs' index='STD' well='true' run='true' description='true'>
    <variable name='Comment' type='STRING_VARIABLE' /><variable name='Run Number' type='INTEGER_VARIABLE' /><variable name='Description' type='STRING_VARIABLE' />
  </record>
  <record name='Desc Survey' index='STD' well='true' run='true' description='true'>
    <variable name='Record Type' type='LONGINT_VARIABLE' />
  </record>
  <record name='Desc Var Units' index='STD' well='true' run='true' description='true'>
    <variable name='Variable IName' type='LONGINT_VARIABLE' />
  </record>
  <record name='Remark/Depth' index='STD' well='true' run='true' description='false'><variable name='Remark' type='STRING_VARIABLE' /></record>
  <record name='Remark/Time' index='STD' well='true' run='true' description='false'><variable name='Remark' type='STRING_VARIABLE' /></record>
  <record name='Survey' index='STD' well='true' run='true' description='false'>
    <variable name='Inclination' type='FLOAT_VARIABLE' /><variable name='Azimuth' type='FLOAT_VARIABLE' />
  </record>
  <optionlist name='T/D Activity'><option>Drilling</option><option>Tripping</option></optionlist>
  <dataset well='Well A' run='1' record='Depth Data' description='Main Pass'>
    <row><value name='GR'>42.5</value><value name='ROP'>12</value></row>
    <row><value name='GR'>55</value><value name='ROP'>9.5</value></row>
  </dataset>
  <dataset well='Well A' run='1' record='Depth Data' description='Repeat Pass'><row><value name='GR'>43</value></row></dataset>
  <dataset well='Well A' run='1' record='Time Data' description='Main Pass'><row><value name='Hookload'>120</value></row></dataset>
  <dataset well='Well A' run='2' record='Depth Data' description='Main Pass'><row><value name='GR'>61</value></row></dataset>
  <dataset well='Well A' run='1' record='Desc Run Info' description='Main Pass'>
    <row><value name='Run Number'>1</value><value name='Description'>Main Pass</value></row>
    <row><value name='Run Number'>1</value><value name='Description'>Repeat Pass</value></row>
  </dataset>
  <dataset well='Well A' run='1' record='Desc Record Logs' description='Main Pass'>
    <bag name='Record Type' value='Time Data' />
    <row><value name='Comment'>logs</value><value name='Run Number'>2</value><value name='Description'>Main Pass</value></row>
  </dataset>
  <dataset well='Well A' run='1' record='Desc Survey' description='Main Pass'><row><value name='Record Type'>Survey</value></row></dataset>
  <dataset well='Well A' run='1' record='Desc Var Units' description='Main Pass'>
    <row><value name='Variable IName'>GR</value></row><row><value name='Variable IName'>ROP</value></row>
  </dataset>
  <dataset well='Well A' run='1' record='Remark/Depth' description='Main Pass'><row><value name='Remark'>Casing</value></row></dataset>
  <dataset well='Well A' run='2' record='Remark/Time' description='Main Pass'><row><value name='Remark'>Bit</value></row></dataset>
  <dataset well='Well B' run='1' record='Survey' description='Main Pass'><row><value name='Inclination'>2.5</value></row></dataset>
  <dataset well='Well B' run='3' record='Depth Data' description='Main Pass'><row><value name='GR'>38</value></row></dataset>
</server>";

		public static string Folder;

		private static int s_Writes;

		/// <summary>
		/// A fresh folder holding the server file, and the settings pointed at it.
		/// </summary>
		public static void Setup()
		{
			Folder = Path.Combine(Path.GetTempPath(), "insite-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			Write(Xml);
			Environment.SetEnvironmentVariable("ADI_SERVER_DIR", Folder);
			Environment.SetEnvironmentVariable("ADI_LOCAL_SERVER", Name);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey))
			{
				key.SetValue("Installation Option", 1);
				key.SetValue("IDASPATH", Folder);
			}
		}

		public static string FilePath
		{
			get { return Path.Combine(Folder, Name + ".xml"); }
		}

		/// <summary>
		/// Rewrites the server file, so that a watching connection sees the change.
		/// </summary>
		public static void Write(string xml)
		{
			File.WriteAllText(FilePath, xml);
			// Each write gets its own time, however coarse the file system's clock.
			File.SetLastWriteTimeUtc(FilePath, DateTime.UtcNow.AddSeconds(++s_Writes));
		}

		/// <summary>
		/// Lets the message loop run until the condition holds or the time is up.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return condition();
		}

		/// <summary>
		/// Runs the action, closing each message box it shows (on the box's own thread); gives
		/// their texts.
		/// </summary>
		public static List<string> Messages(Action action)
		{
			List<string> texts = new List<string>();
			List<Form> closing = new List<Form>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null && !closing.Contains(form))
					{
						texts.Add((string)text.GetValue(form));
						closing.Add(form);
						form.BeginInvoke(new MethodInvoker(form.Close));
						break;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return texts;
		}

		/// <summary>
		/// A private field of an object, as the tests reach a dialog's controls.
		/// </summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Disposes the control while a notification from another thread waits in Invoke for this
		/// one; false when the dispose had to be let go after five seconds.
		/// </summary>
		public static bool DisposesDuringANotification(Control control, MethodInvoker notification)
		{
			FieldInfo okToDispose = control.GetType().GetField("bOkTodispose", BindingFlags.NonPublic | BindingFlags.Instance);
			System.Threading.Thread worker = new System.Threading.Thread(delegate() { notification(); });
			worker.IsBackground = true;
			worker.Start();
			DateTime end = DateTime.Now.AddSeconds(5);
			while ((bool)okToDispose.GetValue(control) && DateTime.Now < end)
				System.Threading.Thread.Sleep(1);
			bool released = false;
			using (new System.Threading.Timer(delegate { released = true; okToDispose.SetValue(control, true); }, null, 5000, System.Threading.Timeout.Infinite))
			{
				control.Dispose();
			}
			return !released;
		}

		/// <summary>
		/// A shown form that hosts the control, so the control has a handle and expands.
		/// </summary>
		public static Form Host(Control control)
		{
			Form form = new Form();
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			form.Show();
			Application.DoEvents();
			return form;
		}
	}
}
