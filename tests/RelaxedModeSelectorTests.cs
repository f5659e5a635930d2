/*
 * Drives the well, run, record, description and sub-record combo boxes of the relaxed mode
 * selector against the XML server that TestServer writes. The combo boxes are reached through
 * reflection by field name. Most tests build the selector through Init, which calls InitParams and
 * then InitData. Other tests cover the server constructor, the filter, the default key, a server
 * change, the server coming back, and a dispose that meets a pending notification.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class RelaxedModeSelectorTests
	{
		private RelaxedModeSelector m_Selector;

		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
		}

		/// <summary>
		/// Casts each item to string, so a non-string item in the combo throws here.
		/// </summary>
		private List<string> Items(string combo)
		{
			List<string> items = new List<string>();
			foreach (object item in TestServer.Field<ComboBox>(m_Selector, combo).Items)
			{
				items.Add((string)item);
			}
			return items;
		}

		/// <summary>
		/// A selector through InitParams and InitData, with the filter's placeholders off.
		/// </summary>
		private DSFilter Init(DSFilter filter)
		{
			// With the placeholders off, each list starts with real data;
			// TheActivePlaceholdersComeFirst shows what they add.
			filter.ShowActiveWellString = false;
			filter.ShowActiveRunString = false;
			filter.ShowActiveDescriptionString = false;
			m_Selector = new RelaxedModeSelector();
			m_Selector.InitParams("-Local-", filter, 254, null, null);
			m_Selector.InitData();
			return filter;
		}

		[Test]
		public void TheServerConstructorFillsTheLists()
		{
			// With a server name, the constructor fills the lists with no InitParams or InitData
			// call.
			m_Selector = new RelaxedModeSelector(TestServer.Name, null);

			PriKey key = m_Selector.GetSelectedPriKey();
			Assert.AreEqual(TestServer.Name, m_Selector.GetServer());
			CollectionAssert.AreEqual(new string[] { "Well A", "Well B" }, Items("WellCombobox"));
			Assert.AreEqual("Well A", key.Well);
			// Run 1 and Main Pass match the server's current element (Well A, run 1, Main Pass),
			// and Drilling is the first option of the T/D Activity list.
			Assert.AreEqual(1, key.Run);
			Assert.AreEqual("Depth Data", key.Record);
			Assert.AreEqual("Main Pass", key.Description);
			CollectionAssert.AreEqual(new string[] { "GR" }, key.Variables);
			Assert.AreEqual("Drilling", key.Activity);
		}

		[Test]
		public void AnotherWellRefillsTheRunsAndRaisesChangeSel()
		{
			Init(new DSFilter());
			int changes = 0;
			m_Selector.ChangeSel += delegate { changes++; };

			TestServer.Field<ComboBox>(m_Selector, "WellCombobox").SelectedItem = "Well B";

			// Well B has datasets only in runs 1 and 3, so the runs show as the aliases BHA 1 and
			// BHA 3.
			CollectionAssert.AreEqual(new string[] { "BHA 1", "BHA 3" }, Items("RunCombobox"));
			Assert.Greater(changes, 0);
		}

		[Test]
		public void ARunDescriptorListsItsSubRecords()
		{
			Init(new DSFilter());

			TestServer.Field<ComboBox>(m_Selector, "RecordCombobox").SelectedItem = "Desc Run Info";

			CollectionAssert.AreEqual(new string[] { "Main Pass" }, Items("DescriptionCombobox"));
			CollectionAssert.Contains(Items("SubRecordCombobox"), "Time Data");
		}

		[Test]
		public void TheFilterNarrowsAndMarksTheLists()
		{
			DSFilter filter = new DSFilter();
			// With IncludeWell false, this list removes Well A, leaving Well B behind the
			// asterisk.
			filter.SetWellFilter(new List<string>(new string[] { "Well A" }));
			filter.IncludeWell = false;
			filter.IncludeAstrixInWell = true;
			filter.IncludeAstrixInRun = true;
			Init(filter);

			CollectionAssert.AreEqual(new string[] { "*", "Well B" }, Items("WellCombobox"));
			Assert.AreEqual("*", Items("RunCombobox")[0]);
			// The record list gets no asterisk because no asterisk flag was set for records.
			CollectionAssert.DoesNotContain(Items("RecordCombobox"), "*");
		}

		[Test]
		public void TheActivePlaceholdersComeFirst()
		{
			m_Selector = new RelaxedModeSelector();
			m_Selector.InitParams("-Local-", new DSFilter(), 254, null, null);
			m_Selector.InitData();

			Assert.AreEqual("{Active Well}", Items("WellCombobox")[0]);
			// Well A has data in runs 1 and 2, so their aliases follow the placeholder.
			CollectionAssert.AreEqual(new string[] { "{Active Run}", "BHA 1", "BHA 2" }, Items("RunCombobox"));
			Assert.AreEqual("{Active Description}", Items("DescriptionCombobox")[0]);
		}

		[Test]
		public void TheDefaultKeyIsSelected()
		{
			Init(new DSFilter());
			PriKey key = new PriKey();
			key.Well = "Well B";
			key.Run = 3;
			key.Activity = "Tripping";

			// Well B with run 3 exists in the data, so the key can be selected as given.
			m_Selector.SelectDefaultKey(key);

			PriKey selected = m_Selector.GetSelectedPriKey();
			Assert.AreEqual("Well B", selected.Well);
			Assert.AreEqual(3, selected.Run);
			Assert.AreEqual("Tripping", selected.Activity);
		}

		[Test]
		public void ChangeServerConnectsToTheOtherServer()
		{
			Init(new DSFilter());
			// A copy of the XML in the same folder makes a second server named Other reachable.
			File.WriteAllText(Path.Combine(TestServer.Folder, "Other.xml"), TestServer.Xml);

			m_Selector.ChangeServer("Other");

			Assert.AreEqual("Other", m_Selector.GetServer());
		}

		[Test]
		public void TheListsAreRefilledWhenTheServerComesBack()
		{
			Init(new DSFilter());
			Form form = TestServer.Host(m_Selector);

			// Deleting the file, then waiting and pumping messages, lets the selector see the
			// server go down before the file returns with Well B's run 3 renamed to Well C.
			File.Delete(TestServer.FilePath);
			System.Threading.Thread.Sleep(500);
			Application.DoEvents();
			TestServer.Write(TestServer.Xml.Replace("well='Well B' run='3'", "well='Well C' run='3'"));

			Assert.IsTrue(TestServer.WaitFor(delegate { return Items("WellCombobox").Contains("Well C"); }, 8000));
			form.Close();
		}

		[Test]
		public void TheSelectorIsDisposedWhileAServerDownNotificationWaitsForIt()
		{
			Init(new DSFilter());
			Form form = TestServer.Host(m_Selector);

			// DisposesDuringANotification returns true only if Dispose finished before its
			// five-second timer had to force bOkTodispose.
			Assert.IsTrue(TestServer.DisposesDuringANotification(m_Selector, m_Selector.OnServerDownNotification));
			form.Close();
		}
	}
}
