using System.IO;
using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Base of the library's forms: shows the form's help topic.
	/// </summary>
	public class INSITEBaseForm : Form
	{
		private string m_HelpFile;
		private string m_HelpTopic;

		public INSITEBaseForm()
		{
		}

		/// <summary>
		/// Names the help file and the topic that GetHelp shows.
		/// </summary>
		public void SetHelpInfo(string helpFile, string topic)
		{
			m_HelpFile = helpFile;
			m_HelpTopic = topic;
		}

		/// <summary>
		/// Shows the help topic, or says why it cannot.
		/// </summary>
		public void GetHelp()
		{
			if (m_HelpFile == null)
			{
				MessageBox.Show(this, InsiteConstants.MSG_HELP_NOT_AVAILABLE);
			}
			else if (File.Exists(m_HelpFile))
			{
				Help.ShowHelp(this, m_HelpFile, HelpNavigator.Topic, m_HelpTopic);
			}
			else
			{
				MessageBox.Show(this, global::INSITEUtilities.Net.Properties.Resources.MSG_HELP_NOT_FOUND);
			}
		}
	}
}
