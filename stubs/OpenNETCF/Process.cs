// Stand-in for OpenNETCF.Diagnostics.Process, from the Compact Framework library OpenNETCF that
// no registry here serves: only the two members the launcher calls, handing on to
// System.Diagnostics.Process.
namespace OpenNETCF.Diagnostics
{
	public class Process
	{
		private System.Diagnostics.Process m_process;

		private Process(System.Diagnostics.Process process)
		{
			m_process = process;
		}

		public static Process GetProcessFromId(int processId)
		{
			return new Process(System.Diagnostics.Process.GetProcessById(processId));
		}

		public void Kill()
		{
			m_process.Kill();
		}
	}
}
