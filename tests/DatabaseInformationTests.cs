/*
 * NUnit tests of the static DatabaseInformation queries against an AdiDB that is initialized on
 * TestServer.Name before each test and disposed after it. Most queries take the AdiDB, a PriKey
 * naming the levels above the list asked for, and an optional DSFilter, and then fill a list
 * passed by ref or return one. The expected lists pin down both the server's content and the order
 * the queries give. Key and List build partial keys and literal lists. Further tests cover record
 * flags, run alias conversion, the server's current well, run and pass, min and max over a cached
 * data set, and DSFilter disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using NUnit.Framework;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class DatabaseInformationTests
	{
		private AdiDB m_Adi;

		[SetUp]
		public void SetUp()
		{
			TestServer.Setup();
			m_Adi = new AdiDB(0, false);
			// Initialize is called in SetUp, so every test gets an AdiDB already bound to the test
			// server.
			m_Adi.Initialize(TestServer.Name, false);
		}

		[TearDown]
		public void TearDown()
		{
			m_Adi.Dispose();
		}

		private static PriKey Key(string well, int run, string record, string description)
		{
			PriKey key = new PriKey();
			key.Well = well;
			// A run of 0 or less leaves Run unset, so the key's Status has no run bit; for example
			// Key("Well A", 0, null, null) gives 0x02 only. Null parts stay null.
			if (run > 0)
				key.Run = run;
			key.Record = record;
			key.Description = description;
			return key;
		}

		private static List<string> List(params string[] items)
		{
			return new List<string>(items);
		}

		[Test]
		public void TheTreesListsFollowTheKey()
		{
			List<string> runs = new List<string>();
			List<string> records = new List<string>();
			List<string> descriptions = new List<string>();

			List<string> wells = DatabaseInformation.GetWellNames(m_Adi, new PriKey(), null);
			// Each call fixes the levels above the list it asks for: runs under the well, records
			// under Repeat Pass, descriptions under Depth Data.
			DatabaseInformation.GetRunAliases(m_Adi, Key("Well A", 0, null, null), null, ref runs);
			DatabaseInformation.GetRecordNames(m_Adi, Key("Well A", 1, null, "Repeat Pass"), null, ref records);
			DatabaseInformation.GetDescriptions(m_Adi, Key("Well A", 1, "Depth Data", null), null, ref descriptions);

			CollectionAssert.AreEqual(List("Well A", "Well B"), wells);
			// With no filter, runs are listed by alias.
			CollectionAssert.AreEqual(List("BHA 1", "BHA 2"), runs);
			CollectionAssert.AreEqual(List("Depth Data"), records);
			CollectionAssert.AreEqual(List("Main Pass", "Repeat Pass"), descriptions);
		}

		[Test]
		public void TheFilterNarrowsTheTreesLists()
		{
			DSFilter filter = new DSFilter();
			// Three narrowings at once: only the active well, real-time data, and a record list
			// holding Time Data, with IncludeRecord left at its default.
			filter.ShowOnlyActiveWell = true;
			filter.RealTime = true;
			filter.SetRecordFilter(List("Time Data"));
			List<string> runs = new List<string>();
			List<string> included = new List<string>();
			List<string> excluded = new List<string>();
			PriKey key = Key("Well A", 1, null, "Main Pass");

			List<string> wells = DatabaseInformation.GetWellNames(m_Adi, new PriKey(), filter);
			DatabaseInformation.GetRunAliases(m_Adi, Key("Well A", 0, null, null), filter, ref runs);
			DatabaseInformation.GetRecordNames(m_Adi, key, filter, ref included);
			// Turning IncludeRecord off on the same filter makes the record list an exclusion
			// list, so Time Data drops out and Depth Data stays.
			filter.IncludeRecord = false;
			DatabaseInformation.GetRecordNames(m_Adi, key, filter, ref excluded);
			DSFilter activityIndex = new DSFilter();
			// A separate filter asks only for records of the ACTIVITY index type; only Depth Data
			// is expected.
			activityIndex.RecordIndex = (int)AdiBaseRecord.RecordIndexTypes.ACTIVITY;
			List<string> indexed = new List<string>();
			DatabaseInformation.GetRecordNames(m_Adi, key, activityIndex, ref indexed);

			CollectionAssert.AreEqual(List("Well A"), wells);
			// With this filter the run comes back as its number, 1, not as its alias BHA 1 as in
			// the unfiltered test.
			CollectionAssert.AreEqual(List("1"), runs);
			CollectionAssert.AreEqual(List("Time Data"), included);
			CollectionAssert.DoesNotContain(excluded, "Time Data");
			CollectionAssert.Contains(excluded, "Depth Data");
			CollectionAssert.AreEqual(List("Depth Data"), indexed);
		}

		[Test]
		public void RemarkAndSurveyFiltersListTheirRecordsKeys()
		{
			DSFilter remarks = new DSFilter();
			// RecordType takes the IndexTypes value as an int: REMARK is 1, SURVEY is 2.
			remarks.RecordType = (int)IndexTypes.REMARK;
			DSFilter surveys = new DSFilter();
			surveys.RecordType = (int)IndexTypes.SURVEY;
			List<string> runs = new List<string>();

			Assert.IsTrue(DatabaseInformation.GetRunAliases(m_Adi, Key("Well A", 0, null, null), remarks, ref runs));

			CollectionAssert.AreEqual(List("Well A"), DatabaseInformation.GetWellNames(m_Adi, new PriKey(), remarks));
			CollectionAssert.AreEqual(List("Well A", "Well B"), DatabaseInformation.GetWellNames(m_Adi, new PriKey(), surveys));
			CollectionAssert.AreEqual(List("BHA 1", "BHA 2"), runs);
			// Only the Record part is asked for, so the expected list holds the two remark record
			// names.
			CollectionAssert.AreEqual(List("Remark/Depth", "Remark/Time"),
				DatabaseInformation.GetRemarkAndSurveyKeys(m_Adi, new PriKey(), (int)IndexTypes.REMARK, PriKey.PrimaryKeyParts.Record));
		}

		private List<string> Variables(PriKey key)
		{
			List<string> variables = new List<string>();
			DatabaseInformation.GetVariables(m_Adi, key, null, ref variables);
			return variables;
		}

		[Test]
		public void VariablesFollowTheDescriptorKind()
		{
			// The record names decide the descriptor kind by prefix, so Desc Run Info is a run
			// descriptor; its SubRecord, Time Data, is the record it describes.
			PriKey runDescriptor = Key("Well A", 1, "Desc Run Info", "Main Pass");
			runDescriptor.SubRecord = "Time Data";

			// Depth Data gives GR, ROP and T/D Activity; the other lists show each descriptor kind
			// giving a different variable set.
			CollectionAssert.AreEqual(List("GR", "ROP", "T/D Activity"), Variables(Key("Well A", 1, "Depth Data", "Main Pass")));
			CollectionAssert.AreEqual(List("Hookload"), Variables(Key("Well A", 1, "Desc Record Logs", "Main Pass")));
			CollectionAssert.AreEqual(List("Inclination", "Azimuth"), Variables(Key("Well A", 1, "Desc Survey", "Main Pass")));
			CollectionAssert.AreEqual(List("ROP"), Variables(Key("Well A", 1, "Desc Var Units", "Main Pass")));
			CollectionAssert.AreEqual(List("Hookload"), Variables(runDescriptor));
			// True for Depth Data, whose variables include T/D Activity, and false for Time Data.
			Assert.IsTrue(DatabaseInformation.IsTDActivityPresent(m_Adi, Key("Well A", 1, "Depth Data", "Main Pass")));
			Assert.IsFalse(DatabaseInformation.IsTDActivityPresent(m_Adi, Key("Well A", 1, "Time Data", "Main Pass")));
		}

		[Test]
		public void ARunDescriptorsSubRecordsAreTheRecordsOfItsRunsAndDescriptions()
		{
			StringCollection subRecords = new StringCollection();
			List<string> names = new List<string>();

			// Sub-records are asked under run 1, while GetDatasetRecordNames gets a key with no
			// run, since 0 leaves it unset.
			DatabaseInformation.GetSubRecords(m_Adi, Key("Well A", 1, "Desc Run Info", "Main Pass"), null, ref subRecords);
			DatabaseInformation.GetDatasetRecordNames(m_Adi, Key("Well A", 0, "Desc Run Info", "Main Pass"), ref names);

			DSFilter activityIndex = new DSFilter();
			// SubRecordIndex filters the sub-records by index type, as RecordIndex does for
			// records.
			activityIndex.SubRecordIndex = (int)AdiBaseRecord.RecordIndexTypes.ACTIVITY;
			StringCollection indexed = new StringCollection();
			DatabaseInformation.GetSubRecords(m_Adi, Key("Well A", 1, "Desc Run Info", "Main Pass"), activityIndex, ref indexed);

			// Seven, the same count as the seven record names expected below, descriptors
			// included.
			Assert.AreEqual(7, subRecords.Count);
			Assert.IsTrue(subRecords.Contains("Time Data"));
			CollectionAssert.AreEqual(new string[] { "Depth Data" }, indexed);
			CollectionAssert.AreEqual(List("Depth Data", "Time Data", "Desc Run Info", "Desc Record Logs", "Desc Survey", "Desc Var Units", "Remark/Depth"), names);
		}

		[Test]
		public void ARecordDescriptorsRelaxedSubRecordsAreTheRecordsOfItsDataSets()
		{
			List<string> subRecords = new List<string>();

			// In relaxed mode a record descriptor's sub-records are expected to be just the
			// records of its data sets: Depth Data and Remark/Time.
			DatabaseInformation.GetSubRecordsForRelaxed(m_Adi, Key("Well A", 0, "Desc Record Logs", "Main Pass"), null, ref subRecords);

			CollectionAssert.AreEqual(List("Depth Data", "Remark/Time"), subRecords);
		}

		[Test]
		public void TheRelaxedListsComeFromTheServerAndTheFilter()
		{
			DSFilter filter = new DSFilter();
			// Only Well B is kept, and because IncludeVariables is false, GR is dropped. So Depth
			// Data's GR, ROP and T/D Activity come back as ROP and T/D Activity.
			filter.SetWellFilter(List("Well B"));
			filter.SetVariableFilter(List("GR"));
			filter.IncludeVariables = false;
			List<string> wells = new List<string>();
			List<string> runs = new List<string>();
			List<string> descriptions = new List<string>();
			List<string> records = new List<string>();
			List<string> variables = new List<string>();
			List<string> activities = new List<string>();

			DatabaseInformation.GetWellsForRelaxed(m_Adi, filter, ref wells);
			DatabaseInformation.GetRunsForRelaxed(m_Adi, "Well B", filter, ref runs);
			DatabaseInformation.GetDescriptionsForRelaxed(m_Adi, "Well A", "Depth Data", filter, ref descriptions);
			DatabaseInformation.GetRecordsForRelaxed(m_Adi, filter, ref records);
			DatabaseInformation.GetVariablesForRelaxed(m_Adi, Key("Well A", 1, "Depth Data", "Main Pass"), filter, ref variables);
			DatabaseInformation.GetActivityForRelaxed(m_Adi, "T/D Activity", filter, ref activities);
			// Turning RecordIndexInclude off on the same filter is expected to cut the nine
			// records to Depth Data alone.
			filter.RecordIndexInclude = false;
			List<string> otherIndexRecords = new List<string>();
			DatabaseInformation.GetRecordsForRelaxed(m_Adi, filter, ref otherIndexRecords);

			CollectionAssert.AreEqual(List("Well B"), wells);
			CollectionAssert.AreEqual(List("BHA 1", "BHA 3"), runs);
			CollectionAssert.AreEqual(List("Main Pass", "Repeat Pass"), descriptions);
			Assert.AreEqual(9, records.Count);
			CollectionAssert.AreEqual(List("Depth Data"), otherIndexRecords);
			CollectionAssert.AreEqual(List("ROP", "T/D Activity"), variables);
			CollectionAssert.AreEqual(List("Drilling", "Tripping"), activities);
		}

		[Test]
		public void GetFilterArrayIncludesOrExcludesTheFiltersItems()
		{
			List<string> included = new List<string>();
			List<string> excluded = new List<string>();
			List<string> unfiltered = new List<string>();

			// With the filter B, include true keeps B, and false keeps A and C. A null filter
			// copies all three, while a null output list throws ArgumentNullException.
			DatabaseInformation.GetFilterArray(List("A", "B", "C"), List("B"), true, ref included);
			DatabaseInformation.GetFilterArray(List("A", "B", "C"), List("B"), false, ref excluded);
			DatabaseInformation.GetFilterArray(List("A", "B", "C"), null, true, ref unfiltered);

			CollectionAssert.AreEqual(List("B"), included);
			CollectionAssert.AreEqual(List("A", "C"), excluded);
			CollectionAssert.AreEqual(List("A", "B", "C"), unfiltered);
			Assert.Throws<ArgumentNullException>(delegate { List<string> none = null; DatabaseInformation.GetFilterArray(List("A"), null, true, ref none); });
		}

		[Test]
		public void RecordFlagsComeFromTheRecordsDefinition()
		{
			// The flags come from the record's definition. For an unknown record the well flag is
			// false, but the description flag throws ArgumentException.
			Assert.IsTrue(DatabaseInformation.IsPKWellIDFlag(m_Adi, "Time Data"));
			Assert.IsTrue(DatabaseInformation.IsPKRunFlag(m_Adi, "Time Data"));
			Assert.IsFalse(DatabaseInformation.IsPKDescriptionFlag(m_Adi, "Time Data"));
			Assert.IsTrue(DatabaseInformation.IsActivityNeeded(m_Adi, "Depth Data"));
			Assert.IsFalse(DatabaseInformation.IsActivityNeeded(m_Adi, "Time Data"));
			Assert.IsFalse(DatabaseInformation.IsPKWellIDFlag(m_Adi, "No Such Record"));
			Assert.Throws<ArgumentException>(delegate { DatabaseInformation.IsPKDescriptionFlag(m_Adi, "No Such Record"); });
		}

		[Test]
		public void RunAliasesAndNumbersConvert()
		{
			// Numbers map to aliases one for one: 1 gives BHA 1 and 3 gives BHA 3. The reverse
			// maps BHA 2 to 2.
			CollectionAssert.AreEqual(new string[] { "BHA 1", "BHA 3" }, DatabaseInformation.getRunAliasForNumbers(m_Adi, new ArrayList(new int[] { 1, 3 })));
			Assert.AreEqual(2, DatabaseInformation.getRunNumberForAlias(m_Adi, "BHA 2"));
		}

		[Test]
		public void TheActiveKeyIsTheServersCurrentWellRunAndPass()
		{
			// The expected active key is Well A, run 1, Main Pass; run 2 with the same pass is not
			// active, and neither is run 1 of Well B.
			Assert.IsTrue(DatabaseInformation.IsActiveWell(m_Adi, "Well A"));
			Assert.IsFalse(DatabaseInformation.IsActiveWell(m_Adi, "Well B"));
			Assert.IsTrue(DatabaseInformation.IsActiveRun(m_Adi, Key("Well A", 1, null, null)));
			Assert.IsFalse(DatabaseInformation.IsActiveRun(m_Adi, Key("Well B", 1, null, null)));
			Assert.IsTrue(DatabaseInformation.IsActiveDesc(m_Adi, Key("Well A", 1, "Depth Data", "Main Pass")));
			Assert.IsFalse(DatabaseInformation.IsActiveDesc(m_Adi, Key("Well A", 2, "Depth Data", "Main Pass")));
		}

		[Test]
		public void MinAndMaxValuesSpanTheDataSetsRows()
		{
			// Opened read-only on Depth Data and Main Pass with the run given by alias; Open must
			// succeed before AdiDataSetCache reads its rows.
			AdiDataSet dataSet = new AdiDataSet(m_Adi, "Depth Data", "Main Pass", AdiRecord.OpenMode.READ_ONLY, false, false, false);
			dataSet.Well = "Well A";
			dataSet.Run = "BHA 1";
			Assert.IsTrue(dataSet.Open());
			List<AdiVarInfo> fields = new List<AdiVarInfo>();
			fields.Add(new AdiVarInfo("GR", "", AdiVariable.VariableType.FLOAT_VARIABLE));
			fields.Add(new AdiVarInfo("ROP", "", AdiVariable.VariableType.FLOAT_VARIABLE));
			// One slot per field, in the order of fields. Starting min at MaxValue and max at
			// MinValue lets the first row replace each; GetMinMaxValues updates the lists in
			// place, giving GR 42.5 to 55 and ROP 9.5 to 12.
			ArrayList min = new ArrayList(new double[] { double.MaxValue, double.MaxValue });
			ArrayList max = new ArrayList(new double[] { double.MinValue, double.MinValue });

			DatabaseInformation.GetMinMaxValues(m_Adi, new AdiDataSetCache(dataSet), fields, min, max);

			CollectionAssert.AreEqual(new double[] { 42.5, 9.5 }, min);
			CollectionAssert.AreEqual(new double[] { 55, 12 }, max);
		}

		[Test]
		public void ADisposedFilterDropsItsListsAndRefusesUse()
		{
			List<string> wells = List("Well A");
			DSFilter filter = new DSFilter();
			filter.SetWellFilter(wells);

			filter.Dispose();

			// Dispose empties the very list passed to SetWellFilter, so the caller's list is
			// cleared too. Any later read of the filter throws ObjectDisposedException.
			CollectionAssert.IsEmpty(wells);
			Assert.Throws<ObjectDisposedException>(delegate { filter.GetWellFilter(); });
		}
	}
}
