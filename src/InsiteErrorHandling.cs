using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.IO;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// this is a utility class for handling exceptions
	/// </summary>
	/// 
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	public class InsiteErrorHandling
    {
		/// <summary> 
		/// Handles system out of memory error
		/// </summary>

		public static readonly string STR_ERROR_SYSTEM_OUT_OF_MEMORY = "System is out of memory. Application will be closed.";
		/// <summary> 
		/// Handles execution engine error
		/// </summary>

		public static readonly string STR_ERROR_EXECUTING_ENGINE = "Exception error occurred in the executing engine. Application will be closed";
		/// <summary> 
		/// Prefix of the following exception error
		/// </summary>

        public static readonly string STR_FOLLOWING_EXCEPTION_ERROR_OCCURRED = "Following exception error occurred in ";

        /// <summary>
        /// The private constructor keeps the class from being instantiated; every member is static.
        /// </summary>
        private InsiteErrorHandling() { }

		#region Public Methods

		/// <summary>
		/// Handles general exceptions using messagebox for display and logging exceptions in file
		/// </summary>
		/// <param name="owner">
		/// Owner of the messagebox
		/// </param>
		/// <param name="excp">
		/// exception to display
		/// </param>
		/// <param name="caption">
		/// Title of the messagebox
		/// </param>
		
        public static void ShowExceptionMessage(IWin32Window owner, Exception excp, string caption)
		{
			string strFileName=null;
			//Try Block to get the file name to log exception
			try
			{
				// Any failure while building the log path is swallowed. strFileName then stays
				// null, and the message is shown without any logging.
				strFileName= RegistrySetting.GetIdasPath() + LOG_FILE_NAME;
			}
			catch{}

			// The type is matched by its full name as a string, so a subclass of
			// OutOfMemoryException does not take this branch.
			if(excp.GetType().ToString()=="System.OutOfMemoryException") //Handling memory problems
			{
				MessageBox.Show( owner, STR_ERROR_SYSTEM_OUT_OF_MEMORY, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
				LogExceptionError(strFileName,excp);
				// Application.Exit does not return at once, so the general message below is
				// skipped here.
				Application.Exit();
				return;
			}
			else if(excp.GetType().ToString()=="System.ExecutionEngineException") //Handles exceptional error in the exceution engine
			{
				MessageBox.Show( owner, STR_ERROR_EXECUTING_ENGINE, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
				LogExceptionError(strFileName,excp);
				Application.Exit();
				return;
			}
			if(strFileName !=null)
			{
				// The box only announces the path; the actual write happens after the user closes
				// the message box.
				MessageBox.Show( owner, STR_FOLLOWING_EXCEPTION_ERROR_OCCURRED + excp.Source + "\n\n" + excp.Message + "\n\n Error details will be logged "+ " at "  + strFileName, caption);
				LogExceptionError(strFileName,excp);
			}
			else
				MessageBox.Show( owner, STR_FOLLOWING_EXCEPTION_ERROR_OCCURRED + excp.Source + "\n\n" + excp.Message, caption);
		}
        /// <summary>
        /// Handles general exceptions using messagebox for display and logging exceptions in file
        /// </summary>
        /// <param name="owner">
        /// Owner of the messagebox
        /// </param>
        /// <param name="excp">
        /// exception to display
        /// </param>
        /// <param name="caption">
        /// Title of the messagebox
        /// </param>
        /// <param name="fileName">
        /// file name to log the error
        /// </param>

        public static void ShowExceptionMessage(IWin32Window owner, Exception excp, string caption, string fileName)
        {
            // Every branch logs through LogExceptionErrorToFile to the given file.
            if(excp.GetType().ToString()=="System.OutOfMemoryException") //Handling memory problems
            {
                MessageBox.Show( owner, STR_ERROR_SYSTEM_OUT_OF_MEMORY, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
                LogExceptionErrorToFile(fileName,excp);
                Application.Exit();
                return;
            }
            else if(excp.GetType().ToString()=="System.ExecutionEngineException") //Handles exceptional error in the exceution engine
            {
                MessageBox.Show( owner, STR_ERROR_EXECUTING_ENGINE, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
                LogExceptionErrorToFile(fileName,excp);
                Application.Exit();
                return;
            }
            if(fileName !=null)
            {
                MessageBox.Show( owner, STR_FOLLOWING_EXCEPTION_ERROR_OCCURRED + excp.Source + "\n\n" + excp.Message + "\n\n Error details will be logged "+ " at "  + fileName, caption);
                LogExceptionErrorToFile(fileName,excp);
            }
            else
                MessageBox.Show( owner, STR_FOLLOWING_EXCEPTION_ERROR_OCCURRED + excp.Source + "\n\n" + excp.Message, caption);
        }
		/// <summary>
		/// Handles general exceptions using messagebox for display
		/// </summary>
		/// <param name="excp">
		/// Excpetion to display
		/// </param>
		
        public static void HandleExceptionError(Exception excp)
		{
			MessageBox.Show(excp.ToString());
		}
        /// <summary>
        /// Delegate to handle exceptions in worker thread
        /// </summary>

        public delegate void DisplayErrorMessageDelegate(IWin32Window owner,Exception excp,string caption);
        /// <summary>
        /// Points at the three-argument overload, so calls marshalled across threads always log to
        /// the default file.
        /// </summary>
        private static DisplayErrorMessageDelegate DisplayErrorMessage = new DisplayErrorMessageDelegate(ShowExceptionMessage);
        /// <summary>
        /// Handles general exceptions using messagebox for display and logging exceptions in file
        /// </summary>
        /// <param name="owner">
        /// Owner of the messagebox
        /// </param>
        /// <param name="excp">
        /// exception to display
        /// </param>
        /// <param name="caption">
        /// Title of the messagebox
        /// </param>
		public static void HandleExceptionError(IWin32Window owner,Exception excp,string caption) 
		{
			bool invReqd = false;
			// Only the active form is checked, and it is read once, since it changes as forms are
			// activated. If no form is active, the box is shown on the calling thread even when
			// that thread is a worker.
			Form activeForm = Form.ActiveForm;
			if(activeForm != null)
			{
				invReqd = activeForm.InvokeRequired;
			}
			if(invReqd)
			{
				// Invoke blocks the worker thread until the user closes the message box on the UI
				// thread.
				activeForm.Invoke(DisplayErrorMessage,
					new object[3]{owner,excp,caption});
			}
			else
			{
				ShowExceptionMessage(owner,excp,caption);
			}
		}
		#endregion Public Methods
      
        private static ReaderWriterLock logLock = new ReaderWriterLock();
        /// <summary> 
        /// This is the method that is used to write the error to the log file
        /// </summary>
        /// <param name="logfileName">
        /// name of the log file to create
        /// </param>
        /// <param name="excp">
        /// exception to log
        /// </param>
        
        private static void LogExceptionErrorToFile(string logfileName,Exception excp)
		{
            TextWriterTraceListener errLog=null;
            FileStream fs = null;
            try
            {
                // Waits up to 2000 ms for the writer lock. On timeout it throws
                // ApplicationException, which the empty catch swallows, and nothing is released.
                logLock.AcquireWriterLock( 2000 );
                // logfileName is appended to the base path, so it must begin with a path
                // separator, like LOG_FILE_NAME does.
                string strFileName = RegistrySetting.GetIdasPath() + logfileName;

                // FileMode.Create truncates the file, so each log write replaces the previous
                // entry instead of appending to it.
                fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write);
                errLog = new TextWriterTraceListener(fs, strFileName);
                // These trace options apply only to Fail and TraceEvent output, so WriteLine
                // writes the exception text with no timestamp or call stack.
                errLog.TraceOutputOptions = TraceOptions.Timestamp | TraceOptions.Callstack;
                errLog.WriteLine(excp.ToString());
            }
            catch{}
            finally
            {
                if( errLog != null )
                    errLog.Close();
                if (fs != null)
                    fs.Close();
                if (logLock.IsWriterLockHeld)
                    logLock.ReleaseWriterLock();
            }
		}
        /// <summary> 
        /// This is the ethod that is used to write the error to the log file
        /// </summary>
        /// <param name="logfileName">
        /// name of the log file to create
        /// </param>
        /// <param name="excp">
        /// exception to log
        /// </param>

        private static void LogExceptionError(string logfileName, Exception excp)
        {
            TextWriterTraceListener errLog=null;
            System.IO.FileStream fs=null;

            try
            {
                logLock.AcquireWriterLock( 2000 );
                // The logfileName argument is ignored here; the path is always built from
                // LOG_FILE_NAME.
                string strFileName = RegistrySetting.GetIdasPath() + LOG_FILE_NAME;

                fs=new System.IO.FileStream(strFileName,System.IO.FileMode.Create,System.IO.FileAccess.Write);
                errLog=new System.Diagnostics.TextWriterTraceListener(fs, strFileName);
                errLog.TraceOutputOptions=System.Diagnostics.TraceOptions.Timestamp | System.Diagnostics.TraceOptions.Callstack;
                errLog.WriteLine(excp.ToString());
            }
            catch{}
			finally
			{
				if( errLog != null )
					errLog.Close();
				if(fs!=null)
					fs.Close();
				if(logLock.IsWriterLockHeld)
					logLock.ReleaseWriterLock();
			}
		}

		/// <summary> 
		/// Holds the Filename into which the exceptions are logged
		/// </summary>

		private static readonly string LOG_FILE_NAME = "\\Programs\\General Editor\\GeneralEditorError.log";
		/// <summary> 
		/// Generic method to hadle exceptions
		/// </summary>
		/// <param name="errormessage">
		/// Error message to be displayed
		/// </param>

		private static void HandleError(string errormessage)
		{
			MessageBox.Show(errormessage);
		}
        /// <summary>
        /// event handler for unhandled exceptions 
        /// </summary>

        protected internal static void TopLevelErrorHandler( object sender, UnhandledExceptionEventArgs args ) 
        {
            // Only shows a fixed message; the exception in args is not logged.
            MessageBox.Show("Unhandled Exceptional Error encountered");
        }
    }
}
