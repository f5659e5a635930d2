/*
 * Drives the server selection dialog against a network list holding two servers in the user's
 * domain and one elsewhere. Only TestServer has a data file, so Missing fails its test. Tests
 * click buttons through reflection and pump messages while the dialog's worker threads list and
 * test servers. Each test then reads the results from the list view's image indices and the
 * enabled state of the buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class ServerSelectionDlgTests
	{
		/// <summary>
		/// Image index 1 is what Test waits to leave, so it marks a test not yet finished.
		/// </summary>
		private const int On = 0, Off = 2;
		private ServerSelectionDlg m_Dialog;

		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
			string list = Path.Combine(TestServer.Folder, "network.txt");
			// Only the two servers of the user's domain are expected in the list; OTHER's Far is
			// not.
			File.WriteAllText(list, Environment.UserDomainName + " " + TestServer.Name + " 0x3\n" + Environment.UserDomainName + " Missing 0x3\nOTHER Far 0x3\n");
			Environment.SetEnvironmentVariable("NETWORK_SERVER_LIST", list);
			// The dialog's worker threads must leave its controls to its own thread.
			Control.CheckForIllegalCrossThreadCalls = true;
			m_Dialog = new ServerSelectionDlg();
			m_Dialog.Show();
			// Waits for the worker to list those two servers before any test starts.
			Assert.IsTrue(TestServer.WaitFor(delegate { return Servers.Items.Count == 2; }, 5000));
		}

		[TearDown]
		public void TearDown()
		{
			if (!m_Dialog.IsDisposed)
				m_Dialog.Close();
			// Restored so that later fixtures run without the cross-thread check.
			Control.CheckForIllegalCrossThreadCalls = false;
		}

		private ListView Servers
		{
			get { return TestServer.Field<ListView>(m_Dialog, "lvServers"); }
		}

		private Button Button(string name)
		{
			return TestServer.Field<Button>(m_Dialog, name);
		}

		/// <summary>
		/// Selects a listed server and tests it, closing the failure message a dead one shows.
		/// </summary>
		private void Test(int index)
		{
			Servers.Items[index].Selected = true;
			// Messages closes any failure box the test shows, so PerformClick cannot block on it.
			TestServer.Messages(delegate
			{
				Button("buttonTest").PerformClick();
				TestServer.WaitFor(delegate { return Servers.Items[index].ImageIndex != 1; }, 5000);
			});
		}

		[Test]
		public void AServerWithDataTestsOnAndCanBeChosen()
		{
			Assert.AreEqual(Environment.UserDomainName, m_Dialog.DomainName);
			Assert.AreEqual(TestServer.Name, Servers.Items[0].Text);
			Servers.Items[0].Selected = true;
			// OK stays disabled until the selected server has tested on.
			Assert.IsFalse(Button("OkButton").Enabled);

			Test(0);

			Assert.AreEqual(On, Servers.Items[0].ImageIndex);
			Assert.IsTrue(Button("OkButton").Enabled);
			Assert.AreEqual(TestServer.Name, m_Dialog.ServerName);
			// Deselecting the item disables both OK and Test again.
			Servers.Items[0].Selected = false;
			Assert.IsFalse(Button("OkButton").Enabled);
			Assert.IsFalse(Button("buttonTest").Enabled);
		}

		[Test]
		public void AServerWithoutDataTestsOff()
		{
			// The data-access stand-in's failure message box is shown from the test's thread, and
			// Mono's modal loop disables the dialog from there.
			Control.CheckForIllegalCrossThreadCalls = false;
			Test(1);

			Assert.AreEqual(Off, Servers.Items[1].ImageIndex);
			Assert.IsFalse(Button("OkButton").Enabled);
		}

		[Test]
		public void TestAllMarksEveryServer()
		{
			Button("buttonTestAll").PerformClick();

			Assert.IsTrue(TestServer.WaitFor(delegate { return Button("buttonTestAll").Enabled; }, 5000));
			Assert.AreEqual(On, Servers.Items[0].ImageIndex);
			Assert.AreEqual(Off, Servers.Items[1].ImageIndex);
		}

		[Test]
		public void AbortStopsTestAll()
		{
			Button("buttonTestAll").PerformClick();
			// Abort comes straight after Test All, so the second server is left at index 1,
			// untested.
			Button("buttonAbort").PerformClick();

			Assert.IsTrue(TestServer.WaitFor(delegate { return Button("buttonTestAll").Enabled; }, 5000));
			Assert.AreEqual(1, Servers.Items[1].ImageIndex);
		}

		[Test]
		public void AManualServerIsTestedByName()
		{
			TestServer.Field<RadioButton>(m_Dialog, "rbManual").Checked = true;
			TestServer.Field<TextBox>(m_Dialog, "tbManual").Text = TestServer.Name;

			Button("buttonTest").PerformClick();

			Assert.IsTrue(TestServer.WaitFor(delegate { return Button("OkButton").Enabled; }, 5000));
			// A server entered by hand gives an empty domain name.
			Assert.AreEqual("", m_Dialog.DomainName);
			Assert.AreEqual(TestServer.Name, m_Dialog.ServerName);
		}

		[Test]
		public void TheButtonsAreCaptionedAndCancelCloses()
		{
			m_Dialog.Close();
			m_Dialog = new ServerSelectionDlg();
			List<string> captions = new List<string>();
			foreach (string name in new string[] { "OkButton", "cancelButton", "helpButton", "buttonTest", "buttonTestAll", "buttonAbort" })
			{
				captions.Add(Button(name).Text);
			}
			// Cancel once the domains are listed: Mono can fail when an abort meets a thread as it ends.
			m_Dialog.Shown += delegate
			{
				// Cancel waits for _mainThread to finish listing domains.
				TestServer.WaitFor(delegate { return !TestServer.Field<System.Threading.Thread>(m_Dialog, "_mainThread").IsAlive; }, 5000);
				Button("cancelButton").PerformClick();
			};

			Assert.AreEqual(DialogResult.Cancel, m_Dialog.ShowDialog());
			// The captions were read before ShowDialog, from the freshly built dialog.
			CollectionAssert.AreEqual(new string[] { "OK", "Cancel", "Help", "Test", "Test All", "Abort" }, captions);
		}
	}
}
