/*
 * Exercises the tree that lists a data server's wells, runs, records, descriptions and variables.
 * It covers how the display mask and key order shape the levels, selecting a default key and
 * reading it back, the context menu, searching down and up, and following changes to the server's
 * backing file. SetUp clears the stored explorer settings and hosts a fresh tree on a form, so a
 * registry key order applies only where a test writes one. The tests expand each level before
 * reading its children, which Open does along a path of node texts.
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
	public class LtTreeCtrlTests
	{
		private LtTreeCtrl m_Tree;
		private Form m_Form;

		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
			// Removes any stored key display order, which would otherwise rearrange the levels
			// every test expects.
			Registry.LocalMachine.DeleteSubKeyTree(RegistrySetting.RegBaseKey + @"\InsiteExplorer", false);
			m_Tree = new LtTreeCtrl();
			m_Form = TestServer.Host(m_Tree);
		}

		[TearDown]
		public void TearDown()
		{
			m_Form.Close();
		}

		private static List<string> Texts(TreeNodeCollection nodes)
		{
			List<string> texts = new List<string>();
			foreach (TreeNode node in nodes)
			{
				texts.Add(node.Text);
			}
			return texts;
		}

		/// <summary>
		/// Expands the path of node texts from the server node and gives the last node.
		/// </summary>
		private TreeNode Open(params string[] path)
		{
			TreeNode node = m_Tree.Nodes[0];
			node.Expand();
			foreach (string text in path)
			{
				// A text that is not among the children gives index -1, and the indexer throws,
				// failing the test at that step.
				node = node.Nodes[Texts(node.Nodes).IndexOf(text)];
				node.Expand();
			}
			return node;
		}

		/// <summary>
		/// Passing null as the order leaves it to the stored registry setting, as
		/// TheRegistryOrderPutsRunsAboveWells shows.
		/// </summary>
		private void Init(int displayFields, PriKey.PrimaryKeyParts[] order)
		{
			m_Tree.InitParams("-Local-", null, displayFields, order, null);
			m_Tree.InitData();
		}

		[Test]
		public void ExpandingTheServerListsItsWells()
		{
			Init(254, null);
			m_Tree.Nodes[0].Expand();

			Assert.AreEqual(TestServer.Name, m_Tree.Nodes[0].Text);
			CollectionAssert.AreEqual(new string[] { "Well A", "Well B" }, Texts(m_Tree.Nodes[0].Nodes));
		}

		[Test]
		public void TheDialogsOrderAndMaskGiveWellRunDescriptionRecordVariableActivity()
		{
			PriKey.PrimaryKeyParts[] order = {
				PriKey.PrimaryKeyParts.field, PriKey.PrimaryKeyParts.job, PriKey.PrimaryKeyParts.Run,
				PriKey.PrimaryKeyParts.description, PriKey.PrimaryKeyParts.RigSonSur,
				PriKey.PrimaryKeyParts.presentation, PriKey.PrimaryKeyParts.pass };
			// With this mask and order the levels are Well, Run (BHA), Description (pass), Record,
			// Variable and Activity, as traced by the asserts below.
			Init(0x1DE, order);

			CollectionAssert.AreEqual(new string[] { "BHA 1", "BHA 2" }, Texts(Open("Well A").Nodes));
			CollectionAssert.AreEqual(new string[] { "Main Pass", "Repeat Pass" }, Texts(Open("Well A", "BHA 1").Nodes));
			CollectionAssert.Contains(Texts(Open("Well A", "BHA 1", "Main Pass").Nodes), "Depth Data");
			CollectionAssert.AreEqual(new string[] { "GR", "ROP", "T/D Activity" }, Texts(Open("Well A", "BHA 1", "Main Pass", "Depth Data").Nodes));
			CollectionAssert.AreEqual(new string[] { "Drilling", "Tripping" }, Texts(Open("Well A", "BHA 1", "Main Pass", "Depth Data", "GR").Nodes));
		}

		[Test]
		public void TheRegistryOrderPutsRunsAboveWells()
		{
			// The SetUp tree is dropped, the order 1, 3, 2, 4 is stored, and only then is a new
			// tree built and initialised. Runs are then expected at the top with wells beneath
			// them.
			m_Form.Close();
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey + @"\InsiteExplorer\PrimaryKeyDisplayOrder"))
			{
				key.SetValue("FirstKey", 1);
				key.SetValue("SecondKey", 3);
				key.SetValue("ThirdKey", 2);
				key.SetValue("ForthKey", 4);
			}
			m_Tree = new LtTreeCtrl();
			m_Form = TestServer.Host(m_Tree);
			Init(254, null);

			CollectionAssert.AreEqual(new string[] { "BHA 1", "BHA 2", "BHA 3" }, Texts(Open().Nodes));
			CollectionAssert.AreEqual(new string[] { "Well A", "Well B" }, Texts(Open("BHA 1").Nodes));
		}

		[Test]
		public void SubRecordsAreListedOnlyUnderRunDescriptors()
		{
			Init(254, null);
			// The run descriptor's descriptions are listed last, so a key left over from them would
			// show sub-records under the plain record as well.
			Open("Well A", "BHA 1", "Depth Data");
			List<string> subRecords = Texts(Open("Well A", "BHA 1", "Desc Run Info", "Main Pass").Nodes);
			Open("Well A", "BHA 1", "Desc Run Info");
			// Opened straight after the run descriptor, so the plain record's description must
			// list variables, not sub-records.
			List<string> variables = Texts(Open("Well A", "BHA 1", "Depth Data", "Main Pass").Nodes);

			CollectionAssert.AreEqual(new string[] { "Depth Data", "Time Data", "Desc Run Info", "Desc Record Logs", "Desc Survey", "Desc Var Units", "Remark/Depth" }, subRecords);
			CollectionAssert.AreEqual(new string[] { "GR", "ROP", "T/D Activity" }, variables);
		}

		[Test]
		public void TheDefaultKeyIsSelectedAndReadBack()
		{
			Init(254, null);
			PriKey key = new PriKey();
			key.Well = "Well A";
			key.Run = 1;
			key.Record = "Depth Data";
			key.Description = "Repeat Pass";

			// Selects the node for the key's well, run, record and description, ending at Repeat
			// Pass.
			m_Tree.SelectDefaultItem(key);
			PriKey selected = m_Tree.GetSelectedPriKey();

			Assert.AreEqual("Repeat Pass", m_Tree.SelectedNode.Text);
			Assert.AreEqual("Well A", selected.Well);
			Assert.AreEqual(1, selected.Run);
			Assert.AreEqual("Depth Data", selected.Record);
			// The grandparent of Repeat Pass is BHA 1 and matches the key; Well B, the server's
			// second child, does not.
			Assert.IsTrue(m_Tree.CompareKey(m_Tree.SelectedNode.Parent.Parent, key));
			Assert.IsFalse(m_Tree.CompareKey(m_Tree.Nodes[0].Nodes[1], key));
		}

		[Test]
		public void SelectingANodeRaisesChanged()
		{
			Init(254, null);
			int changes = 0;
			m_Tree.Changed += delegate { changes++; };

			m_Tree.SelectedNode = Open("Well B");

			Assert.AreEqual(1, changes);
		}

		[Test]
		public void TheContextMenuCollapsesAndExpands()
		{
			Init(254, null);
			Open("Well A");
			// ContextMenu may be null, in which case the m_TreeContextMenu field supplies the
			// items; the first item collapses.
			Menu.MenuItemCollection items = m_Tree.ContextMenu == null
				? TestServer.Field<ContextMenu>(m_Tree, "m_TreeContextMenu").MenuItems : m_Tree.ContextMenu.MenuItems;

			items[0].PerformClick();
			Assert.IsFalse(m_Tree.Nodes[0].IsExpanded);
			CollectionAssert.AreEqual(new string[] { "Collapse All", "Expand All", "Find Key" },
				new string[] { items[0].Text, items[1].Text, items[2].Text });
		}

		/// <summary>
		/// Searches well, run and description text, with match case and whole string left at their
		/// defaults.
		/// </summary>
		private FindVarData Search(string text, FindVarData.SearchDirection direction)
		{
			FindVarData data = new FindVarData();
			data.SearchStr = text;
			data.Direction = direction;
			data.IsWell = true;
			data.IsRun = true;
			data.IsDescription = true;
			return data;
		}

		[Test]
		public void SearchingDownSelectsTheNextMatch()
		{
			Init(254, null);
			m_Tree.SelectedNode = Open("Well A");

			// From Well A, the first Repeat Pass downwards lies under BHA 1's Depth Data.
			Assert.IsTrue(m_Tree.SearchForVariable(Search("Repeat Pass", FindVarData.SearchDirection.DOWN)));
			Assert.AreEqual("Repeat Pass", m_Tree.SelectedNode.Text);
			Assert.AreEqual("Depth Data", m_Tree.SelectedNode.Parent.Text);
		}

		[Test]
		public void SearchingDownAgainMovesOnToLaterBranches()
		{
			Init(254, null);
			m_Tree.SelectedNode = Open("Well A", "BHA 1", "Depth Data", "Main Pass");

			// From Main Pass under Depth Data, the next Main Pass is the one under Time Data.
			Assert.IsTrue(m_Tree.SearchForVariable(Search("Main Pass", FindVarData.SearchDirection.DOWN)));
			Assert.AreEqual("Time Data", m_Tree.SelectedNode.Parent.Text);
			// From the last record of BHA 2 under Well A, searching down must cross into the next
			// well.
			m_Tree.SelectedNode = Open("Well A", "BHA 2", "Remark/Time");
			Assert.IsTrue(m_Tree.SearchForVariable(Search("Well B", FindVarData.SearchDirection.DOWN)));
			Assert.AreEqual("Well B", m_Tree.SelectedNode.Text);
		}

		[Test]
		public void SearchingUpFromTheLastWellFindsTheFirst()
		{
			Init(254, null);
			m_Tree.SelectedNode = Open("Well B");

			Assert.IsTrue(m_Tree.SearchForVariable(Search("Well A", FindVarData.SearchDirection.UP)));
			Assert.AreEqual("Well A", m_Tree.SelectedNode.Text);
		}

		[Test]
		public void SearchingUpWithNothingSelectedSaysThereIsNoFurtherNode()
		{
			Init(254, null);
			// With nothing selected, searching up fails and shows MSG_NO_MATCH_FOUND.
			m_Tree.SelectedNode = null;
			bool found = true;

			List<string> messages = TestServer.Messages(delegate { found = m_Tree.SearchForVariable(Search("Well A", FindVarData.SearchDirection.UP)); });

			Assert.IsFalse(found);
			CollectionAssert.AreEqual(new string[] { InsiteConstants.MSG_NO_MATCH_FOUND }, messages);
		}

		[Test]
		public void SearchingDownPastTheLastMatchFindsNothing()
		{
			Init(254, null);
			m_Tree.SelectedNode = Open("Well B");

			// Well B is the last well and the search does not wrap, so nothing below it matches.
			Assert.IsFalse(m_Tree.SearchForVariable(Search("Well A", FindVarData.SearchDirection.DOWN)));
		}

		[Test]
		public void MatchStrHonoursCaseAndWholeString()
		{
			// The fourth and fifth arguments are case and whole string. "well a" matches "Well A"
			// only when case is off, and "Well" matches only when whole string is off.
			Assert.IsTrue(m_Tree.MatchStr("Well A", "well a", false, true, false));
			Assert.IsFalse(m_Tree.MatchStr("Well A", "well a", true, true, false));
			Assert.IsTrue(m_Tree.MatchStr("Well A", "Well", true, false, false));
			Assert.IsFalse(m_Tree.MatchStr("Well A", "Well", true, true, false));
		}

		[Test]
		public void AChangeOfTheCurrentWellMarksTheNewActiveWell()
		{
			Init(254, null);
			TreeNode wellB = Open("Well B");
			Assert.IsFalse(wellB.NodeFont.Bold);

			// Rewrites the server's backing file with Well B as current; the tree reacts on its
			// own, so the test polls for up to 5000 ms.
			TestServer.Write(TestServer.Xml.Replace("<current well='Well A'", "<current well='Well B'"));

			Assert.IsTrue(TestServer.WaitFor(delegate { return wellB.NodeFont.Italic; }, 5000));
		}

		[Test]
		public void TheTreeClearsWhenTheServerGoesAndIsRebuiltWhenItComesBack()
		{
			Init(254, null);
			Open("Well A");

			// Deleting the backing file takes the server down and should empty the tree; writing
			// it back should restore one server node.
			System.IO.File.Delete(TestServer.FilePath);
			Assert.IsTrue(TestServer.WaitFor(delegate { return m_Tree.Nodes.Count == 0; }, 5000));
			TestServer.Write(TestServer.Xml);

			Assert.IsTrue(TestServer.WaitFor(delegate { return m_Tree.Nodes.Count == 1; }, 5000));
			Assert.AreEqual(TestServer.Name, m_Tree.Nodes[0].Text);
		}

		[Test]
		public void TheTreeIsDisposedWhileAServerDownNotificationWaitsForIt()
		{
			Init(254, null);

			Assert.IsTrue(TestServer.DisposesDuringANotification(m_Tree, m_Tree.OnServerDownNotification));
		}
	}
}
