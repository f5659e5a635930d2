/*
 * Checks the utility helpers, one fixture each: per-element resampling of vector bins, conversion
 * of numeric arrays to float arrays, registry settings and the primary-key display order, showing
 * and logging exceptions, strings and bitmaps from a resource library or an assembly, and the key
 * filter of NumericTextBox. Fixtures that touch the registry or files call TestServer.Setup first.
 * They then write what they need under RegistrySetting.RegBaseKey or TestServer.Folder. Their
 * expectations therefore rest on that setup having run before each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class GeneralVectorUtilTests
	{
		/// <summary>
		/// Resamples the bins down to 2 elements. With four bins each element averages two: {10,
		/// 20, 30, 40} gives 15 and 35.
		/// </summary>
		private static object Resample(VectorVariableAttributes.VectorDataType type, Array bins, BitField valid, out BitField outValid)
		{
			object output = null;
			outValid = null;
			new GeneralVectorUtil(type, 0, 360).ResampleElements(bins.Length, bins, valid, 2, ref output, ref outValid);
			return output;
		}

		[Test]
		public void EachElementTypeIsAveragedIntoItsOwnType()
		{
			BitField valid;
			Dictionary<VectorVariableAttributes.VectorDataType, Array> bins = new Dictionary<VectorVariableAttributes.VectorDataType, Array>();
			bins[VectorVariableAttributes.VectorDataType.LONG_TYPE] = new sbyte[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.BYTE_TYPE] = new byte[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.SHORT_TYPE] = new short[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.USHORT_TYPE] = new ushort[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.INT_TYPE] = new int[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.UINT_TYPE] = new uint[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.FLOAT_TYPE] = new float[] { 10, 20, 30, 40 };
			bins[VectorVariableAttributes.VectorDataType.DOUBLE_TYPE] = new double[] { 10, 20, 30, 40 };

			foreach (KeyValuePair<VectorVariableAttributes.VectorDataType, Array> pair in bins)
			{
				Array output = (Array)Resample(pair.Key, pair.Value, null, out valid);

				// Each result must come back as an array of the same element type as its input.
				Assert.AreEqual(pair.Value.GetType(), output.GetType(), pair.Key.ToString());
				Assert.AreEqual(15, Convert.ToDouble(output.GetValue(0)), pair.Key.ToString());
				Assert.AreEqual(35, Convert.ToDouble(output.GetValue(1)), pair.Key.ToString());
				// With no validity field passed in, both output elements are expected to be valid.
				Assert.IsTrue(valid[0] && valid[1]);
			}
		}

		[Test]
		public void ARangeWithNoValidBinGivesAnInvalidElement()
		{
			// Only bins 0 and 1 are flagged. Element 0 averages 10 and 20 to 15, while element 1
			// has no flagged bin and must come out invalid; its value is not checked.
			BitField bits = new BitField(4);
			bits[0] = true;
			bits[1] = true;
			BitField valid;

			double[] output = (double[])Resample(VectorVariableAttributes.VectorDataType.DOUBLE_TYPE, new double[] { 10, 20, 30, 40 }, bits, out valid);

			Assert.AreEqual(15, output[0]);
			Assert.IsTrue(valid[0]);
			Assert.IsFalse(valid[1]);
		}

		[Test]
		public void InvalidBinsAreLeftOutOfTheAverage()
		{
			// Every bin except bin 3 is flagged valid.
			BitField bits = new BitField(6);
			for (int i = 0; i < 6; i++)
				bits[i] = i != 3;
			object output = null;
			BitField valid = null;

			// Six bins go to four elements, so each element spans one and a half bins. The
			// expected values fit that: (100+100+200)/3 = 133, (200+300+300)/3 = 266 after
			// truncation to short, bin 4 alone gives 500 because bin 3 is invalid, and
			// (500+600+600)/3 = 566.
			new GeneralVectorUtil(VectorVariableAttributes.VectorDataType.SHORT_TYPE, 0, 180).ResampleElements(6, new short[] { 100, 200, 300, 400, 500, 600 }, bits, 4, ref output, ref valid);

			CollectionAssert.AreEqual(new short[] { 133, 266, 500, 566 }, (short[])output);
		}
	}

	[TestFixture]
	public class ConvertUtilitiesTests
	{
		[Test]
		public void NumericArraysBecomeFloatArraysAndOthersNull()
		{
			float[] expected = { 1, 2 };
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new int[] { 1, 2 }));
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new uint[] { 1, 2 }));
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new short[] { 1, 2 }));
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new ushort[] { 1, 2 }));
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new float[] { 1, 2 }));
			CollectionAssert.AreEqual(expected, ConvertUtilities.ConvertToFloatArray(new double[] { 1, 2 }));
			// A long array, a scalar double and null are all expected to give null rather than a
			// float array.
			Assert.IsNull(ConvertUtilities.ConvertToFloatArray(new long[] { 1, 2 }));
			Assert.IsNull(ConvertUtilities.ConvertToFloatArray(3.0));
			Assert.IsNull(ConvertUtilities.ConvertToFloatArray(null));
		}
	}

	[TestFixture]
	public class RegistrySettingTests
	{
		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
		}

		[Test]
		public void SettingsAreReadFromTheBaseKey()
		{
			// DATAPATH is written and DB_SELECT_DISABLE removed. The missing value must then read
			// as 0, while the installation option of 1 comes from what TestServer.Setup leaves.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey))
			{
				key.SetValue("DATAPATH", "/data");
				key.DeleteValue("DB_SELECT_DISABLE", false);
			}

			Assert.AreEqual(RegistryUtil.GetBaseKey(), RegistrySetting.RegBaseKey);
			Assert.AreEqual(1, RegistrySetting.GetInstallationOption());
			Assert.AreEqual(0, RegistrySetting.GetDBServerDisableSelectionOption());
			// The Idas path is expected to be TestServer.Folder, the folder the error-log and
			// resource tests below also write into.
			Assert.AreEqual(TestServer.Folder, RegistrySetting.GetIdasPath());
			Assert.AreEqual("/data", RegistrySetting.GetINSITEDataPath());
		}

		[Test]
		public void AMissingInstallationOptionIsStandalone()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey))
			{
				// With the value deleted, the installation option reads as 0.
				key.DeleteValue("Installation Option", false);
			}

			Assert.AreEqual(0, RegistrySetting.GetInstallationOption());
		}

		[Test]
		public void TheKeyOrderIsTheDefaultUnlessStored()
		{
			string orderKey = RegistrySetting.RegBaseKey + @"\InsiteExplorer\PrimaryKeyDisplayOrder";
			// Clears any stored order first, so the first read must give the built-in default.
			Registry.LocalMachine.DeleteSubKeyTree(orderKey, false);
			PriKey.PrimaryKeyParts[] defaults = RegistrySetting.GetPriKeyOrder();
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(orderKey))
			{
				// Only the first and fourth positions are stored. 4 in the first gives Zone, 1 in
				// the fourth gives Company, and the unset second and third keep Job and Stage.
				key.SetValue("FirstKey", 4);
				key.SetValue("ForthKey", 1);
			}

			PriKey.PrimaryKeyParts[] stored = RegistrySetting.GetPriKeyOrder();
			// Removed before the asserts run, so a failing assert cannot leave a stored order
			// behind for other tests that build trees.
			Registry.LocalMachine.DeleteSubKeyTree(orderKey, false);

			CollectionAssert.AreEqual(new PriKey.PrimaryKeyParts[] { PriKey.PrimaryKeyParts.Company, PriKey.PrimaryKeyParts.Job, PriKey.PrimaryKeyParts.Stage, PriKey.PrimaryKeyParts.Zone }, defaults);
			CollectionAssert.AreEqual(new PriKey.PrimaryKeyParts[] { PriKey.PrimaryKeyParts.Zone, PriKey.PrimaryKeyParts.Job, PriKey.PrimaryKeyParts.Stage, PriKey.PrimaryKeyParts.Company }, stored);
		}
	}

	[TestFixture]
	public class InsiteErrorHandlingTests
	{
		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
			// The default error log is written inside this folder, so it must exist before the
			// first test logs.
			Directory.CreateDirectory(Path.Combine(TestServer.Folder, "Programs/General Editor"));
		}

		[Test]
		public void TheExceptionIsShownAndLoggedUnderTheIdasPath()
		{
			Exception error = new InvalidOperationException("disk on fire");

			// With a null owner the exception is shown once, its text inside the message. It is
			// also appended to GeneralEditorError.log under the Idas path.
			List<string> messages = TestServer.Messages(delegate { InsiteErrorHandling.ShowExceptionMessage(null, error, "Caption"); });

			Assert.AreEqual(1, messages.Count);
			StringAssert.Contains("disk on fire", messages[0]);
			StringAssert.Contains("disk on fire", File.ReadAllText(Path.Combine(TestServer.Folder, "Programs/General Editor/GeneralEditorError.log")));
		}

		[Test]
		public void TheFileNameOverloadLogsToThatFile()
		{
			// An ExecutionEngineException shows the fixed STR_ERROR_EXECUTING_ENGINE text instead
			// of its own message.
			Exception error = new ExecutionEngineException("engine stalled");

			// The given file name is expected to resolve inside TestServer.Folder and to replace
			// the default log, which must not be created.
			List<string> messages = TestServer.Messages(delegate { InsiteErrorHandling.ShowExceptionMessage(null, error, "Caption", "\\own.log"); });

			Assert.AreEqual(InsiteErrorHandling.STR_ERROR_EXECUTING_ENGINE, messages[0]);
			StringAssert.Contains("engine stalled", File.ReadAllText(Path.Combine(TestServer.Folder, "own.log")));
			Assert.IsFalse(File.Exists(Path.Combine(TestServer.Folder, "Programs/General Editor/GeneralEditorError.log")));
		}

		[Test]
		public void HandleExceptionErrorShowsTheException()
		{
			Exception error = new InvalidOperationException("no well");

			// The one-argument overload shows exactly error.ToString(); the owner-and-caption
			// overload only has to include the message text.
			List<string> plain = TestServer.Messages(delegate { InsiteErrorHandling.HandleExceptionError(error); });
			List<string> owned = TestServer.Messages(delegate { InsiteErrorHandling.HandleExceptionError(null, error, "Caption"); });

			CollectionAssert.AreEqual(new string[] { error.ToString() }, plain);
			StringAssert.Contains("no well", owned[0]);
		}
	}

	[TestFixture]
	public class ResLibWrapTests
	{
		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
			string bin = Path.Combine(TestServer.Folder, "bin");
			Directory.CreateDirectory(bin);
			// A 24 by 20 PNG is written so the bitmap entry has a file to load and a size to
			// check.
			new System.Drawing.Bitmap(24, 20).Save(Path.Combine(bin, "logo.png"), System.Drawing.Imaging.ImageFormat.Png);
			// The library file holds one string entry and one bitmap entry. CustResDllName points
			// at it, and ResLibWrap is expected to read both from there.
			File.WriteAllText(Path.Combine(bin, "resdll7.dll"), "string 2000 Well Suite\nbitmap LOGO logo.png\n");
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistrySetting.RegBaseKey))
			{
				key.SetValue("CustResDllName", Path.Combine(bin, "resdll7.dll"));
			}
		}

		[Test]
		public void ResourcesComeFromTheResourceLibrary()
		{
			Assert.AreEqual(Path.Combine(TestServer.Folder, "bin/resdll7.dll"), ResLibWrap.GetCustResDllName());
			Assert.AreEqual("Well Suite", ResLibWrap.GetProductName());
			Assert.AreEqual(new System.Drawing.Size(24, 20), ResLibWrap.GetBitmapResource("LOGO").Size);
			// A name with no bitmap entry gives null rather than throwing.
			Assert.IsNull(ResLibWrap.GetBitmapResource("NONE"));
		}

		[Test]
		public void AnImageComesFromAnAssembly()
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.Load("INSITEResources.Net");

			// Browse.gif is expected to load at 72 by 64. A name missing from the assembly gives
			// null, but a null name throws ArgumentNullException.
			Assert.AreEqual(new System.Drawing.Size(72, 64), ResLibWrap.GetImage(assembly, "Browse.gif").Size);
			Assert.IsNull(ResLibWrap.GetImage(assembly, "none.png"));
			Assert.Throws<ArgumentNullException>(delegate { ResLibWrap.GetImage(assembly, null); });
		}
	}

	[TestFixture]
	public class NumericTextBoxTests
	{
		/// <summary>
		/// The Windows key-down message number, 0x100.
		/// </summary>
		private const int WM_KEYDOWN = 256;

		/// <summary>
		/// Sends a key-down for the given key through PreProcessMessage. Reading Handle creates the
		/// window if needed. A true result means the box took the key, so it never reaches the
		/// text.
		/// </summary>
		private static bool Swallowed(NumericTextBox box, Keys key)
		{
			Message message = Message.Create(box.Handle, WM_KEYDOWN, (IntPtr)(int)key, IntPtr.Zero);
			return box.PreProcessMessage(ref message);
		}

		[Test]
		public void OnlyDigitsAndEditingKeysGetIn()
		{
			NumericTextBox box = new NumericTextBox();
			Form form = TestServer.Host(box);

			Assert.IsFalse(Swallowed(box, Keys.D7));
			Assert.IsFalse(Swallowed(box, Keys.NumPad3));
			Assert.IsFalse(Swallowed(box, Keys.Back));
			Assert.IsFalse(Swallowed(box, Keys.Left));
			Assert.IsTrue(Swallowed(box, Keys.A));
			// The period is blocked along with letters, so only whole numbers can be typed.
			Assert.IsTrue(Swallowed(box, Keys.OemPeriod));
			Assert.IsFalse(Swallowed(box, Keys.Home));
			form.Close();
		}

		[Test]
		public void EnterInTheBoxPressesTheFormsDefaultButton()
		{
			NumericTextBox box = new NumericTextBox();
			Form form = TestServer.Host(box);
			Button ok = new Button();
			bool clicked = false;
			ok.Click += delegate { clicked = true; };
			form.Controls.Add(ok);
			form.AcceptButton = ok;

			// The result is ignored; what matters is that Enter in the box clicks the form's
			// AcceptButton.
			Swallowed(box, Keys.Enter);

			Assert.IsTrue(clicked);
			form.Close();
		}
	}
}
