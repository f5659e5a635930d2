using System.Collections.Generic;
using System.Windows.Forms;
using NUnit.Framework;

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

		[Test]
		public void ExpandingTheServerListsItsWells()
		{
			m_Tree.InitParams("-Local-", null, 254, null, null);
			m_Tree.InitData();
			m_Tree.Nodes[0].Expand();

			Assert.AreEqual(TestServer.Name, m_Tree.Nodes[0].Text);
			CollectionAssert.AreEqual(new string[] { "Well A", "Well B" }, Texts(m_Tree.Nodes[0].Nodes));
		}
	}
}
