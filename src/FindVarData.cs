namespace Quabetro.INSITE.INSITEUtilities
{
    using System;
    using System.Collections;
    using System.Security.Permissions;
	
    /// <summary>
	/// Holds data and option settings for Find
	/// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class FindVarData
    {
	  /// <summary> 
	  /// Constructor
	  /// </summary>

		public FindVarData()
		{
		}

	  /// <summary> 
	  /// Clears the Find List and suppresses Finalize
	  /// </summary>

		public void Dispose()
		{
			// Dispose only clears the list and suppresses finalization; it never sets m_bDisposed,
			// so the disposed checks in the accessors stay false and the object remains usable
			// afterwards. Clearing also empties any list a caller passed to SetFindList, since the
			// same reference is held.
			m_FindList.Clear();
			GC.SuppressFinalize(this);
		}

	  /// <summary> 
	  /// holds the Match Whole String Option State
	  /// </summary>

		private bool m_bMatchWholeString = true;
		
        /// <summary> 
	  /// returns the Match Whole String Option State
	  /// </summary>

        public bool IsMatchWholeString
		{
			get
			{
				// Every accessor checks the disposed flag first and throws ObjectDisposedException
				// named "FindVarData" before touching state.
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name); 
				} 

				// Whole-string matching starts as true, so a fresh instance matches whole strings
				// unless a caller turns it off.
				return m_bMatchWholeString; 
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name); 
				} 

				m_bMatchWholeString = value; 
			} 
		}

		/// <summary> 
		/// holds the IsMatch state
		/// </summary>

		private bool m_bMatchCase;
		/// <summary>
		/// Gets/Sets the IsMatch state
		/// </summary>
		/// <returns>
		/// Returns/Sets IsMatch state as a Boolean value
		/// </returns>
        public bool IsMatchCase
        {
            get
            {
                if (m_bDisposed)
                {
                    throw new ObjectDisposedException(Name);
                }

                // Case matching starts as false, so searches ignore case by default.
                return m_bMatchCase;
            }
            set
            {
                if (m_bDisposed)
                {
                    throw new ObjectDisposedException(Name);
                }

                m_bMatchCase = value;
            }
        }
		/// <summary> 
		/// holds the UseWild Cards state
		/// </summary>

		private bool m_bUseWildCards;
		/// <summary>
		/// Gets/Sets the UseWild cards
		/// </summary>
		/// <returns>
		/// Returns/Sets UseWild cards as a Boolean value
		/// </returns>
        public bool IsUseWildcards
        {
            get
            {
                if (m_bDisposed)
                {
                    throw new ObjectDisposedException(Name);
                }

                // Wildcard use starts as false.
                return m_bUseWildCards;
            }
            set
            {
                if (m_bDisposed)
                {
                    throw new ObjectDisposedException(Name);
                }

                m_bUseWildCards = value;
            }
        }		/// <summary> 
		/// holds the Well state
		/// </summary>

		private bool m_bWell = true;
		/// <summary>
		/// Gets/Sets the Well state
		/// </summary>
		/// <returns>
		/// Returns/Sets Well state as a Boolean value
		/// </returns>
		public bool IsWell
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				// The well option starts as true, while the run, record, descriptor, description,
				// variable, mnemonic and display-name options all start as false, so a fresh
				// search covers wells only.
				return m_bWell;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bWell = value;
			}
		}
		/// <summary> 
		/// holds the Run state
		/// </summary>

		private bool m_bRun;
		/// <summary>
		/// Gets/Sets the Run state
		/// </summary>
		/// <returns>
		/// Returns/Sets Run state as a Boolean value
		/// </returns>
		public bool IsRun
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bRun;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bRun = value;
			}
		}
		/// <summary> 
		/// holds the Record state
		/// </summary>

		private bool m_bRecord;
		/// <summary>
		/// Gets/Sets the Record state
		/// </summary>
		/// <returns>
		/// Returns/Sets Record state as a Boolean value
		/// </returns>
		public bool IsRecord
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bRecord;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bRecord = value;
			}
		}
		/// <summary> 
		/// holds the Descriptor state
		/// </summary>

		private bool m_bDescriptor;
		/// <summary>
		/// Gets/Sets the Descriptor state
		/// </summary>
		/// <returns>
		/// Returns/Sets Descriptor state as a Boolean value
		/// </returns>
		public bool IsDescriptor
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bDescriptor;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bDescriptor = value;
			}
		}
		/// <summary> 
		/// holds the Description state
		/// </summary>

		private bool m_bDescription;
		/// <summary>
		/// Gets/Sets the Description state
		/// </summary>
		/// <returns>
		/// Returns/Sets Description state as a Boolean value
		/// </returns>
		public bool IsDescription
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bDescription;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bDescription = value;
			}
		}
		/// <summary> 
		/// holds the Variable state
		/// </summary>

		private bool m_bVariable;
		/// <summary>
		/// Gets/Sets the Variable state
		/// </summary>
		/// <returns>
		/// Returns/Sets Variable state as a Boolean value
		/// </returns>
		public bool IsVariable
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bVariable;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bVariable = value;
			}
		}
		/// <summary> 
		/// holds the Mnemonic state
		/// </summary>

		private bool m_bMnemonic;
		/// <summary>
		/// Gets/Sets the Mnemonic state
		/// </summary>
		/// <returns>
		/// Returns/Sets Mnemonic state as a Boolean value
		/// </returns>
		public bool IsMnemonic
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bMnemonic;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bMnemonic = value;
			}
		}
		/// <summary> 
		/// holds the DisplayName state
		/// </summary>

		private bool m_bDisplayName;
		/// <summary>
		/// Gets/Sets the DisplayName state
		/// </summary>
		/// <returns>
		/// Returns/Sets DisplayName state as a Boolean value
		/// </returns>
		public bool IsDisplayName
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				return m_bDisplayName;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bDisplayName = value;
			}
		}
		/// <summary> 
		/// holds the Only Active Well Run option state
		/// </summary>

		private bool m_bOnlyActiveWellRun;
		/// <summary>
		/// Gets/Sets the OnlyActiveWellRun state
		/// </summary>
		/// <returns>
		/// Returns/Sets OnlyActiveWellRun state as a Boolean value
		/// </returns>
		public bool IsOnlyActiveWellRun
		{
			get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				// Starts as false, so the search is not limited to the active well and run by
				// default.
				return m_bOnlyActiveWellRun;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_bOnlyActiveWellRun = value;
			}
		}
		/// <summary> 
		/// holds the dipose state
		/// </summary>

		private bool m_bDisposed;
		/// <summary> 
		/// Holds the Find List
		/// </summary>
        private ArrayList m_FindList = new ArrayList();
		/// <summary>
		/// Method to get the Find List
		/// </summary>
		/// <returns>
		/// Returns the Find List
		/// </returns>
		public ArrayList GetFindList()
		{
			if (m_bDisposed)
			{
				throw new ObjectDisposedException(Name);
			}

			// Returns the live list, not a copy; changes made by the caller show up here and are
			// cleared by Dispose.
			return m_FindList;
		}
		/// <summary>
		/// Sets the Find List
		/// </summary>
		/// <param name="findList">
		/// sets the Find List
		/// </param>
		public void SetFindList(ArrayList findList)
		{
			if (m_bDisposed)
			{
				throw new ObjectDisposedException(Name);
			}

			// Stores the reference as given, with no null check; passing null makes a later
			// Dispose throw NullReferenceException when it calls Clear.
			m_FindList = findList;
		}
		// Search Directions
        /// <summary>
        /// Holds the Search Directions 
        /// </summary>
        public enum SearchDirection
        {
            /// <summary>
            /// Search Direction UP
            /// </summary>
            UP = 0,
            /// <summary>
            /// Search Direction Down
            /// </summary>
            DOWN
        }

        /// <summary> 
        /// Memeber variable for storing the search string
        /// </summary>
        private string m_SearchStr = string.Empty;
        /// <summary> 
        /// Memeber variable for storing the search direction
        /// </summary>
        private SearchDirection m_SearchDirection = SearchDirection.DOWN;
        /// <summary>
        /// Gets or sets the search string
        /// </summary>
        /// <returns>
        /// returns the search string
        /// </returns>
        public string SearchStr
        {
            get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				// Starts as an empty string, not null, so callers can read it without a null check
				// until someone assigns null.
				return m_SearchStr;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_SearchStr = value;
			}
		}
        /// <summary>
        /// Gets or sets the search direction
        /// </summary>
        /// <returns>
        /// returns/sets the search direction
        /// </returns>
        public SearchDirection Direction
        {
            get
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				// DOWN is the default direction; UP has the value 0 and DOWN the value 1.
				return m_SearchDirection;
			}
			set
			{
				if (m_bDisposed)
				{
					throw new ObjectDisposedException(Name);
				}

				m_SearchDirection = value;
			}
		}
		/// <summary> 
		/// holds the object identifier
		/// </summary>

		private string Name = "FindVarData";
    }
}
