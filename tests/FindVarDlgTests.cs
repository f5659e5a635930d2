/*
 * Drives the find dialog through its private controls. It checks that a FindVarData passed in sets
 * the options, that edits reach that same object when Find is pressed, and that the empty-string
 * and help prompts appear. SetUp builds the data, shows the dialog and pumps messages. The tests
 * reach controls by field name through Control<T>, and TearDown closes the dialog only if Find has
 * not already disposed it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NUnit.Framework;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class FindVarDlgTests
	{
		private FindVarDlg m_Dialog;
		private FindVarData m_Data;

		[SetUp]
		public void SetUp()
		{
			m_Data = new FindVarData();
			m_Data.IsMatchCase = true;
			m_Data.IsRun = true;
			// UP is expected to check m_UpRB, and SearchStr "ROP" is expected to select the second
			// entry of the find list.
			m_Data.Direction = FindVarData.SearchDirection.UP;
			m_Data.SetFindList(new ArrayList(new string[] { "GR", "ROP" }));
			m_Data.SearchStr = "ROP";
			m_Dialog = new FindVarDlg(m_Data);
			m_Dialog.Show();
			// Pumps pending window messages so the shown dialog has handled them before the tests
			// read its controls.
			Application.DoEvents();
		}

		[TearDown]
		public void TearDown()
		{
			// Pressing Find leaves the dialog disposed, so only a live dialog is closed here.
			if (!m_Dialog.IsDisposed)
				m_Dialog.Close();
		}

		/// <summary>
		/// Looks up a dialog member by its field name through TestServer.Field, so the tests can
		/// drive private controls.
		/// </summary>
		private T Control<T>(string name)
		{
			return TestServer.Field<T>(m_Dialog, name);
		}

		[Test]
		public void TheOptionsAndSearchStringsRoundTrip()
		{
			Assert.IsTrue(Control<CheckBox>("m_MatchCaseXB").Checked);
			Assert.IsTrue(Control<CheckBox>("m_MatchRunXB").Checked);
			Assert.IsTrue(Control<RadioButton>("m_UpRB").Checked);
			Assert.AreEqual("ROP", Control<ComboBox>("m_FindCB").SelectedItem);
			Assert.AreEqual("ROP", m_Data.SearchStr);
			// Picking index 0 changes m_Data.SearchStr straight away, without pressing Find.
			Control<ComboBox>("m_FindCB").SelectedIndex = 0;
			Assert.AreEqual("GR", m_Data.SearchStr);

			Control<CheckBox>("m_MatchWholeStringXB").Checked = false;
			Control<RadioButton>("m_DownRB").Checked = true;
			Control<ComboBox>("m_FindCB").Text = "Hookload";
			// Taken before the click; AreSame below expects the very object given to the
			// constructor, which the click then fills.
			FindVarData data = m_Dialog.GetFindVarData();
			Control<Button>("m_FindKeyPB").PerformClick();

			Assert.IsTrue(m_Dialog.IsDisposed);
			// A second Dispose after Find has closed the dialog must not throw.
			Assert.DoesNotThrow(m_Dialog.Dispose);
			Assert.AreSame(m_Data, data);
			Assert.IsFalse(data.IsMatchWholeString);
			Assert.AreEqual(FindVarData.SearchDirection.DOWN, data.Direction);
			Assert.AreEqual("Hookload", data.SearchStr);
			// The new search text is appended after the existing entries: {"GR", "ROP"} becomes
			// {"GR", "ROP", "Hookload"}.
			CollectionAssert.AreEqual(new string[] { "GR", "ROP", "Hookload" }, data.GetFindList());
		}

		[Test]
		public void AnEmptySearchStringIsRefusedUnlessDescriptionsAreSearched()
		{
			Control<ComboBox>("m_FindCB").Text = "";

			List<string> refused = TestServer.Messages(delegate { Control<Button>("m_FindKeyPB").PerformClick(); });
			// With Match Description ticked, the same empty string is accepted: no message, and
			// the dialog closes.
			Control<CheckBox>("m_MatchDescriptionXB").Checked = true;
			List<string> accepted = TestServer.Messages(delegate { Control<Button>("m_FindKeyPB").PerformClick(); });

			CollectionAssert.AreEqual(new string[] { "Please specify a search string." }, refused);
			CollectionAssert.IsEmpty(accepted);
			Assert.IsTrue(m_Dialog.IsDisposed);
		}

		[Test]
		public void HelpSaysTheHelpFileIsMissing()
		{
			List<string> messages = TestServer.Messages(delegate { Control<Button>("m_HelpPB").PerformClick(); });

			CollectionAssert.AreEqual(new string[] { "Cannot display help file, .chm file not found" }, messages);
		}
	}
}
