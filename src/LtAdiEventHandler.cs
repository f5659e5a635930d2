namespace Quabetro.INSITE.INSITEUtilities
{
	using System;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Quabetro.INSITE.ClassAdi;
	
    /// <summary>
    /// ADI event handler that forwards well, run and pass changes to registered callbacks
    /// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class LtAdiEventHandler : AdiEventHandler
    {
		/// <summary> Delegate used when the well is changed. </summary> 
        public delegate void AdiWellChangeEventCallback();
		/// <summary> instance of the delegate used when the well is changed. </summary> 
        private AdiWellChangeEventCallback m_WellChange;
		/// <summary> method to initialize the instance of the delegate used when the well is changed. </summary> 
        public void SetWellChangeCallback(AdiWellChangeEventCallback wellChange)
        {
            // Each setter replaces the previous callback instead of adding to it, so only one
            // listener is kept per event, and passing null turns the event off.
            m_WellChange = wellChange;
        }
		
		/// <summary> Delegate used when the run is changed. </summary> 
        public delegate void AdiRunChangeEventCallback();
		/// <summary> instance of the delegate used when the run is changed. </summary> 
        private AdiRunChangeEventCallback m_RunChange;
		/// <summary> method to initialize the instance of the delegate used when the run is changed. </summary> 
        public void SetRunChangeCallback(AdiRunChangeEventCallback runChange)
        {
            m_RunChange = runChange;
        }

		/// <summary> Delegate used when the description is changed. </summary> 
        public delegate void AdiDescChangeEventCallback();
		/// <summary> instance of the delegate used when the description is changed. </summary> 
        private AdiDescChangeEventCallback m_DescriptionChange;
		/// <summary> method to initialize the instance of the delegate used when the description is changed. </summary> 
        public void SetDescChangeCallback(AdiDescChangeEventCallback descriptionChange)
        {
            m_DescriptionChange = descriptionChange;
        }

		/// <summary>
		/// the ADI database instance that this handler will use. 
		/// </summary>
        private AdiDB m_db;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="db">
		/// the ADI database this handler is to be used with.
		/// </param>
        public LtAdiEventHandler(AdiDB db) : base()
        {
            // m_db is stored here but none of the shown overrides use it.
            m_db = db;
        }

		/// <summary>
		/// function implementation overriden to use the delegates we have
		/// </summary>
        public override void OnWellIdChanged()
        {
            // Without a registered callback the notification is dropped silently.
            if (m_WellChange != null)
                m_WellChange();
        }
		/// <summary>
		/// function implementation overriden to use the delegates we have
		/// </summary>
        public override void OnRunChanged()
        {
            if (m_RunChange != null)
                m_RunChange();
        }
		/// <summary>
		/// function implementation overriden to use the delegates we have
		/// </summary>
        public override void OnCurrentPassChanged()
        {
            // A change of the current pass fires the callback set through SetDescChangeCallback.
            if (m_DescriptionChange != null)
                m_DescriptionChange();
        }

		

    }
}
