/*
 * Checks that the data selector swaps between its strict and relaxed child selectors and keeps the
 * default key across a swap. It also checks that the selector and both children can be disposed
 * again after their form has disposed them. Finally, a double-click on the strict child must come
 * out as the selector's own TreeDoubleClick, with the selector as sender. Each test hosts the
 * selector on a form through TestServer and reaches the children by field name.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class LtDataSelectorTests
	{
		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
		}

		[Test]
		public void SwitchingModesShowsTheOtherSelectorWithTheDefaultKey()
		{
			PriKey key = new PriKey();
			key.Well = "Well B";
			LtDataSelector selector = new LtDataSelector("-Local-", null, 254, null, key, LtDataSelector.DataSelectionMode.STRICT);
			Form form = TestServer.Host(selector);
			Control strict = TestServer.Field<Control>(selector, "StrictSelector");
			Control relaxed = TestServer.Field<Control>(selector, "RelaxedSelector");
			Assert.AreEqual("Well B", selector.GetSelectedPriKey().Well);
			Assert.IsTrue(strict.Visible);
			Assert.IsFalse(relaxed.Visible);

			// Re-initialised with no key, then switched to relaxed, and only then given the key.
			// The relaxed child must still report Well B.
			selector.InitControl("-Local-", null, 254, null, null, LtDataSelector.DataSelectionMode.RELAXED);
			selector.SetSelectionMode(LtDataSelector.DataSelectionMode.RELAXED);
			selector.DefaultKey = key;

			Assert.AreEqual(LtDataSelector.DataSelectionMode.RELAXED, selector.SelectionMode);
			Assert.IsFalse(strict.Visible);
			Assert.IsTrue(relaxed.Visible);
			Assert.AreEqual("Well B", selector.GetSelectedPriKey().Well);
			form.Close();
		}

		[Test]
		public void ControlsDisposedWithTheirFormCanBeDisposedAgain()
		{
			LtDataSelector selector = new LtDataSelector();
			Form form = TestServer.Host(selector);
			Control strict = TestServer.Field<Control>(selector, "StrictSelector");
			Control relaxed = TestServer.Field<Control>(selector, "RelaxedSelector");

			// Disposing the form disposes the controls on it; the second round of Dispose calls
			// below must not throw.
			form.Dispose();

			Assert.DoesNotThrow(delegate { selector.Dispose(); strict.Dispose(); relaxed.Dispose(); });
		}

		[Test]
		public void TheTreesDoubleClickIsPassedOnFromTheSelector()
		{
			LtDataSelector selector = new LtDataSelector();
			Form form = TestServer.Host(selector);
			object sender = null;
			selector.TreeDoubleClick += delegate(object s, EventArgs e) { sender = s; };

			// OnDoubleClick is protected, so reflection raises the strict child's DoubleClick
			// without a mouse.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(TestServer.Field<Control>(selector, "StrictSelector"), new object[] { EventArgs.Empty });

			Assert.AreSame(selector, sender);
			form.Close();
		}
	}
}
