/*
 * Answers browse-style questions against an AdiDB connection: which wells, runs, records,
 * descriptions, sub-records, variables and option-list activities exist for a partly filled
 * PriKey, optionally narrowed by a DSFilter. Most query methods first call CheckCommStatus, then
 * turn the PriKey into an AdiBasePrimaryKey with GetAdiKey, query primary-key matches or record
 * lists, and reduce them to distinct strings through the Get*FromPriKey helpers, disposing keys
 * and key lists in finally blocks. The "Relaxed" variants fetch whole lists and pass them through
 * GetFilterArray for include or exclude filtering. The remaining methods test whether a well, run
 * or description is the active one, read per-record flags, convert between run numbers and
 * aliases, and scan a cached data set for per-variable minimum and maximum values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Permissions;
using System.Collections;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities
{
	#region DatabaseInformation
	//*****************************************************************************
	// Name: DatabaseInformation (part of the Utilities.dll)	
	///	
	/// <summary>
	/// This is a class that has several static methods about the information from
	/// ADI's database.
	/// i.e. File|Open dialog, Export dialog ...etc
	/// </summary>
	/// 
	//*****************************************************************************
	[PermissionSetAttribute( SecurityAction.LinkDemand , Name="FullTrust" )]
	[PermissionSetAttribute( SecurityAction.InheritanceDemand, Name="FullTrust")]
	public sealed class DatabaseInformation 
	{
		/// <summary>
		/// The constructor is private, so the class cannot be instantiated and every shown member
		/// is called statically.
		/// </summary>
		private DatabaseInformation() 
		{		
		}
		//*****************************************************************************
		// Name: GetAdiKey	
		// Desc: Gets the ADI Key from the passed in Key.
		//*****************************************************************************				
		public static AdiBasePrimaryKey GetAdiKey( AdiDB adi, PriKey PriKey )
		{						
			// Any exception raised while building the key, for example from a null PriKey, is
			// swallowed and null is returned, so callers get null instead of an exception.
			try
			{																									
				// The caller owns the returned key and disposes it; every caller in this class
				// does so in its finally block.
				AdiBasePrimaryKey key = new AdiBasePrimaryKey();

				// Each part is copied only when its bit is set in Status. With Status holding Well
				// and Run, those two are copied, and RecordName and Description keep their
				// defaults.
				if( ( PriKey.Status & PriKey.PrimaryKeyParts.Well ) == PriKey.PrimaryKeyParts.Well )
				{
					key.Well = PriKey.Well;								
				}

				if( ( PriKey.Status & PriKey.PrimaryKeyParts.Run ) == PriKey.PrimaryKeyParts.Run )
				{					
					// The run is passed through ConvertToRunAlias before it is stored, so the
					// query key carries the alias form.
					key.Run = adi.ConvertToRunAlias( PriKey.Run );				
				}

				if( ( PriKey.Status & PriKey.PrimaryKeyParts.Record ) == PriKey.PrimaryKeyParts.Record )
				{
					key.RecordName = PriKey.Record;			
				}

				if( ( PriKey.Status & PriKey.PrimaryKeyParts.Description ) == PriKey.PrimaryKeyParts.Description ) 
				{
					key.Description = PriKey.Description;
				}

				return key;
			}
			catch
			{
				return null;
			}			
		}

		//*****************************************************************************
		// Name: GetWellNames	
		//*****************************************************************************				
		public static List<string> GetWellNames( AdiDB AdiDB , PriKey PriKey, DSFilter dsFilter )
		{
			// This stays null when CheckCommStatus fails, so callers must treat a null list as
			// "nothing available".
			List<string> wellNames = null;
			AdiBasePrimaryKey key = null;
			try
			{								
				if( AdiDB.CheckCommStatus() )
				{					
					// The key is built before the branching so that finally can dispose it
					// whichever branch runs, including branches that never use it.
					key = DatabaseInformation.GetAdiKey( AdiDB, PriKey );
					if( dsFilter != null )
					{
						// ShowOnlyActiveWell skips the database query entirely: the result is a
						// one-element list holding AdiDB.CurrentWell.
						if( dsFilter.ShowOnlyActiveWell )
						{
							wellNames = new List<string>();
							wellNames.Add( AdiDB.CurrentWell );					
						}
						else if( ( ( dsFilter != null ) && ( ( dsFilter.RecordType == (int)IndexTypes.REMARK ) ||  ( dsFilter.RecordType == (int)IndexTypes.SURVEY ) ) ) )
						{
                            // Remark and survey types are collected from several fixed record
                            // names by GetRemarkAndSurveyKeys and reduced to distinct well names;
                            // the result is null when nothing matches.
                            wellNames = DatabaseInformation.GetRemarkAndSurveyKeys( AdiDB, PriKey, dsFilter.RecordType, PriKey.PrimaryKeyParts.Well );
                        }
                        else
                        {
                            // When the STD bit is set in RecordIndex, the unrestricted well query
                            // runs; otherwise the index type narrows it.
                            if ((dsFilter.RecordIndex & (int)AdiBaseRecord.RecordIndexTypes.STD) == (int)AdiBaseRecord.RecordIndexTypes.STD)
                            {
                                wellNames = AdiDB.QueryWellList(key);
                            }
                            else
                            {
                                wellNames = AdiDB.QueryWellList(key, (AdiBaseRecord.RecordIndexTypes)dsFilter.RecordIndex);
                            }
                        } 
					}
					else
                    {
                        // Without a filter, every well matching the key parts is returned.
                        wellNames = AdiDB.QueryWellList(key);
                    }
				}				
			}
			catch
			{			
				// The bare throw keeps the original stack trace, and the finally block still
				// disposes the key.
				throw;		
			}
			finally
			{
				if( key != null )
				{
					key.Dispose();
				}
			}

			return wellNames;
		}

		//*****************************************************************************
		// Name: GetRunAliases		
		// Desc: Gets the run aliases from the database
		//*****************************************************************************		
		public static bool GetRunAliases( AdiDB AdiDB , PriKey PriKey, DSFilter dsFilter, ref List<string> runs )
		{
			// Returns false when there is no communication, or when the remark and survey branch
			// finds no runs.
			bool bRet = false;
			// The key and the matched-key list are both released in finally, whichever branch
			// filled them.
			AdiBasePrimaryKey key = null;
			List<AdiBasePrimaryKey> objPadArray = null;
			try
			{		
				if( AdiDB.CheckCommStatus() ) 
				{	
					if( dsFilter != null ) 
					{
						// RealTime adds the current run to the caller's list without clearing it
						// and returns true without querying.
						if( dsFilter.RealTime ) 
						{
							runs.Add( AdiDB.CurrentRun );
							bRet = true;
						}
                        else if ( ( ( dsFilter != null ) && ( ( dsFilter.RecordType == (int)IndexTypes.REMARK ) ||  ( dsFilter.RecordType == (int)IndexTypes.SURVEY ) ) ) )
                        {
                            // This replaces the caller's list reference with a new list, or with
                            // null, so any entries already in runs are dropped on this branch.
                            runs = DatabaseInformation.GetRemarkAndSurveyKeys( AdiDB, PriKey, dsFilter.RecordType, PriKey.PrimaryKeyParts.Run );
                            // GetRemarkAndSurveyKeys returns null when communication fails or no
                            // remark or survey key matches, so "no runs found" gives false here.
                            bRet = ( runs != null );
                        }
						else 
						{
							key = DatabaseInformation.GetAdiKey( AdiDB, PriKey );
							// A set STD bit selects the unrestricted QueryPKMatches; any other
							// index value is cast and passed through.
							if( ( dsFilter.RecordIndex & (int)AdiBaseRecord.RecordIndexTypes.STD ) == (int)AdiBaseRecord.RecordIndexTypes.STD ) 
							{
								objPadArray = AdiDB.QueryPKMatches( key );
							}	
							else 
							{
								objPadArray = AdiDB.QueryPKMatches( key , (AdiBaseRecord.RecordIndexTypes)(dsFilter.RecordIndex) );
							}
							if( objPadArray != null ) 
							{
								// GetRunsFromPriKey appends each Run not already present, so
								// existing entries in runs are kept and duplicates are skipped.
								bRet = DatabaseInformation.GetRunsFromPriKey( objPadArray, ref runs );
							}
						}
					}
					else 
					{
						// With no filter, all matches for the key parts are used.
						key = DatabaseInformation.GetAdiKey( AdiDB, PriKey );
						objPadArray = AdiDB.QueryPKMatches( key );	
						if( objPadArray != null ) 
						{
							bRet = DatabaseInformation.GetRunsFromPriKey( objPadArray, ref runs);
						}
					}
				}
			}
			catch
			{
				throw;
			}
			finally 
			{
				if( key != null )
				{
					key.Dispose();
					key = null;
				}
				if( objPadArray != null ) 
				{
					// The matched keys are handed to DisposePrimaryKeys before the list is
					// cleared, so this method, not its caller, releases them.
					AdiDB.DisposePrimaryKeys( objPadArray );
					objPadArray.Clear();
					objPadArray = null;
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetRecordNames	
		//*****************************************************************************		
		public static bool GetRecordNames( AdiDB adi, PriKey PriKey, DSFilter dsFilter, ref List<string> recordNames)
		{						
			// Both the key and the matched-key list are owned here and released in finally.
			List<AdiBasePrimaryKey> padArray = null;
			AdiBasePrimaryKey key = null;
			bool bRet = false;			
			try
			{				
				if( adi.CheckCommStatus() )
				{					
					// The default is STD, so a null filter falls through to the unrestricted query
					// below.
					int nFilter = (int)AdiBaseRecord.RecordIndexTypes.STD;
					int nIncludeIndex = (int)AdiBaseRecord.RecordIndexTypes.STD;

					if( dsFilter != null )
					{
						// With RecordIndexInclude false, the XOR below toggles the STD bit. An
						// index with STD set loses it and takes the index-typed query, and one
						// without STD gains it and takes the unrestricted query.
						nFilter = dsFilter.RecordIndex;
						if( !dsFilter.RecordIndexInclude ) 
						{
							nFilter ^= nIncludeIndex;
						}
					}		
					key = DatabaseInformation.GetAdiKey( adi, PriKey );					

					if( ( nFilter & (int)AdiBaseRecord.RecordIndexTypes.STD ) == (int)AdiBaseRecord.RecordIndexTypes.STD )
					{
						padArray = adi.QueryPKMatches( key );
					}
					else
					{
						// dsFilter is non-null here, because with a null filter nFilter keeps the
						// STD bit and the branch above runs.
						padArray = adi.QueryPKMatches( key , (AdiBaseRecord.RecordIndexTypes)dsFilter.RecordIndex );
					}			

					// Distinct RecordName values are appended after whatever recordNames already
					// held.
					DatabaseInformation.GetRecordsFromPriKey( padArray, ref recordNames );					

					if( dsFilter != null && recordNames != null )
					{
						// When a record filter list exists, the names are rebuilt into a new list
						// and the caller's reference is replaced with it.
						if( dsFilter.GetRecordFilter() != null )
						{
							List<string> filteredArray = new List<string>();
							DatabaseInformation.GetFilterArray( recordNames, dsFilter.GetRecordFilter(), dsFilter.IncludeRecord , ref filteredArray ); 						
							recordNames = filteredArray;
						}
					}			
					// The result is true whenever communication is up, even when no record
					// matched.
					bRet = true;
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if( key != null )
				{
					key.Dispose();
					key = null;
				}

				if( padArray != null )
				{
					AdiDB.DisposePrimaryKeys( padArray );
					padArray.Clear();
					padArray = null;
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetDescriptions	
		//*****************************************************************************		
		public static bool GetDescriptions( AdiDB adi , PriKey PriKey, DSFilter dsFilter, ref List<string> descriptions )
		{			
			// The result is false when communication is down or the query returns null.
			bool bRet = false;
			List<AdiBasePrimaryKey> padArray = null;
			AdiBasePrimaryKey key = null;
			try
			{							
				if( adi.CheckCommStatus() ) 
				{								
					key = DatabaseInformation.GetAdiKey( adi, PriKey );
					// The STD bit selects the unrestricted query, as in the other getters.
					if( dsFilter != null ) 
					{
						if( ( dsFilter.RecordIndex & (int)AdiBaseRecord.RecordIndexTypes.STD ) == (int)AdiBaseRecord.RecordIndexTypes.STD )
						{
							padArray = adi.QueryPKMatches( key );
						}
						else
						{
							padArray = adi.QueryPKMatches( key, (AdiBaseRecord.RecordIndexTypes)dsFilter.RecordIndex );
						}
					}
					else
					{
						padArray = adi.QueryPKMatches( key );
					}				
					if( padArray != null )
					{
						// Distinct Description values are appended after the caller's existing
						// entries.
						bRet = DatabaseInformation.GetDescriptionsFromPriKey( padArray, ref descriptions );
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if( padArray != null )
				{
					// The matched keys are released before the list is cleared; the list itself is
					// left for the collector.
					AdiDB.DisposePrimaryKeys( padArray );
					padArray.Clear();
				}
				if( key != null )
				{
					key.Dispose();
					key = null;
				}				
			}
			return bRet;
		}
		//*****************************************************************************
		// Name: GetSubRecords	
		//*****************************************************************************		
		public static bool GetSubRecords( AdiDB adi, PriKey PriKey, DSFilter dsFilter, ref StringCollection subRecords )
		{
			// The result is true whenever communication is up, even if the data set fails to open.
			bool bRet = false;
			AdiDataSet adiRec = null;						
			StringCollection alRunNumbers = null;
			StringCollection alDescriptions = null;										
			AdiVarInfo[] RunNumDesc = null;
			try
			{			
				if( adi.CheckCommStatus() )
				{				
					// The default is STD, so a null filter uses the unrestricted record-list
					// query.
					int nFilter = (int)AdiBaseRecord.RecordIndexTypes.STD;					
					if( dsFilter != null ) 
					{
						// A SubRecordIndex of -1 is kept as is; in two's complement -1 has every
						// bit set, so the STD test below passes and the unrestricted query runs.
						nFilter = dsFilter.SubRecordIndex;					
						if( nFilter != -1 ) 
						{
							int nIncludeIndex = (int)AdiBaseRecord.RecordIndexTypes.STD;
							if( !dsFilter.SubRecordIndexInclude ) 
							{
								// Toggles the STD bit, so an excluding filter flips that bit
								// against the stored index. For example, 32769 becomes 1 and 1
								// becomes 32769.
								nFilter ^=  nIncludeIndex;
							}
						}												
					}				

					// The two columns, run number and description, are read from every row of the
					// PriKey's record to collect the run and description pairs stored there.
					RunNumDesc = new AdiVarInfo[2];				

					RunNumDesc[0] = new AdiVarInfo( "Run Number" , string.Empty , AdiVariable.VariableType.INTEGER_VARIABLE );				
					RunNumDesc[1] = new AdiVarInfo( "Description" , string.Empty , AdiVariable.VariableType.STRING_VARIABLE );
				
					// The data set is opened read-only on the PriKey's record and description, and
					// its well, run alias, name and variables are set before Open is called.
					adiRec = new AdiDataSet( adi , PriKey.Record , PriKey.Description , AdiRecord.OpenMode.READ_ONLY , false , false , false );
					adiRec.Well = PriKey.Well;				
					adiRec.Run = adi.ConvertToRunAlias( PriKey.Run );
					adiRec.Name = PriKey.Record;				
					adiRec.AddVariables( RunNumDesc );
				
					adiRec.RealTimeMode = false;
				
					alRunNumbers = new StringCollection();
					alDescriptions = new StringCollection();
				
					// If Open fails, no sub-records are added, but bRet still becomes true below.
					if( adiRec.Open() )
					{						
						int nRunNumberIndex = adiRec.GetVariableIndex( "Run Number" );
						int nDescriptionIndex = adiRec.GetVariableIndex( "Description" );

						adiRec.SeekToBeginning();
						bool bExists = false;
						while( adiRec.Read() )
						{
							// Buffers pre-filled with 32 spaces are passed by ref and overwritten
							// by GetTextValue with element 0 of the current row.
							string strRunNumber = new string( ' ' , 32 );
							string strDescription = new string( ' ' , 32 );

							adiRec.GetTextValue( ref strRunNumber, nRunNumberIndex, 0 );
							adiRec.GetTextValue( ref strDescription, nDescriptionIndex, 0 );

							bExists = false;

							// A linear scan keeps each run-and-description pair once. The two
							// collections stay index-aligned because they are always appended
							// together; for example, rows (1,"A"), (1,"A"), (2,"A") give the pairs
							// (1,"A") and (2,"A").
							for( int nIndex = 0; nIndex < alRunNumbers.Count ; nIndex++ )
							{
								if( alRunNumbers[nIndex].ToString() == strRunNumber && alDescriptions[nIndex].ToString() == strDescription)
								{
									bExists = true;
									break;
								}						
							}

							if( !bExists )
							{
								alRunNumbers.Add( strRunNumber );
								alDescriptions.Add( strDescription );								
							}						
						}

						// The data set is disposed and set to null before the per-pair queries, so
						// finally does not dispose it a second time.
						adiRec.Dispose();
						adiRec = null;									

						for( int nIndex = 0; nIndex < alRunNumbers.Count; nIndex++ )
						{
							List<string> recordLists = null;													
							// One record list is queried for each distinct pair, using the same
							// STD-bit rule to choose the query.
							if( ( nFilter & (int)AdiBaseRecord.RecordIndexTypes.STD ) == (int)AdiBaseRecord.RecordIndexTypes.STD )
							{
								recordLists = adi.QueryRecordList( PriKey.Well, alRunNumbers[nIndex].ToString(), alDescriptions[nIndex].ToString() );
							}
							else
							{
								recordLists = adi.QueryRecordList( PriKey.Well, alRunNumbers[nIndex].ToString(), alDescriptions[nIndex].ToString(), (AdiBaseRecord.RecordIndexTypes)nFilter );
							}
								
							bExists = false;

							if( recordLists != null ) 
							{
								for( int nCount = 0; nCount < recordLists.Count; nCount ++ )
								{
									bExists = false;
									// A name is appended only if subRecords does not already hold
									// it, including entries that were there before the call, so
									// the caller's collection is merged rather than replaced.
									for( int nSubCount = 0; nSubCount < subRecords.Count; nSubCount++ )
									{
										if( subRecords[nSubCount] == recordLists[nCount] )
										{
											bExists = true;
											break;
										}
									}
									if( !bExists )
									{
										subRecords.Add( recordLists[nCount] );
									}
								}
								// The per-pair list is cleared after its names have been merged.
								recordLists.Clear();
							}
						}
					}
					bRet = true;
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if( adiRec != null )
				{
					adiRec.Dispose();
				}

				if( alRunNumbers != null ) 
				{
					alRunNumbers.Clear();
				}
				
				if( alDescriptions != null )
				{
					alDescriptions.Clear();
				}														
				RunNumDesc = null;
			}

			return bRet;
		}

		//*****************************************************************************
		// Name: GetVariables
		//*****************************************************************************		
		public static bool GetVariables( AdiDB adi, PriKey PriKey, DSFilter dsFilter, ref List<string> variables )
		{
			bool bRet = false;
			try
			{				
				if( adi.CheckCommStatus() ) 
				{	
					// The descriptor kinds are checked in a fixed order and the first true
					// property wins; for example, a key flagged as both record and survey
					// descriptor takes the record path.
					if( PriKey.IsRecordDescriptor )
					{
						// The helpers' return values are ignored, so bRet is true whenever
						// communication is up.
						DatabaseInformation.GetRecDescVariables( adi, PriKey, ref variables );
					} 
					else if( PriKey.IsSurveyDescriptor ) 
					{
						DatabaseInformation.GetSurveyDescVariables( adi, PriKey, ref variables );
					} 
					else if( PriKey.IsVarDescriptor )
					{
						DatabaseInformation.GetVarDescVariables( adi, PriKey, ref variables );
					}
					else if( PriKey.IsRunDescriptor )
					{
						// A run descriptor lists the variables of the record named by
						// PriKey.SubRecord.
						DatabaseInformation.GetDescVariables( adi, PriKey.SubRecord, ref variables );
					}
					else
					{			
						// Otherwise the caller's list is replaced by the variable names of
						// PriKey.Record itself.
						variables = adi.QueryRecordVariableNames( PriKey.Record );
					}
					bRet = true;
				}
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetActivities	
		//*****************************************************************************		
		public static bool GetActivities( AdiDB adi, string OptionListName, ref StringCollection tdActivities )
		{
			bool bRet = false;
			try
			{								
				if( adi.CheckCommStatus() ) 
				{					
					// The collection is filled by QueryOptionListNames and its result is returned;
					// the result is false when communication is down.
					bRet = adi.QueryOptionListNames( OptionListName , tdActivities );
				}
			}
			catch
			{				
				throw;		
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsTDActivityPresent	
		//*****************************************************************************
		public static bool IsTDActivityPresent( AdiDB Adi , PriKey PriKey )
		{
			bool bRet = false;
			List<string> VarDescs = null;
			try
			{				
				VarDescs = new List<string>();
				// The key's variable names are fetched; GetVariables ignores the filter argument
				// and may replace the list reference.
				DatabaseInformation.GetVariables( Adi, PriKey, null, ref VarDescs );
				foreach( string strVariable in VarDescs )
				{
					// The comparison is an exact, case-sensitive match on the literal name; the
					// loop keeps running after a match without changing the result.
					if( strVariable == "T/D Activity" )
					{
						bRet = true;
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if( VarDescs != null )
				{
					VarDescs.Clear();
					VarDescs = null;
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsActiveWell		
		//*****************************************************************************
		public static bool IsActiveWell( AdiDB adi , string str )
		{
			try
			{								
				// string.CompareTo compares culture-sensitively, and zero means equal. A null str
				// raises NullReferenceException, which is rethrown.
				if( str.CompareTo( adi.CurrentWell ) == 0 )
				{					
					return true;
				}					
			}
			catch
			{								
				throw;		
			}		
			return false;
		}
	
		//*****************************************************************************
		// Name: IsActiveRun		
		//*****************************************************************************
		public static bool IsActiveRun( AdiDB adi, PriKey key )
		{
			bool bRet = false;
			try
			{				
				// A key without the Run bit is never treated as the active run.
				if( ( key.Status & PriKey.PrimaryKeyParts.Run ) == PriKey.PrimaryKeyParts.Run )
				{						
					// key.Run is turned into text with ToString and compared with the connection's
					// current run.
					if( adi.CurrentRun.CompareTo( key.Run.ToString() ) == 0 ) 
					{
						// The well is checked only when the key carries one, so a key holding only
						// a run that matches CurrentRun returns true for any well.
						if( ( key.Status & PriKey.PrimaryKeyParts.Well ) == PriKey.PrimaryKeyParts.Well ) 
						{	
							if( adi.CurrentWell.CompareTo( key.Well ) == 0 ) 
							{
								bRet = true;	
							}
						}
						else
						{
							bRet = true;	
						}
					}
				}
			}
			catch
			{				
				throw;		
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsActiveDesc		
		//*****************************************************************************
		public static bool IsActiveDesc( AdiDB adi, PriKey key )
		{
			bool bRet = false;					
			// Missing inputs or a lost connection return false instead of throwing.
			if( (adi == null) || !(adi.IsConnected()) || (key == null) )
			{
				return false;
			}

            // A null current pass means no description is active, so nothing can match it.
            string strCurrentDesc = adi.GetCurrentPass();
			if( strCurrentDesc == null ) 
			{
				return false;
			}

			try
			{
				string strDesc = key.Description;				
				// The key must carry a Description part before anything else is compared.
				if( ( key.Status & PriKey.PrimaryKeyParts.Description ) == PriKey.PrimaryKeyParts.Description ) 
				{					
					if( strDesc.CompareTo( strCurrentDesc ) == 0 ) 
					{
						// A matching description alone is not enough. With the Run bit,
						// IsActiveRun also checks the well when one is present; with only Well,
						// the well is checked; with neither bit, the result stays false.
						if( ( key.Status & PriKey.PrimaryKeyParts.Run ) == PriKey.PrimaryKeyParts.Run ) 
						{
							if( DatabaseInformation.IsActiveRun( adi, key ) ) 
							{
								bRet = true;
							}														
						}
						else if( ( key.Status & PriKey.PrimaryKeyParts.Well ) == PriKey.PrimaryKeyParts.Well ) 
						{
							if( IsActiveWell( adi, key.Well ) ) 
							{
								bRet = true;
							}						
						}
					}
				}
			}
			catch
			{				
				throw;		
			}		
			return bRet;
		}

		//******************************************************************************
		// Name: GetSurveyDescVariables	
		//*****************************************************************************		
		public static bool GetSurveyDescVariables(AdiDB Adi , PriKey Key, ref List<string> Variables)
		{				
			// The survey record's first "Record Type" value names a record, and that record's
			// variable names become the result.
			bool bRet = false;
			AdiDataSet recordData = null;
			AdiVarInfo[] varInfo = null;
			try
			{							
				varInfo = new AdiVarInfo[1];

				// A single long-integer column is declared and read back as text.
				varInfo[0] = new AdiVarInfo( "Record Type" , string.Empty , AdiVariable.VariableType.LONGINT_VARIABLE );
				recordData = new AdiDataSet(Adi, Key.Record, Key.Description, AdiRecord.OpenMode.READ_ONLY , false , false , false );                  
				recordData.Well = Key.Well;				
				recordData.Run = Adi.ConvertToRunAlias(Key.Run);

				recordData.SetVariables(varInfo);       
				// If Open fails or there are no rows, the buffer keeps its 32 spaces and is still
				// passed on below as the record name.
				string vArray = new string(' ',32);

				if( recordData != null ) 
				{
					if( recordData.Open() )
					{
						int nVarIndex = recordData.GetVariableIndex( "Record Type" );	
						recordData.SeekToBeginning();
						// Only the first row is read; the break leaves the loop after one value.
						while( recordData.Read() )
						{
							recordData.GetTextValue( ref vArray, nVarIndex, 0 );							
							break;
						}
					}
					// Close runs whether or not Open succeeded.
					recordData.Close();
				}
			
				if( vArray != null ) 
				{
					// Variables is replaced by the named record's variable names.
					bRet =  DatabaseInformation.GetDescVariables( Adi, vArray, ref Variables );
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				varInfo[0] = null;
				varInfo = null;

				if( recordData != null ) 
				{
					recordData.Dispose();
					recordData = null;
				}		
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetRecDescVariables	
		//*****************************************************************************		
		public static bool GetRecDescVariables( AdiDB AdiConn , PriKey Key, ref List<string> Variables )
		{							
			bool bRet = false;
			try
			{
				// This 40-space placeholder is replaced only when GetRecDescRecord succeeds in
				// reading the bag value.
				string strRecord = new string( ' ', 40 );				
				if( DatabaseInformation.GetRecDescRecord( AdiConn, Key, ref strRecord ) ) 
				{
					if( strRecord != null )	 
					{						
						// The record name read from the bag selects which record's variables
						// replace Variables.
						bRet = DatabaseInformation.GetDescVariables( AdiConn , strRecord , ref Variables );
					}
				}
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetRecDescRecord	
		//*****************************************************************************
		public static bool GetRecDescRecord( AdiDB AdiDB, PriKey Key, ref string recordName )
		{
			// Stays false when the data set fails to open.
			bool bRet = false;			
			AdiDataSet recordData = null;		
			try
			{							
				// The data set is opened read-only, with its well and run alias set before Open.
				recordData = new AdiDataSet(AdiDB, Key.Record, Key.Description, AdiRecord.OpenMode.READ_ONLY, false, false, false);

				recordData.Well = Key.Well;				
				recordData.Run = AdiDB.ConvertToRunAlias(Key.Run);
				
				// Bag mode is set before Open; the value is then fetched by name with ReadBagData
				// as a string.
				recordData.BagDataMode = true;
					                                 
				if(recordData != null && recordData.Open()) 
				{
					object objBagRead = new object();
					bRet = recordData.ReadBagData( ref objBagRead , "Record Type", AdiVariable.VariableType.STRING_VARIABLE , null);
					if( bRet == true ) 
					{
						// The cast requires the bag value to be a string or null; any other type
						// raises InvalidCastException, which is rethrown.
						recordName = (string)objBagRead;						
					}
					recordData.Close();
				}
			}		
			catch
			{
				throw;
			}
			finally
			{
				if( recordData != null ) 
				{
					recordData.Dispose();
					recordData = null;
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetVarDescVariables	
		//*****************************************************************************
		public static bool GetVarDescVariables(AdiDB Adi , PriKey Key, ref List<string> Variables)
		{			
			AdiDataSet recordData = null;
			AdiVarInfo[] varInfo = null;
			bool bRet = false;
			try
			{
				varInfo = new AdiVarInfo[1];
				// A single column, "Variable IName", is declared for the read below.
				varInfo[0] = new AdiVarInfo( "Variable IName" , "" , AdiVariable.VariableType.LONGINT_VARIABLE ); 

				recordData = new AdiDataSet(Adi , Key.Record, Key.Description, AdiRecord.OpenMode.READ_ONLY, false, false, false);

				recordData.Well = Key.Well;				
				recordData.Run = Adi.ConvertToRunAlias(Key.Run);
				
				recordData.SetVariables( varInfo );
				
				// vArray starts as null and is filled by reference from the row that is read.
				string vArray = null;
				if( recordData.Open() )
				{
					int nVarIndex = recordData.GetVariableIndex( "Variable IName" );
					// Only the last row is read, by seeking to the end and stepping back once.
					recordData.SeekToEnd();
					if( recordData.ReadPrevious() )
					{
						recordData.GetTextValue( ref vArray , nVarIndex, 0 );
						// One value is appended to the caller's list; the existing entries are
						// kept.
						Variables.Add( vArray );
						
					}							
				}
				recordData.Close();
				// The result is true even when Open fails or the record has no rows.
				bRet = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				if( recordData != null ) 
				{
					recordData.Dispose();
					recordData = null;
				}
				varInfo = null;

			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetDescVariables	
		//*****************************************************************************
		public static bool GetDescVariables( AdiDB adi, string RecordName, ref List<string> Variables)
		{
			// The result starts true and becomes false only when one of the three inputs is null.
			bool bRet = true;
			try
			{				
				if( ( adi == null ) || ( RecordName == null ) || ( Variables == null ) )
				{
					bRet = false;
				}
				else
				{
					// The incoming Variables is used only for the null check; it is replaced by
					// the query result, so its previous contents are not merged.
					Variables = adi.QueryRecordVariableNames( RecordName );
				}				
			}
			catch
			{
				throw;
			}				
			return bRet;
		}

		//*****************************************************************************
		// Name: GetDatasetRecordNames	
		//*****************************************************************************
		public static bool GetDatasetRecordNames( AdiDB AdiDB, PriKey PriKey, ref List<string> DatasetRecordNames)
		{	
			// This is the only method here that clears its output first, so the names it returns
			// come from this call alone.
			bool bRet = false;
			StringCollection runNumberCol = null;
			StringCollection runDescCol = null;
			AdiDataSet dataSetRecord = null;
			AdiBasePrimaryKey key = null;			
			try
			{								
				// Clearing happens before anything else, so on failure the caller's list is left
				// empty.
				DatasetRecordNames.Clear();

				runNumberCol = new StringCollection();
				runDescCol = new StringCollection();
				// Only Well is set on this data set before it is opened.
				dataSetRecord = new AdiDataSet(AdiDB, PriKey.Record, PriKey.Description, AdiRecord.OpenMode.READ_ONLY, false, false, false);
				dataSetRecord.Well = PriKey.Well;
				// bFound is reused below as a "not yet in the output" flag for each matched key.
				bool bFound = true;
				if( dataSetRecord != null )
				{												
					if( !dataSetRecord.Open() ) 
					{						
						// A failed Open returns false with the output already cleared.
						bRet = false;
					} 
					else 
					{
						int nRunNumIndex = dataSetRecord.GetVariableIndex( "Run Number" );
						int nRunDescIndex = dataSetRecord.GetVariableIndex( "Description" );					
						dataSetRecord.SeekToBeginning();
						// Run-number and description pairs are deduplicated exactly as in
						// GetSubRecords, keeping the two collections index-aligned.
						while( dataSetRecord.Read() )
						{								
							string val =  new string( ' ', 32 );
							string value = new string( ' ', 32 );
							dataSetRecord.GetTextValue( ref val, nRunNumIndex, 0 );
							dataSetRecord.GetTextValue( ref value, nRunDescIndex, 0 );
							bool bMatchFound = false;
							for( int nIndex = 0; nIndex < runNumberCol.Count; nIndex++ )
							{
								if( runNumberCol[nIndex].ToString() == val && runDescCol[nIndex].ToString() == value )
								{
									bMatchFound = true;
									break;
								}
							}								
							if( !bMatchFound )
							{
								runNumberCol.Add( val );
								runDescCol.Add( value );
								
							}
						}							
						// One key is created and reused. Well is copied only when PriKey carries
						// it, and Run and Description are overwritten for each pair.
						key = new AdiBasePrimaryKey();
						if( ( PriKey.Status & PriKey.PrimaryKeyParts.Well ) == PriKey.PrimaryKeyParts.Well )
						{
							key.Well = PriKey.Well;
						}

						for( int nIndex = 0; nIndex < runNumberCol.Count; nIndex++ )
						{
                            List<AdiBasePrimaryKey> padArray = null;

							// The run value is the text read from the row and is stored without
							// ConvertToRunAlias.
							key.Run = runNumberCol[nIndex];
							key.Description = runDescCol[nIndex];

							// The match query always uses the STD index type.
							padArray = AdiDB.QueryPKMatches( key , AdiBaseRecord.RecordIndexTypes.STD);
							if( padArray == null )
							{
								// A pair with no matches is skipped.
								continue;
							}

							foreach (AdiBasePrimaryKey keyrecord in padArray)
							{
								bFound = true;
								// A name already present in the output clears bFound, so each
								// record name appears once across all pairs.
								foreach (string val in DatasetRecordNames)
								{
									if (val == keyrecord.RecordName) 
									{
										bFound = false;
										break;
									}
								}

								if (bFound) 
								{
									DatasetRecordNames.Add(keyrecord.RecordName);
								}
							}			
							// Each pair's matched keys are released after their names have been
							// copied.
							AdiDB.DisposePrimaryKeys( padArray );
						}			
						bRet = true;
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if( key != null )
				{
					key.Dispose();
					key = null;
				}
				if( dataSetRecord != null )
				{
					dataSetRecord.Dispose();
					dataSetRecord = null;
				}
				if( runNumberCol != null )
				{
					runNumberCol.Clear();
					runNumberCol = null;
				}
				if( runDescCol != null )
				{
					runDescCol.Clear();
					runDescCol = null;
				}				
			}
			return bRet;
		}

        //*****************************************************************************
        // Name: GetRemarkAndSurveyKeys	
        //*****************************************************************************		
        public static List<string> GetRemarkAndSurveyKeys( AdiDB adi, PriKey PriKey, int nFilter, PriKey.PrimaryKeyParts Level )
        {
            // The result is null unless communication is up and at least one key matched;
            // otherwise it is a new list.
            List<string> outArray = null;
            List<AdiBasePrimaryKey> surveyArr = null;
            List<AdiBasePrimaryKey> remarkTimeArr = null;
            List<AdiBasePrimaryKey> remarkDepthArr = null;
            List<AdiBasePrimaryKey> totalPKs = null;
            AdiBasePrimaryKey lastSearched = null;

            try
            {
                // These start as empty lists and the query results replace them. For a remark
                // filter, surveyArr stays this empty list, which finally still hands to
                // DisposePrimaryKeys.
                surveyArr = new List<AdiBasePrimaryKey>();
                remarkTimeArr = new List<AdiBasePrimaryKey>();
                remarkDepthArr = new List<AdiBasePrimaryKey>();

                int nTotalArray = 0;
				
                if( adi.CheckCommStatus() ) 
                {									
                    // The key from GetAdiKey serves as a template: only its RecordName changes
                    // between the queries below.
                    lastSearched = DatabaseInformation.GetAdiKey( adi, PriKey );

                    // REMARK queries "Remark/Depth" and then "Remark/Time". Any other value
                    // queries "Desc Survey" and "Survey", and only SURVEY also adds "Survey
                    // Disabled".
                    if( nFilter == (int)IndexTypes.REMARK )
                    {
                        lastSearched.RecordName = "Remark/Depth";
                    }
                    else
                    {
                        lastSearched.RecordName = "Desc Survey";
                    }

                    int nRemarkDepthArr = 0;

                    remarkDepthArr = adi.QueryPKMatches( lastSearched );
                    if( remarkDepthArr != null )
                    {
                        nRemarkDepthArr = remarkDepthArr.Count;
                    }
					
                    if( nFilter == (int)IndexTypes.REMARK )
                    {
                        lastSearched.RecordName = "Remark/Time";
                    }
                    else 
                    {
                        lastSearched.RecordName = "Survey";
                    }

                    int nRemarkTimeArr = 0;

                    remarkTimeArr = adi.QueryPKMatches( lastSearched );
                    if( remarkTimeArr != null ) 
                    {
                        nRemarkTimeArr = remarkTimeArr.Count;
                    }

                    int nSurveyDis = 0;
                    if( nFilter == (int)IndexTypes.SURVEY ) 
                    {
                        lastSearched.RecordName = "Survey Disabled";
                        surveyArr = adi.QueryPKMatches( lastSearched );

                        if( surveyArr != null )
                        {
                            nSurveyDis = surveyArr.Count;
                        }
                    }
					
                    // The counts are summed to size the merged list; for example, 3 depth, 2 time
                    // and 0 disabled gives a capacity of 5.
                    nTotalArray = nRemarkDepthArr + nRemarkTimeArr + nSurveyDis;
						
                    if( nTotalArray > 0 )
                    {
                        totalPKs = new List<AdiBasePrimaryKey>( nTotalArray );
                        if( remarkDepthArr != null ) 
                        {	
                            // AddRange copies references, so the same key objects sit in totalPKs
                            // and in the source lists.
                            totalPKs.AddRange( remarkDepthArr );
                        }
                        if( remarkTimeArr != null ) 
                        {
                            totalPKs.AddRange( remarkTimeArr );
                        }
                        if( surveyArr != null )
                        {
                            totalPKs.AddRange( surveyArr );							
                        }				
                        // The sources are cleared after copying, so finally's DisposePrimaryKeys
                        // on them receives empty lists and each key is released once, through
                        // totalPKs.
                        if( remarkDepthArr != null )
                        {
                            remarkDepthArr.Clear();
                        }
                        if( remarkTimeArr != null )
                        {
                            remarkTimeArr.Clear();
                        }
                        if( surveyArr != null )
                        {
                            surveyArr.Clear();
                        }

                        outArray = new List<string>();

                        // Level chooses which key part fills the output: Well, Run or Record. Any
                        // other Level leaves the list empty.
                        if( Level == PriKey.PrimaryKeyParts.Well )
                        {
                            DatabaseInformation.GetWellIdsFromPriKey( totalPKs, ref outArray );
                        }
                        else if( Level == PriKey.PrimaryKeyParts.Run )
                        {
                            DatabaseInformation.GetRunsFromPriKey( totalPKs, ref outArray );
                        }					
                        else if( Level == PriKey.PrimaryKeyParts.Record )
                        {
                            DatabaseInformation.GetRecordsFromPriKey( totalPKs, ref outArray );
                        }
                    }													
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if( remarkDepthArr != null ) 
                {
                    AdiDB.DisposePrimaryKeys( remarkDepthArr );
                    remarkDepthArr.Clear();
                    remarkDepthArr = null;
                }
                if( remarkTimeArr != null ) 
                {
                    AdiDB.DisposePrimaryKeys( remarkTimeArr );
                    remarkTimeArr.Clear();
                    remarkTimeArr = null;
                }
                if( surveyArr != null ) 
                {								
                    AdiDB.DisposePrimaryKeys( surveyArr );
                    surveyArr.Clear();
                    surveyArr = null;
                }
                if( lastSearched != null ) 
                {
                    lastSearched.Dispose();
                    lastSearched = null;
                }
                if( totalPKs != null ) 
                {
                    // The merged keys are released last, after their strings have been copied out.
                    AdiDB.DisposePrimaryKeys( totalPKs );
                    totalPKs.Clear();
                    totalPKs = null;
                }				
            }
            return outArray;
        }

		//*****************************************************************************
		// Name: GetRecordsFromPriKey	
		//*****************************************************************************				
		public static bool GetRecordsFromPriKey( List<AdiBasePrimaryKey> PKs, ref List<string> outArray )
		{
			bool bRet = false;
			try
			{				
				// Each RecordName not already in outArray is appended in first-seen order, and
				// entries already present count as seen. For example, ["A"] with keys A, B, A
				// gives ["A","B"].
				foreach( AdiBasePrimaryKey key in PKs )
				{							
					int j = 0;
					for( j = 0; j < outArray.Count ; j++ )
					{
						if( outArray[ j ] == key.RecordName )
						{
							break;
						}
					}					
					// j reaches Count only when the inner scan found no match.
					if( j >= outArray.Count )  
					{
						outArray.Add( key.RecordName );
					}
				}
				// The result is true unless something throws; a null PKs makes the foreach throw
				// NullReferenceException, which is rethrown.
				bRet = true;
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetWellIdsFromPriKey	
		//*****************************************************************************				
		public static bool GetWellIdsFromPriKey( List<AdiBasePrimaryKey> PKs, ref List<string> outArray )
		{
			try
			{				
				// This is the same distinct-append scan on Well, and it returns true whenever
				// nothing throws.
				foreach( AdiBasePrimaryKey key in PKs  )
				{
					int j;
					for( j = 0 ; j < outArray.Count ; j++ )
					{
						if( outArray[j] == key.Well )
						{
							break;
						}
					}					
					if( j >= outArray.Count ) 
					{
						outArray.Add( key.Well );
					}
				}
			}
			catch
			{
				throw;
			}
			return true;
		}

		//*****************************************************************************
		// Name: GetRunsFromPriKey	
		//*****************************************************************************				
		public static bool GetRunsFromPriKey( List<AdiBasePrimaryKey> PKs, ref List<string> outArray )
		{
			try
			{				
				// This is the same distinct-append scan on Run; existing outArray entries block
				// duplicates.
				foreach( AdiBasePrimaryKey key in PKs )
				{
					int j;
					for( j = 0 ; j < outArray.Count; j++ )
					{
						if( outArray[j] == key.Run )
						{
							break;
						}
					}					
					if( j >= outArray.Count ) 
					{
						outArray.Add( key.Run );
					}
				}
			}
			catch
			{
				throw;
			}
			return true;
		}

		//*****************************************************************************
		// Name: GetDescriptionsFromPriKey	
		//*****************************************************************************				
		public static bool GetDescriptionsFromPriKey( List<AdiBasePrimaryKey> PKs, ref List<string> outArray )
		{
			try
			{				
				// This is the same distinct-append scan on Description.
				foreach( AdiBasePrimaryKey key in PKs )
				{
					int j;
					for( j = 0 ; j < outArray.Count ; j++ )
					{
						if( outArray[j] == key.Description )
						{
							break;
						}
					}					
					if( j >= outArray.Count ) 
					{
						outArray.Add( key.Description );							
					}
				}
			}
			catch
			{				
				throw;
			}
			return true;
		}

		//*****************************************************************************
		// Name: GetRecordsForRelaxed	
		//*****************************************************************************		
		public static bool GetRecordsForRelaxed( AdiDB AdiDB, DSFilter dsFilter, ref List<string> Records )
		{
			// The result is always true; failures surface only as exceptions.
			bool bRet = true; 
			try
			{			
				// With a null filter, nFilter stays 0 rather than -1, so the index-typed query
				// below is called with 0.
				int nFilter = 0;
				int nRecIndex = 0;
				if( dsFilter != null ) 
				{
					nFilter = dsFilter.RecordIndex;											
					bool bIncludeIndex = dsFilter.RecordIndexInclude;
					// -1 means no index restriction, which selects the full QueryRecordList.
					if( nFilter != -1 ) 
					{						
						if( !bIncludeIndex ) 
						{
							// When the index is excluded, the STD bit is toggled, as in
							// GetRecordNames; when it is included, the filter value is used
							// unchanged.
							nRecIndex = nFilter ^ (int)AdiBaseRecord.RecordIndexTypes.STD;
						}
						else
						{
							nRecIndex = nFilter;						
						}
					}
				}

				List<string> RecordRel = null;
				if( nFilter != -1 ) 
				{					
					RecordRel = AdiDB.QueryRecordListByIndexType( (AdiBaseRecord.RecordIndexTypes) nRecIndex );
				}
				else
				{										
					RecordRel = AdiDB.QueryRecordList();
				}
				
				if( dsFilter != null ) 
				{
					// A null or empty list gives the caller a fresh empty list rather than null.
					if( RecordRel != null && RecordRel.Count > 0 ) 
					{
						// GetFilterArray appends into Records; if the record filter is null,
						// Records is instead replaced by RecordRel.
						DatabaseInformation.GetFilterArray( RecordRel , dsFilter.GetRecordFilter() , dsFilter.IncludeRecord , ref Records );											
						
					} 
					else 
					{						
						Records = new List<string>();
					}
				}
				else
				{
					// With no filter, the caller's reference becomes the raw query result, which
					// may be null.
					Records = RecordRel;
				}
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetWellsForRelaxed	
		//*****************************************************************************		
		public static bool GetWellsForRelaxed( AdiDB AdiDB, DSFilter dsFilter, ref List<string> WellArr )
		{			
			bool bRet = false;
			try
			{		
				
				// No communication check is made here; the full well list is fetched directly.
				List<string> WellRel = AdiDB.QueryWellList();
				
				// Filtering happens only when a well filter list exists; otherwise WellArr is
				// replaced by the raw list, which may be null.
				if( dsFilter != null && WellRel != null && dsFilter.GetWellFilter() != null ) 
				{
					DatabaseInformation.GetFilterArray( WellRel, dsFilter.GetWellFilter(), dsFilter.IncludeWell, ref WellArr );
					// The source is cleared only after its entries have been copied into WellArr.
					WellRel.Clear();
				}
				else
				{
					WellArr = WellRel;
				}
				bRet = true;
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetDescriptionsForRelaxed	
		//*****************************************************************************		
		public static bool GetDescriptionsForRelaxed( AdiDB AdiDB,  string Well , string Record , DSFilter dsFilter, ref List<string> DescArr )
		{		
			bool bRet = false;
			AdiBasePrimaryKey key = null;
			try
			{
				// A null record name returns false before any key is created.
				if( Record == null ) 
				{
					return false;
				}
					
				// The key carries only Well and RecordName for the description query.
				key = new AdiBasePrimaryKey();

				key.Well = Well;
				key.RecordName = Record;
				List<string> arrOut = AdiDB.QueryRecDesc( key );

				if( dsFilter != null && arrOut != null && dsFilter.GetDescriptionFilter() != null ) 
				{
					// Filtered descriptions are appended to DescArr and the source list is then
					// cleared.
					DatabaseInformation.GetFilterArray( arrOut, dsFilter.GetDescriptionFilter(), dsFilter.IncludeDescription, ref DescArr );						
					arrOut.Clear();
					arrOut = null;
				}
				else
				{
					DescArr = arrOut;
				}
				bRet = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				if( key != null )
				{
					key.Dispose();
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetRunsForRelaxed	
		//*****************************************************************************		
		public static bool GetRunsForRelaxed( AdiDB AdiDB, string Well, DSFilter dsFilter, ref List<string> RunArr )
		{			
			bool bRet = false;
			try
			{				
				List<string> arrOut = AdiDB.QueryRunList( Well , true );

				// Without a run filter list, RunArr becomes the raw query result, which may be
				// null.
				if( dsFilter != null && arrOut != null && dsFilter.GetRunFilter() != null ) 
				{
					DatabaseInformation.GetFilterArray( arrOut, dsFilter.GetRunFilter(), dsFilter.IncludeRun, ref RunArr );					
					arrOut.Clear();
					arrOut = null;
				}
				else
				{
					RunArr = arrOut;
				}
				bRet = true;
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetSubRecordsForRelaxed	
		//*****************************************************************************		
		public static bool GetSubRecordsForRelaxed( AdiDB AdiDB, PriKey PriKey, DSFilter dsFilter, ref List<string> SubRecordArr )
		{			
			bool bRet = true;
			// This starts as an empty list, so when no descriptor flag is set, SubRecordArr ends
			// up as this empty list.
			List<string> SubRecordRel = new List<string>();
			try
			{		
				if( PriKey.IsRunDescriptor )
				{
					// -1 means no index restriction, and it stays -1 when dsFilter is null.
					int nFilter = -1;
					ushort nIncludeRecordType = (ushort) AdiBaseRecord.RecordIndexTypes.STD ;
					if( dsFilter != null ) 
					{
						nFilter = dsFilter.SubRecordIndex;									
						bool bIncludeIndex = dsFilter.SubRecordIndexInclude;
						if( nFilter != -1 ) 
						{							
							if( !bIncludeIndex ) 
							{
								// When the index is excluded, the filter value is XORed into STD;
								// when it is included, the filter value replaces it. Both are
								// truncated to ushort.
								nIncludeRecordType ^= (ushort)nFilter;						
							}
							else
							{
								nIncludeRecordType = (ushort)nFilter;						
							}
						}
					}

					if( nFilter != -1 ) 
					{					
						SubRecordRel = AdiDB.QueryRecordListByIndexType( (AdiBaseRecord.RecordIndexTypes )nIncludeRecordType );
					}
					else 
					{											
						SubRecordRel = AdiDB.QueryRecordList();
					}				
				}
				else if( PriKey.IsSurveyDescriptor ) 
				{
					// Survey, record and variable descriptors all use GetDatasetRecordNames, which
					// clears SubRecordRel and returns false if the data set does not open.
					if( false == DatabaseInformation.GetDatasetRecordNames( AdiDB, PriKey, ref SubRecordRel ) ) 
					{						
						bRet = false;
					}
				}	
				else if( PriKey.IsRecordDescriptor ) 
				{
					if( false == DatabaseInformation.GetDatasetRecordNames( AdiDB, PriKey, ref SubRecordRel ) ) 
					{
						bRet = false;
					}					
				}
				else if( PriKey.IsVarDescriptor ) 
				{
					if( false == DatabaseInformation.GetDatasetRecordNames( AdiDB, PriKey, ref SubRecordRel ) ) 
					{
						bRet = false;
					}
				}

				if( SubRecordRel != null )
				{				
					if( dsFilter != null && SubRecordRel != null && dsFilter.GetSubRecordFilter() != null ) 
					{
						// Filtered names are appended to SubRecordArr, and then the unfiltered
						// list is cleared.
						DatabaseInformation.GetFilterArray( SubRecordRel , dsFilter.GetSubRecordFilter() , dsFilter.IncludeSubRecord , ref SubRecordArr );
						SubRecordRel.Clear();
						SubRecordRel = null;
					}
					else
					{
						SubRecordArr = SubRecordRel;					
					}
				}
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetVariablesForRelaxed	
		//*****************************************************************************		
		public static bool GetVariablesForRelaxed( AdiDB AdiDB, PriKey PriKey, DSFilter dsFilter, ref List<string> VariableArr )
		{
			bool bRet = true;
			try
			{				
				List<string> VariableRel = new List<string>();
				// The return value is ignored, so bRet stays true; GetVariables may replace
				// VariableRel with a list it gets from the database.
				DatabaseInformation.GetVariables( AdiDB, PriKey, dsFilter, ref VariableRel );				
				if( dsFilter != null && VariableRel != null && dsFilter.GetVariableFilter() != null )
				{
					DatabaseInformation.GetFilterArray( VariableRel , dsFilter.GetVariableFilter() , dsFilter.IncludeVariables , ref VariableArr );						
					VariableRel.Clear();
					VariableRel = null;
				}
				else
				{
					VariableArr = VariableRel;
				}
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetActivityForRelaxed	
		//*****************************************************************************		
		public static bool GetActivityForRelaxed( AdiDB AdiDB, string OptionListName, DSFilter dsFilter , ref List<string> ActivityArr )
		{			
			bool bRet = false;
			try
			{								
				// This overload returns a list rather than filling a collection passed in.
				List<string> ActivityRel = AdiDB.QueryOptionListNames( OptionListName );								
				// A null result leaves ActivityArr as the caller passed it, and the method still
				// returns true.
				if( ActivityRel != null ) 
				{
					if( dsFilter != null && ActivityRel != null && dsFilter.GetActivityFilter() != null ) 
					{
						DatabaseInformation.GetFilterArray( ActivityRel , dsFilter.GetActivityFilter() , dsFilter.IncludeActivity , ref ActivityArr );						
						ActivityRel.Clear();
						ActivityRel = null;
					}
					else
					{
						ActivityArr = ActivityRel;
					}				
				}

				bRet = true;
			}
			catch
			{
				throw;
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: GetFilterArray	
		//*****************************************************************************		
		public static void GetFilterArray( List<String> InArray , List<String> FilterArray , bool bInclude , ref List<String> OutArray )
		{	
			// OutArray must be non-null even though a null FilterArray replaces it outright.
			if( InArray == null || OutArray == null ) 
			{				
				throw new ArgumentNullException();				
			}

			try
			{		
				// With no filter, OutArray becomes the same instance as InArray; the callers here
				// clear their input only after filtering, so that shared list is not emptied.
				if( FilterArray == null ) 
				{
					OutArray = InArray;
				}
				else 
				{
					// Include mode keeps items found in FilterArray and exclude mode keeps items
					// not found, in InArray's order. For example, [a,b,c] with [b] gives [b] when
					// including and [a,c] when excluding. Matching uses string.Equals, an ordinal,
					// case-sensitive comparison.
					foreach( string strInfo in InArray )
					{
						bool bFound = false;
						foreach( string strData in FilterArray ) 
						{			
							if( strInfo.Equals( strData ) ) 
							{
								bFound = true;
								if( bInclude ) 
								{
									OutArray.Add( strInfo );
									// The break applies only in include mode, so a matched item is
									// added once; duplicates in InArray are each kept.
									break;
								}
							}
						}
						if( bFound == false && bInclude == false )
						{
							OutArray.Add(strInfo);
						}
					}
				}
			}
			catch
			{
				throw;
			}		
		}

		//*****************************************************************************
		// Name: IsPKWellIDFlag	
		//*****************************************************************************		
		public static bool IsPKWellIDFlag( AdiDB adi, string record)
		{
			AdiRecord outRecord = null;
			bool bRet = false;
			try
			{				
				// This ArgumentNullException is raised inside the try and swallowed by the empty
				// catch, so null input returns false.
				if( adi == null || record == null ) 
				{
					throw new ArgumentNullException();				
				}

				outRecord = new AdiRecord(adi, record, AdiRecord.OpenMode.READ_ONLY, false, false, false);
				// WellFlag is read from the record opened read-only; any failure returns false.
				bRet = outRecord.WellFlag;
			}
			catch
			{				
			}
			finally
			{
				if( outRecord != null )
				{
					outRecord.Dispose();
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsPKDescriptionFlag
		//*****************************************************************************
		public static bool IsPKDescriptionFlag( AdiDB adi , string Record)
		{
			if( ( adi == null) || (Record == null))
			{			
				// Unlike the well variant, null input throws here, outside the try.
				throw new ArgumentNullException();				
			}

			AdiRecord outRecord = null;
			bool bRet = false;
			try
			{				
				outRecord = new AdiRecord(adi, Record, AdiRecord.OpenMode.READ_ONLY, false , false , false );
				bRet = outRecord.DescriptionFlag;
			}
			catch
			{				
				// Failures while opening the record are rethrown instead of returning false.
				throw;
			}
			finally
			{
				if( outRecord != null )
				{
					outRecord.Dispose();
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsPKRunFlag	
		//*****************************************************************************		
		public static bool IsPKRunFlag( AdiDB adi , string record)
		{
			if( (adi == null) || (record == null))
			{				
				throw new ArgumentNullException();				
			}

			AdiRecord outRecord = null;

			bool bRet = false;			
			try
			{				
				outRecord = new AdiRecord( adi , record, AdiRecord.OpenMode.READ_ONLY , false , false , false );				
				// Any failure while opening the record is swallowed and false is returned.
				bRet = outRecord.RunFlag;
			}
			catch
			{				
			}
			finally
			{
				if( outRecord != null )
				{
					outRecord.Dispose();
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: IsActivityNeeded	
		//*****************************************************************************		
		public static bool IsActivityNeeded(AdiDB adi , string record)
		{ 
			if( (adi == null) || (record == null))
			{				
				throw new ArgumentNullException();				
			}

			AdiRecord outRecord = null;
			bool bRet = false;
			try
			{				
				outRecord = new AdiRecord( adi , record, AdiRecord.OpenMode.READ_ONLY , false , false , false );
				// The ACTIVITY bit of the record's index types decides the result; exceptions are
				// swallowed and give false.
				if( ( ((int)outRecord.IndexTypes) & (int) AdiBaseRecord.RecordIndexTypes.ACTIVITY ) == (int) AdiBaseRecord.RecordIndexTypes.ACTIVITY )
				{
					bRet = true;
				}
				else 
				{
					bRet = false;
				}
			}
			catch 
			{
			}
			finally
			{
				if( outRecord != null ) 
				{
					outRecord.Dispose();
					outRecord = null;
				}
			}
			return bRet;
		}

		//*****************************************************************************
		// Name: getRunAliasForNumbers	
		//*****************************************************************************		
		public static string[] getRunAliasForNumbers( AdiDB adi , ArrayList RunNumbers)
		{
			if( adi == null || RunNumbers == null ) 
			{				
				throw new ArgumentNullException();				
			}

			string[] strRunAlias = null;
			try
			{				
				int nCount = 0;
				// One alias is produced per entry, in the same order as RunNumbers.
				strRunAlias = new string[RunNumbers.Count];
				// The foreach casts each element to int, so any element that is not a boxed int
				// raises InvalidCastException, which is rethrown.
				foreach (int nRunNumber in RunNumbers) 
				{
					strRunAlias[nCount] = adi.ConvertToRunAlias(nRunNumber);
					nCount++;
				}
			}
			catch
			{
				throw;
			}
			return strRunAlias;
		}

		//*****************************************************************************
		// Name: getRunNumberForAlias	
		//*****************************************************************************		
		public static int getRunNumberForAlias(AdiDB adi , string RunAlias)
		{			
			// This passes straight through to ConvertToRunNumber, with no null check or exception
			// handling.
			return adi.ConvertToRunNumber(RunAlias);
		}

		//*****************************************************************************
		// Name: GetMinMaxValues	
		//*****************************************************************************
		public static void GetMinMaxValues( AdiDB adiDB, AdiDataSetCache dataset , List<AdiVarInfo> fields , ArrayList minValues , ArrayList maxValues )
		{  
			// minValues and maxValues are updated in place. They must be index-aligned with fields
			// and already hold a boxed double for each field. For example, a minimum seeded at 0
			// changes only for negative values.
			int nTotalRecords = dataset.GetNumberOfRecords();
			int nTotalVariables = fields.Count;
			int nVarIndex = 0;

			for (int nRecordCount = 0; nRecordCount < nTotalRecords; nRecordCount++)
			{
				AdiVarInfo tmpField = null;
				for (int nVars = 0; nVars < nTotalVariables; nVars++) 
				{
					// Null entries in fields are skipped, and their min and max slots are left
					// unchanged.
					tmpField = fields[nVars];				

					if (tmpField != null) 
					{
						// The variable index is looked up by name for every record and every
						// field.
						nVarIndex = dataset.GetVariableIndex(tmpField.VarName);
						AdiVariable adiVar = dataset.GetVariable(nVarIndex);

						// Skipped are date, option-list and waveform variables, variables with
						// elements, and any type at or after STRING_VARIABLE in the enum order.
						if ((adiVar.IsDateFormat) || (adiVar.IsOptionList) || (adiVar.IsWaveFormFormat) || (dataset.GetVarNumberOfElements(nVarIndex) > 0) || (tmpField.VarType >= AdiVariable.VariableType.STRING_VARIABLE)) continue;

						object objValue = null;
						dataset.GetVariantValue(ref objValue, nVarIndex, nRecordCount);

						if (objValue != null) 
						{
							double value = System.Convert.ToDouble(objValue);

							// Unboxing with (double) requires each slot to hold a boxed double
							// exactly; a boxed int there raises InvalidCastException.
							if (value < ((double)minValues[nVars]))
							{
								minValues[nVars] = value;
							}

							if (value > ((double)(maxValues[nVars])))
							{
								maxValues[nVars] = value;
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
