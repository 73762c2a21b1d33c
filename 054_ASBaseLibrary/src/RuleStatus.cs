/*
 * Holds a per-instance first-run flag and a static dialogs-displayed flag shared by all instances;
 * both change only through internal setters.
 */
namespace ASBaseLibrary
{
    public class RuleStatus
	{
		private bool m_IsFirstRun;

		private static bool m_AreDialogsDisplayed = false;

		public RuleStatus()
		{
			m_IsFirstRun = false;
		}

		public bool IsFirstRun
		{
			get { return m_IsFirstRun; }
		}

		internal void SetIsFirstRun(bool Value)
		{
			m_IsFirstRun = Value;
		}

		public bool AreDialogsDisplayed
		{
			get { return m_AreDialogsDisplayed; }
		}

		internal void SetAreDialogsDisplayed(bool Value)
		{
			m_AreDialogsDisplayed = Value;
		}
	}
}
