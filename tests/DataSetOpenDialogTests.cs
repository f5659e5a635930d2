/*
 * NUnit tests that show a DataSetOpenDialog in strict or relaxed mode, drive it through fields
 * reached with TestServer.Field, and check the PriKey it reports, its DialogResult and title, and
 * the messages it shows. NUnit runs SetUp before each test and TearDown after it, so every test
 * starts from TestServer.Setup and leaves no dialog open. Show builds the dialog and pumps the
 * message loop once. Select walks the strict tree by node text, and Click presses a button field
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class DataSetOpenDialogTests
	{
		/// <summary>
		/// Set by Show or directly by a test; TearDown closes only what is stored here, so a test
		/// that builds its own dialog must assign it here too.
		/// </summary>
		private DataSetOpenDialog m_Dialog;

		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
		}

		[TearDown]
		public void TearDown()
		{
			// Skips tests that never built a dialog and dialogs that are already disposed.
			if (m_Dialog != null && !m_Dialog.IsDisposed)
				m_Dialog.Close();
		}

		private void Show(LtDataSelector.DataSelectionMode mode)
		{
			m_Dialog = new DataSetOpenDialog(mode);
			m_Dialog.Show();
			// Processes pending window messages, so work queued by showing the form is done before
			// the test reads the tree or the key.
			Application.DoEvents();
		}

		private LtTreeCtrl Tree
		{
			// Goes through two fields in turn: the dialog's m_DataSelector, then that selector's
			// StrictSelector. Renaming either field breaks every test that uses Tree.
			get { return TestServer.Field<LtTreeCtrl>(TestServer.Field<LtDataSelector>(m_Dialog, "m_DataSelector"), "StrictSelector"); }
		}

		/// <summary>
		/// Expands the tree along the node texts and selects the last node.
		/// </summary>
		private void Select(params string[] path)
		{
			// The first root node is the start, and the path texts name the levels below it.
			TreeNode node = Tree.Nodes[0];
			node.Expand();
			foreach (string text in path)
			{
				foreach (TreeNode child in node.Nodes)
				{
					// Only the first child with that text is taken. When none matches, node stays
					// the parent, so the selection stops short without failing here.
					if (child.Text == text)
					{
						node = child;
						break;
					}
				}
				// Each level is expanded before its children are searched, which matters if the
				// tree adds children only on expand.
				node.Expand();
			}
			Tree.SelectedNode = node;
		}

		private void Click(string button)
		{
			// PerformClick raises Click as a user click would, but it does nothing when the button
			// cannot be selected, for example when it is disabled or hidden.
			TestServer.Field<Button>(m_Dialog, button).PerformClick();
		}

		[Test]
		public void StrictOkAcceptsAFullKey()
		{
			Show(LtDataSelector.DataSelectionMode.STRICT);
			Select("Well A", "BHA 1", "Main Pass", "Depth Data", "GR");
			// The key is read before OK is pressed, and the asserts check this object, whatever
			// the click does to the dialog.
			PriKey key = m_Dialog.GetSelectedPriKey();

			Click("OkButton");

			Assert.AreEqual(DialogResult.OK, m_Dialog.DialogResult);
			// Strict mode is expected to title the dialog Open; the relaxed test expects New.
			Assert.AreEqual("Open", m_Dialog.Text);
			Assert.AreEqual("Well A", key.Well);
			Assert.AreEqual(1, key.Run);
			Assert.AreEqual("Main Pass", key.Description);
			Assert.AreEqual("Depth Data", key.Record);
			CollectionAssert.AreEqual(new string[] { "GR" }, key.Variables);
			Assert.IsFalse(key.ReadOnly);
		}

		[Test]
		public void OkApplyAndCtrlARefuseAKeyWithoutRecordOrVariable()
		{
			Show(LtDataSelector.DataSelectionMode.STRICT);
			Select("Well A", "BHA 1", "Main Pass", "Depth Data");
			int applied = 0;
			// Counts Apply notifications, so the test can show that Apply never fired for a key
			// without a variable.
			m_Dialog.OnApplyHandler += delegate { applied++; };

			// Runs the three attempts and returns the message texts they produced; one refusal is
			// expected from each attempt.
			List<string> messages = TestServer.Messages(delegate
			{
				Click("OkButton");
				Click("applyButton");
				// Ctrl+A is fed through the protected Form.OnKeyUp by reflection, since there is
				// no real keyboard input; it is expected to be refused like OK and Apply.
				typeof(Form).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(m_Dialog, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
			});

			// Three messages, one each for OK, Apply and Ctrl+A; only the first text is checked.
			Assert.AreEqual(3, messages.Count);
			Assert.AreEqual("Need to define Well Run Record and Description elements of the key", messages[0]);
			Assert.AreEqual(0, applied);
			Assert.AreNotEqual(DialogResult.OK, m_Dialog.DialogResult);
		}

		[Test]
		public void ApplyAndDoubleClickAcceptAFullKey()
		{
			Show(LtDataSelector.DataSelectionMode.STRICT);
			// The path goes one level below the variable, to the activity Drilling, so the key
			// also gets its Activity part.
			Select("Well A", "BHA 1", "Main Pass", "Depth Data", "GR", "Drilling");
			PriKey applied = null;
			// The key is read inside the Apply handler, while the selection that Apply accepted is
			// still current.
			m_Dialog.OnApplyHandler += delegate { applied = m_Dialog.GetSelectedPriKey(); };

			Click("applyButton");
			Assert.AreEqual("Drilling", applied.Activity);
			// The double click goes through the protected Control.OnDoubleClick on the tree, and
			// it is expected to close the dialog with OK, as the OK button does.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(Tree, new object[] { EventArgs.Empty });

			Assert.AreEqual(DialogResult.OK, m_Dialog.DialogResult);
		}

		[Test]
		public void KeysAreReadOnlyAboveInstallationOptionOne()
		{
			// The value 2 is written under LocalMachine before the dialog is shown; CreateSubKey
			// opens the key when it already exists.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey))
			{
				key.SetValue("Installation Option", 2);
			}
			Show(LtDataSelector.DataSelectionMode.STRICT);
			Select("Well A");

			Assert.IsTrue(m_Dialog.GetSelectedPriKey().ReadOnly);
		}

		[Test]
		public void TheSixArgumentFormSelectsTheDefaultKey()
		{
			PriKey key = new PriKey();
			key.Well = "Well A";
			key.Run = 2;
			key.Description = "Main Pass";
			// 254 equals DataBaseConstants.KEYFIELDS.ALL_KEYFIELDS: 2+4+8+16+32+64+128. The
			// default key names run 2, so selecting it shows that the constructor honours the key
			// rather than the first run.
			m_Dialog = new DataSetOpenDialog("-Local-", new DSFilter(), 254, null, key, LtDataSelector.DataSelectionMode.STRICT);
			m_Dialog.Show();
			Application.DoEvents();

			PriKey selected = m_Dialog.GetSelectedPriKey();
			Assert.AreEqual("Well A", selected.Well);
			Assert.AreEqual(2, selected.Run);
		}

		[Test]
		public void RelaxedGivesTheKeyOfTheFilledLists()
		{
			// Nothing is selected: in relaxed mode the key is expected to come from the first
			// entries the lists hold when the dialog opens.
			Show(LtDataSelector.DataSelectionMode.RELAXED);

			PriKey key = m_Dialog.GetSelectedPriKey();
			Click("OkButton");

			Assert.AreEqual("New", m_Dialog.Text);
			Assert.AreEqual(DialogResult.OK, m_Dialog.DialogResult);
			Assert.AreEqual("Well A", key.Well);
			Assert.AreEqual(1, key.Run);
			Assert.AreEqual("Main Pass", key.Description);
			Assert.AreEqual("Depth Data", key.Record);
			CollectionAssert.AreEqual(new string[] { "GR" }, key.Variables);
			Assert.AreEqual("Drilling", key.Activity);
		}

		[Test]
		public void RelaxedOkRefusesAnEmptyWell()
		{
			Show(LtDataSelector.DataSelectionMode.RELAXED);
			RelaxedModeSelector relaxed = TestServer.Field<RelaxedModeSelector>(TestServer.Field<LtDataSelector>(m_Dialog, "m_DataSelector"), "RelaxedSelector");
			// Empties the well combo box, reached through m_DataSelector and then RelaxedSelector,
			// so OK sees a key with no well.
			TestServer.Field<ComboBox>(relaxed, "WellCombobox").Text = "";

			List<string> messages = TestServer.Messages(delegate { Click("OkButton"); });

			// Relaxed mode refuses with the same text as strict mode.
			CollectionAssert.AreEqual(new string[] { "Need to define Well Run Record and Description elements of the key" }, messages);
			Assert.AreNotEqual(DialogResult.OK, m_Dialog.DialogResult);
		}

		[Test]
		public void HelpIsNotAvailable()
		{
			Show(LtDataSelector.DataSelectionMode.STRICT);

			List<string> messages = TestServer.Messages(delegate { Click("helpButton"); });

			// Help is expected to give exactly one message, MSG_HELP_NOT_AVAILABLE.
			CollectionAssert.AreEqual(new string[] { InsiteConstants.MSG_HELP_NOT_AVAILABLE }, messages);
		}
	}
}
