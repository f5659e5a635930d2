/*
 * Holds filter settings as plain state: nine string lists (wells, runs, records, descriptions,
 * sub-records, variables, activities, and extra wells and variables), five integer selectors, and
 * many boolean switches. Nothing here applies a filter. Every member stores or returns a value
 * unchanged, so what each setting means is decided by the code that reads it. Every list and
 * integer setting is paired with a boolean include flag. Every member first checks the disposed
 * flag, so the object's life runs create, configure, read, then Dispose exactly once.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Quabetro.INSITE.INSITEUtilities {
    /// <summary>
    /// These are code access security demands. InheritanceDemand requires any assembly deriving
    /// from this class to hold full trust. LinkDemand requires the immediate caller of its members
    /// to hold full trust, checked when the call is linked rather than on every call.
    /// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class DSFilter {
        #region Data Members

        /// <summary>
        /// Becomes true only at the end of Dispose. Every public member tests it first, so after
        /// disposal even reading a plain boolean throws ObjectDisposedException.
        /// </summary>
        private bool m_bDisposed = false;//check for disposal flag.

        /// <summary>
        /// All filter lists start null, so each Get method returns null until the matching Set call
        /// supplies a list. The Set methods keep the caller's reference, so caller and filter share
        /// one list instance.
        /// </summary>
        private List<string> m_Wells = null;
        private List<string> m_Runs = null;
        private List<string> m_Records = null;
        private List<string> m_Descriptions = null;
        private List<string> m_SubRecords = null;
        private List<string> m_Variables = null;
        private List<string> m_Activities = null;
        /// <summary>
        /// The additional wells and variables have their own lists and flags. Setting them leaves
        /// m_Wells and m_Variables untouched.
        /// </summary>
        private List<string> m_AdditionalWells = null;
        private bool m_bIncludeAdditionalWells = false;//include additional well in display
        private List<string> m_AdditionalVariables = null;
        private bool m_bIncludeAdditionalVariables = false;//include additional variables in display
        /// <summary>
        /// The seven main include flags default to true, while the two additional include flags
        /// above default to false. Nothing in this class reads these flags, so a value and its flag
        /// can be set in any order.
        /// </summary>
        private bool m_bWellInclude = true;
        private bool m_bRunInclude = true;
        private bool m_bRecordInclude = true;
        private bool m_bDescriptionInclude = true;
        private bool m_bSubRecordInclude = true;
        private bool m_bVariableInclude = true;
        private bool m_bActivityInclude = true;
        /// <summary>
        /// Defaults to 0x800E, while the other four integer selectors start at 0. Callers that
        /// never set RecordIndex read this value.
        /// </summary>
        private int m_RecordIndex = 0x800E;
        private int m_DisplayGroup = 0;
        private int m_SubRecordIndex = 0;
        private int m_DataType = 0;
        /// <summary>
        /// RecordType and ApplyRecordType start at 0 and false. Setting one never changes the
        /// other.
        /// </summary>
        private int m_RecordType = 0;
        private bool m_bApplyRecordType = false;
        /// <summary>
        /// The ShowOnlyActive switches start false, while the ShowActive...String switches below
        /// start true. They are separate fields, and no member keeps the two groups consistent.
        /// </summary>
        private bool m_bShowOnlyActiveWell = false;
        private bool m_bShowOnlyActiveRun = false;
        private bool m_bShowOnlyActiveDescription = false;
        private bool m_bExpandArrays = false;
        private bool m_bRealTime = false;

        /// <summary>
        /// Astrix switches exist only for run, well, description, record and activity, not for
        /// sub-records or variables. All five start false.
        /// </summary>
        private bool m_bIncludeAstrixInRun = false;
        private bool m_bIncludeAstrixInWell = false;
        private bool m_bIncludeAstrixInDescription = false;
        private bool m_bIncludeAstrixInRecord = false;
        private bool m_bIncludeAstrixInActivity = false;
        private bool m_bRecordIndexInclude = true;
        private bool m_bDisplayGroupInclude = true;
        private bool m_bSubRecordIndexInclude = true;
        private bool m_bDataTypeInclude = true;
        /// <summary>
        /// Starts true, unlike the ShowOnlyActive switches, so a new filter reports hidden records
        /// as shown until a caller clears it.
        /// </summary>
        private bool m_bShowHiddenRecords = true;
        private bool m_bRecordTypeInclude = true;
        private bool m_bShowActiveWellString = true;
        private bool m_bShowActiveRunString = true;
        private bool m_bShowActiveDescriptionString = true;

        /// <summary>
        /// Serves as the object name in ObjectDisposedException for the description, sub-record,
        /// variable and activity members. The rest use GetType().FullName, so on a derived class
        /// the two groups report different names.
        /// </summary>
        private string Name = "DSFilter";
        #endregion

		/// <summary>
		/// All defaults come from the field initialisers. A new instance is usable at once: every
		/// list is null, the main include flags are true, and RecordIndex is 0x800E.
		/// </summary>
		public DSFilter() {

		}

        #region public void Dispose()

        /// <summary>
        /// Releases each of the nine lists by clearing it and dropping the reference. A second call
        /// throws ObjectDisposedException rather than returning quietly, so callers must dispose
        /// exactly once.
        /// </summary>
        public void Dispose() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // The Set methods keep the caller's list, so Clear here also empties that list for its
            // owner. For example, a three-name list given to SetWellFilter has Count 0 after
            // Dispose.
            try {
                // Each list is tested for null because any of them may never have been set, or may
                // have been set to null. A null list is skipped, not cleared.
                if (m_Wells != null) {
                    m_Wells.Clear();
                    m_Wells = null;
                }

                if (m_Runs != null) {
                    m_Runs.Clear();
                    m_Runs = null;
                }

                if (m_SubRecords != null) {
                    m_SubRecords.Clear();
                    m_SubRecords = null;
                }


                if (m_Records != null) {
                    m_Records.Clear();
                    m_Records = null;
                }

                if (m_Descriptions != null) {
                    m_Descriptions.Clear();
                    m_Descriptions = null;
                }

                if (m_Variables != null) {
                    m_Variables.Clear();
                    m_Variables = null;
                }

                if (m_AdditionalWells != null) {
                    m_AdditionalWells.Clear();
                    m_AdditionalWells = null;
                }
                if (m_Activities != null) {
                    m_Activities.Clear();
                    m_Activities = null;
                }

                if (m_AdditionalVariables != null) {
                    m_AdditionalVariables.Clear();
                    m_AdditionalVariables = null;
                }



                // Runs before the flag is set. It stops the runtime from finalizing this instance,
                // which only has an effect for a type that declares a finalizer.
                GC.SuppressFinalize(this);
                // Set last, after all nine lists are released, so the object counts as disposed
                // only once clean-up has finished.
                m_bDisposed = true;
            } catch {
                throw;
            }
        }

        #endregion


        #region public List<String> GetWellFilter()

        /// <summary>
        /// Returns the stored reference, not a copy. The result is null if no list was set, and any
        /// Add or Remove by the caller changes the filter directly.
        /// </summary>
        public List<string> GetWellFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            return (m_Wells);
        }

        #endregion

        #region public void SetWellFilter( List<string> wells )

        /// <summary>
        /// Stores the reference as given without checks. Null resets the filter to unset, and
        /// duplicates and empty strings are kept.
        /// </summary>
        public void SetWellFilter(List<string> wells) {
            try {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_Wells = wells;
            } catch {
                // Only rethrows, so failures behave the same as in the setters that have no try
                // block.
                throw;
            }
        }

        #endregion


        #region public bool IncludeWell

        /// <summary>
        /// Boolean partner of the well list. Changing it does not touch m_Wells, and the list keeps
        /// its contents when the flag is false.
        /// </summary>
        public bool IncludeWell {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bWellInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bWellInclude = value;
            }
        }

        #endregion


        #region public List<string> GetRunFilter()

        /// <summary>
        /// Follows the same sharing rule as the well list: the result is the very list passed to
        /// SetRunFilter.
        /// </summary>
        public List<string> GetRunFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            return (m_Runs);
        }

        #endregion

        #region public void SetRunFilter( List<string> runs )

        /// <summary>
        /// Replaces the run list reference without clearing the old list. A caller still holding
        /// the previous list keeps its items; only Dispose clears, and only the current list.
        /// </summary>
        public void SetRunFilter(List<string> runs) {
            try {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_Runs = runs;
            } catch {
                throw;
            }
        }

        #endregion

        #region public bool IncludeRun

        /// <summary>
        /// Partner flag for the run list. It defaults to true, so a run list that is set counts as
        /// included until a caller clears this.
        /// </summary>
        public bool IncludeRun {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bRunInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bRunInclude = value;
            }
        }
        #endregion


        #region public List<String> GetRecordFilter()

        /// <summary>
        /// Record names are held as strings, apart from the integer RecordIndex and RecordType
        /// selectors. Each of the three has its own include flag.
        /// </summary>
        public List<string> GetRecordFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            return (m_Records);
        }

        #endregion

        #region public void SetRecordFilter( List<string> records )

        /// <summary>
        /// Has no try block, unlike the well and run setters, but behaves the same: a disposed
        /// filter throws before the field changes.
        /// </summary>
        public void SetRecordFilter(List<string> records) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            m_Records = records;
        }

        #endregion

        #region public bool IncludeRecord

        /// <summary>
        /// Flag for the string record list only. RecordIndexInclude and RecordTypeInclude are
        /// separate flags for the integer selectors.
        /// </summary>
        public bool IncludeRecord {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bRecordInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bRecordInclude = value;
            }
        }
        #endregion


        #region public List<String> GetDescriptionFilter()

        /// <summary>
        /// When disposed, the exception carries the fixed Name field instead of the runtime type
        /// name, so it reads DSFilter even for a derived type.
        /// </summary>
        public List<string> GetDescriptionFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            return (m_Descriptions);
        }

        #endregion

        #region public void SetDescriptionFilter( List<string> descriptionFilter )

        /// <summary>
        /// Stores only the list. ShowOnlyActiveDescription, ShowActiveDescriptionString and
        /// IncludeAstrixInDescription are separate switches for the same category and are left
        /// unchanged.
        /// </summary>
        public void SetDescriptionFilter(List<string> descriptionFilter) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            m_Descriptions = descriptionFilter;
        }

        #endregion

        #region public bool IncludeDescription

        /// <summary>
        /// Defaults to true. Like the other description members, it uses the Name field for the
        /// disposed exception.
        /// </summary>
        public bool IncludeDescription {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                return (m_bDescriptionInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                m_bDescriptionInclude = value;
            }
        }
        #endregion


        #region public List<String> GetSubRecordFilter()

        /// <summary>
        /// Sub-record names are kept apart from the integer SubRecordIndex. Setting either leaves
        /// the other as it was.
        /// </summary>
        public List<string> GetSubRecordFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            return (m_SubRecords);
        }

        #endregion

        #region public void SetSubRecordFilter( List<string> subRecords )

        /// <summary>
        /// Takes the caller's reference. Later edits by the caller show up here, and Dispose clears
        /// the list for both.
        /// </summary>
        public void SetSubRecordFilter(List<string> subRecords) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            m_SubRecords = subRecords;
        }

        #endregion

        #region public bool IncludeSubRecord

        /// <summary>
        /// Partner flag for the sub-record list. It is distinct from SubRecordIndexInclude, which
        /// pairs with the integer index.
        /// </summary>
        public bool IncludeSubRecord {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                return (m_bSubRecordInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                m_bSubRecordInclude = value;
            }
        }
        #endregion


        #region public List<String> GetVariableFilter()

        /// <summary>
        /// Returns the main variable list. Additional variables live in their own list with their
        /// own flag, and are not merged into this one.
        /// </summary>
        public List<string> GetVariableFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            return (m_Variables);
        }

        #endregion

        #region public void SetVariableFilter( List<string> variables )

        /// <summary>
        /// Stores the reference unchanged. Null is accepted and makes GetVariableFilter return null
        /// again.
        /// </summary>
        public void SetVariableFilter(List<string> variables) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            m_Variables = variables;
        }

        #endregion

        #region public bool IncludeVariables

        /// <summary>
        /// Backs m_bVariableInclude, the flag paired with the main variable list. It defaults to
        /// true.
        /// </summary>
        public bool IncludeVariables {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                return (m_bVariableInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                m_bVariableInclude = value;
            }
        }

        #endregion

        #region public List<String> GetActivityFilter()

        /// <summary>
        /// Like the other description-group members, it throws with the fixed Name field once
        /// disposed.
        /// </summary>
        public List<string> GetActivityFilter() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            return (m_Activities);
        }

        #endregion

        #region public void SetActivityFilter( List<string> activities )

        /// <summary>
        /// Stores the reference. IncludeAstrixInActivity is a separate switch and is not changed
        /// here.
        /// </summary>
        public void SetActivityFilter(List<string> activities) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(Name);
            }
            m_Activities = activities;
        }

        #endregion

        #region public bool IncludeActivity

        /// <summary>
        /// Partner flag for the activity list. It defaults to true.
        /// </summary>
        public bool IncludeActivity {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                return (m_bActivityInclude);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(Name);
                }
                m_bActivityInclude = value;
            }
        }
        #endregion

        #region public int RecordIndex
        /// <summary>
        /// Accepts any int with no range check. Before the first set it returns 0x800E.
        /// </summary>
        public int RecordIndex {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_RecordIndex);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_RecordIndex = value;
            }
        }
        #endregion

        #region public bool RecordIndexInclude
        /// <summary>
        /// Flag paired with RecordIndex. It starts true, and changing it leaves the stored index as
        /// it was.
        /// </summary>
        public bool RecordIndexInclude {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bRecordIndexInclude);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bRecordIndexInclude = value;
            }
        }
        #endregion


        #region public int SubRecordIndex
        /// <summary>
        /// Starts at 0. Negative or very large values are stored exactly as given.
        /// </summary>
        public int SubRecordIndex {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_SubRecordIndex);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_SubRecordIndex = value;
            }
        }
        #endregion

        #region public bool SubRecordIndexInclude
        /// <summary>
        /// Flag for SubRecordIndex. It is independent of IncludeSubRecord, which pairs with the
        /// sub-record name list.
        /// </summary>
        public bool SubRecordIndexInclude {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bSubRecordIndexInclude);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bSubRecordIndexInclude = value;
            }
        }
        #endregion

        #region public int DisplayGroup
        /// <summary>
        /// Integer selector that starts at 0 and is stored without validation.
        /// </summary>
        public int DisplayGroup {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_DisplayGroup);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_DisplayGroup = value;
            }
        }
        #endregion


        #region public bool DisplayGroupInclude
        /// <summary>
        /// Partner flag for DisplayGroup. It defaults to true.
        /// </summary>
        public bool DisplayGroupInclude {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bDisplayGroupInclude);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bDisplayGroupInclude = value;
            }
        }
        #endregion

        #region public int DataType
        /// <summary>
        /// Starts at 0 and accepts any int. No mapping to a type is done here.
        /// </summary>
        public int DataType {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_DataType);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_DataType = value;
            }
        }
        #endregion

        #region public bool DataTypeInclude
        /// <summary>
        /// Partner flag for DataType. It defaults to true.
        /// </summary>
        public bool DataTypeInclude {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bDataTypeInclude);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bDataTypeInclude = value;
            }
        }
        #endregion


        #region public int RecordType
        /// <summary>
        /// Stored whatever ApplyRecordType holds. Writing it does not turn ApplyRecordType on.
        /// </summary>
        public int RecordType {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_RecordType);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_RecordType = value;
            }
        }
        #endregion

        #region public bool RecordTypeInclude
        /// <summary>
        /// Together with ApplyRecordType, this gives RecordType two separate flags. This class
        /// never combines them; each is read and written on its own.
        /// </summary>
        public bool RecordTypeInclude {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bRecordTypeInclude);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bRecordTypeInclude = value;
            }
        }
        #endregion

        #region public bool ApplyRecordType
        /// <summary>
        /// Starts false while RecordTypeInclude starts true, so a new filter has the two RecordType
        /// flags disagreeing until a caller sets them.
        /// </summary>
        public bool ApplyRecordType {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bApplyRecordType);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bApplyRecordType = value;
            }
        }
        #endregion

        #region public bool ShowActiveWellString
        /// <summary>
        /// Starts true. It is a separate field from ShowOnlyActiveWell, and neither setter changes
        /// the other.
        /// </summary>
        public bool ShowActiveWellString {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowActiveWellString);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowActiveWellString = value;
            }
        }
        #endregion

        #region public bool ShowActiveRunString
        /// <summary>
        /// Starts true. It is independent of ShowOnlyActiveRun and of the run list.
        /// </summary>
        public bool ShowActiveRunString {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowActiveRunString);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowActiveRunString = value;
            }
        }
        #endregion

        #region public bool ShowActiveDescriptionString
        /// <summary>
        /// Starts true. It is independent of ShowOnlyActiveDescription and of the description list.
        /// </summary>
        public bool ShowActiveDescriptionString {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowActiveDescriptionString);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowActiveDescriptionString = value;
            }
        }
        #endregion

        #region public bool ShowOnlyActiveWell
        /// <summary>
        /// Starts false. Turning it on does not modify m_Wells or IncludeWell; all three are stored
        /// side by side.
        /// </summary>
        public bool ShowOnlyActiveWell {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowOnlyActiveWell);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowOnlyActiveWell = value;
            }
        }
        #endregion


        #region public bool ShowOnlyActiveRun
        /// <summary>
        /// Starts false. It leaves the run list and IncludeRun unchanged.
        /// </summary>
        public bool ShowOnlyActiveRun {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowOnlyActiveRun);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowOnlyActiveRun = value;
            }
        }
        #endregion

        #region public bool ShowOnlyActiveDescription
        /// <summary>
        /// Starts false. It leaves the description list and IncludeDescription unchanged.
        /// </summary>
        public bool ShowOnlyActiveDescription {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowOnlyActiveDescription);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowOnlyActiveDescription = value;
            }
        }
        #endregion


        #region public bool ShowHiddenRecords
        /// <summary>
        /// Starts true. Like the other switches, it is a plain stored value with no effect inside
        /// this class.
        /// </summary>
        public bool ShowHiddenRecords {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bShowHiddenRecords);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bShowHiddenRecords = value;
            }
        }
        #endregion

        #region public bool ExpandArrays
        /// <summary>
        /// Starts false. It has no link to any list or integer selector here.
        /// </summary>
        public bool ExpandArrays {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bExpandArrays);
            }

            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bExpandArrays = value;
            }
        }
        #endregion

        #region public List<string> GetAdditionalVariables()

        /// <summary>
        /// Returns the stored reference, null until SetAdditionalVariables is called. It is a
        /// separate list from GetVariableFilter.
        /// </summary>
        public List<string> GetAdditionalVariables() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            return (m_AdditionalVariables);
        }

        #endregion

        #region public void SetAdditionalVariables( List<string> varList )

        /// <summary>
        /// Keeps the caller's list. Dispose clears it along with the other lists.
        /// </summary>
        public void SetAdditionalVariables(List<string> varList) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            m_AdditionalVariables = varList;
        }
        #endregion

        #region public bool IncludeAdditionalVariables
        /// <summary>
        /// Starts false, unlike the seven main include flags, so a new filter reports additional
        /// variables as not included.
        /// </summary>
        public bool IncludeAdditionalVariables {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAdditionalVariables);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAdditionalVariables = value;
            }
        }
        #endregion

        #region public List<string> GetAdditionalWells()

        /// <summary>
        /// Returns the stored reference, null until SetAdditionalWells runs. It is distinct from
        /// GetWellFilter.
        /// </summary>
        public List<string> GetAdditionalWells() {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            return (m_AdditionalWells);
        }

        #endregion

        #region public void SetAdditionalWells( List<string> wells )

        /// <summary>
        /// Keeps the caller's reference unchanged. The previous list, if any, is left intact.
        /// </summary>
        public void SetAdditionalWells(List<string> wells) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
            m_AdditionalWells = wells;
        }
        #endregion

        #region public bool IncludeAdditionalWells
        /// <summary>
        /// Starts false, matching IncludeAdditionalVariables rather than IncludeWell.
        /// </summary>
        public bool IncludeAdditionalWells {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAdditionalWells);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAdditionalWells = value;
            }
        }
        #endregion


        #region public bool RealTime
        /// <summary>
        /// Starts false. It is a standalone switch with no paired value.
        /// </summary>
        public bool RealTime {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bRealTime);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bRealTime = value;
            }
        }
        #endregion

        #region public bool IncludeAstrixInWell
        /// <summary>
        /// One of five astrix switches, all starting false. It is independent of the well list and
        /// IncludeWell.
        /// </summary>
        public bool IncludeAstrixInWell {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAstrixInWell);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAstrixInWell = value;
            }
        }
        #endregion

        #region public bool IncludeAstrixInRun
        /// <summary>
        /// Starts false. It changes nothing about the run list or IncludeRun.
        /// </summary>
        public bool IncludeAstrixInRun {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAstrixInRun);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAstrixInRun = value;
            }
        }
        #endregion

        #region public bool IncludeAstrixInDescription
        /// <summary>
        /// Starts false. It is stored separately from the description list and its flags.
        /// </summary>
        public bool IncludeAstrixInDescription {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAstrixInDescription);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAstrixInDescription = value;
            }
        }
        #endregion

        #region public bool IncludeAstrixInRecord
        /// <summary>
        /// Starts false. It relates to the string record list by name only, and nothing here links
        /// them.
        /// </summary>
        public bool IncludeAstrixInRecord {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAstrixInRecord);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAstrixInRecord = value;
            }
        }
        #endregion

        #region public bool IncludeAstrixInActivity
        /// <summary>
        /// Last of the five astrix switches. It starts false and, like every member, throws
        /// ObjectDisposedException after Dispose.
        /// </summary>
        public bool IncludeAstrixInActivity {
            get {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return (m_bIncludeAstrixInActivity);
            }
            set {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                m_bIncludeAstrixInActivity = value;
            }
        }
        #endregion
    }
}
