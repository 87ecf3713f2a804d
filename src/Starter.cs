/*
 * A launcher form whose five image buttons each start a separate tool executable under an IFD
 * folder beside the launcher's parent folder. Each click handler builds the tool's path from
 * currentLocation and shows a message if the file is missing. Otherwise it tries to kill the
 * process recorded in the static pid, then launches through the managed CreateProcess wrapper.
 * That wrapper calls the native CoreDll CreateProcess, stores the returned process handle in pid,
 * and closes both handles on success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace AlviVan
{
	public class Starter : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set once in the constructor and read by every click handler, which appends a fixed
		/// \IFD\... relative path to build the tool's location.
		/// </summary>
		private string currentLocation;
		private System.Windows.Forms.TextBox txtDirs;
		private System.Windows.Forms.PictureBox pictureBox1;
		private IFD_ImageButton.ImageButton imageButton6;
		private IFD_ImageButton.ImageButton imageButton7;
		private IFD_ImageButton.ImageButton imageButton8;
		private IFD_ImageButton.ImageButton imageButton9;
		private IFD_ImageButton.ImageButton imageButton10;
		
		/// <summary>
		/// Native entry point: the int result is zero on failure and non-zero on success, and the
		/// call writes handles and ids into pi.
		/// </summary>
		[DllImport("CoreDll.DLL", SetLastError=true) ]                      
		private static extern int CreateProcess(                            
			string imageName,											// file name												
			string cmdLine,												// cmd
			IntPtr lpProcessAttributes,                                 // SD
			IntPtr lpThreadAttributes,                                  // SD
			int boolInheritHandles,                                     // handle inheritance flag
			int dwCreationFlags,                                        // creation flags
			IntPtr lpEnvironment,                                       // new environment block
			IntPtr lpszCurrentDir,										// current directory name
			byte [] si,													// startup information
			ProcessInfo pi);											// process information

        [DllImport("CoreDll.dll", SetLastError=false)]
        private extern static int GetLastError();
		
		[DllImport("CoreDll.dll")]
        private static extern int WaitForSingleObject(IntPtr Handle, int Wait);

		[DllImport("CoreDll.DLL")]
		private static extern int CloseHandle(IntPtr Handle);
		/// <summary>
		/// Static, so shared by all five handlers: it holds the hProcess value from the most recent
		/// wrapper call, success or not, and is IntPtr.Zero before the first launch.
		/// </summary>
		private static IntPtr pid = IntPtr.Zero;

		public Starter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Location names the launcher's own file, and the two GetDirectoryName calls climb to
			// the folder above the launcher's folder. Example: \Program Files\Starter\AlviVan.exe
			// gives \Program Files, so the calculator is sought at \Program
			// Files\IFD\IFDCalc\IFDCalc.exe.
			currentLocation = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			currentLocation = Path.GetDirectoryName(currentLocation);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Starter));
			this.txtDirs = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.imageButton6 = new IFD_ImageButton.ImageButton();
			this.imageButton7 = new IFD_ImageButton.ImageButton();
			this.imageButton8 = new IFD_ImageButton.ImageButton();
			this.imageButton9 = new IFD_ImageButton.ImageButton();
			this.imageButton10 = new IFD_ImageButton.ImageButton();
			// 
			// txtDirs
			// 
			this.txtDirs.Location = new System.Drawing.Point(20, 152);
			this.txtDirs.Multiline = true;
			this.txtDirs.Size = new System.Drawing.Size(206, 92);
			this.txtDirs.Text = "";
			this.txtDirs.Visible = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, -2);
			this.pictureBox1.Size = new System.Drawing.Size(252, 366);
			// 
			// imageButton6
			// 
			this.imageButton6.Action = -1;
			this.imageButton6.AssemblyName = "StartRes.dll";
			this.imageButton6.Image = ((System.Drawing.Image)(resources.GetObject("imageButton6.Image")));
			this.imageButton6.ImagePath = "ifdCalc.gif";
			this.imageButton6.Location = new System.Drawing.Point(6, 4);
			this.imageButton6.NamespaceName = "StartRes";
			this.imageButton6.Size = new System.Drawing.Size(100, 18);
			this.imageButton6.Type = -1;
			this.imageButton6.CustomClick += new IFD_ImageButton.ImageButtonEventHandler(this.imageButton6_CustomClick);
			// 
			// imageButton7
			// 
			this.imageButton7.Action = -1;
			this.imageButton7.AssemblyName = "StartRes.dll";
			this.imageButton7.Image = ((System.Drawing.Image)(resources.GetObject("imageButton7.Image")));
			this.imageButton7.ImagePath = "ifdConvert.gif";
			this.imageButton7.Location = new System.Drawing.Point(6, 28);
			this.imageButton7.NamespaceName = "StartRes";
			this.imageButton7.Size = new System.Drawing.Size(100, 18);
			this.imageButton7.Type = -1;
			this.imageButton7.CustomClick += new IFD_ImageButton.ImageButtonEventHandler(this.imageButton7_CustomClick);
			// 
			// imageButton8
			// 
			this.imageButton8.Action = -1;
			this.imageButton8.AssemblyName = "StartRes.dll";
			this.imageButton8.Image = ((System.Drawing.Image)(resources.GetObject("imageButton8.Image")));
			this.imageButton8.ImagePath = "ifdGraph.gif";
			this.imageButton8.Location = new System.Drawing.Point(6, 96);
			this.imageButton8.NamespaceName = "StartRes";
			this.imageButton8.Size = new System.Drawing.Size(100, 18);
			this.imageButton8.Type = -1;
			this.imageButton8.CustomClick += new IFD_ImageButton.ImageButtonEventHandler(this.imageButton8_CustomClick);
			// 
			// imageButton9
			// 
			this.imageButton9.Action = -1;
			this.imageButton9.AssemblyName = "StartRes.dll";
			this.imageButton9.Image = ((System.Drawing.Image)(resources.GetObject("imageButton9.Image")));
			this.imageButton9.ImagePath = "ifdGeometry.gif";
			this.imageButton9.Location = new System.Drawing.Point(6, 74);
			this.imageButton9.NamespaceName = "StartRes";
			this.imageButton9.Size = new System.Drawing.Size(100, 18);
			this.imageButton9.Type = -1;
			this.imageButton9.CustomClick += new IFD_ImageButton.ImageButtonEventHandler(this.imageButton9_CustomClick);
			// 
			// imageButton10
			// 
			this.imageButton10.Action = -1;
			this.imageButton10.AssemblyName = "StartRes.dll";
			this.imageButton10.Image = ((System.Drawing.Image)(resources.GetObject("imageButton10.Image")));
			this.imageButton10.ImagePath = "ifdFormula.gif";
			this.imageButton10.Location = new System.Drawing.Point(6, 50);
			this.imageButton10.NamespaceName = "StartRes";
			this.imageButton10.Size = new System.Drawing.Size(100, 18);
			this.imageButton10.Type = -1;
			this.imageButton10.CustomClick += new IFD_ImageButton.ImageButtonEventHandler(this.imageButton10_CustomClick);
			// 
			// Starter
			// 
			this.ClientSize = new System.Drawing.Size(628, 299);
			this.Controls.Add(this.imageButton10);
			this.Controls.Add(this.imageButton9);
			this.Controls.Add(this.imageButton8);
			this.Controls.Add(this.imageButton7);
			this.Controls.Add(this.imageButton6);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.txtDirs);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "iFD Starter";

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main()
		{
			Application.Run(new Starter());
		}

		/// <summary>
		/// Launches the graph tool; the four handlers below repeat these steps with only the
		/// executable path changed.
		/// </summary>
		private void imageButton8_CustomClick(object sender, System.EventArgs e)
		{
			ProcessInfo pi = new ProcessInfo();
			string location = currentLocation + @"\IFD\IFDGraph\IFDGraph.exe";
			if(File.Exists(location))
			{
				// The stored handle value is cast to int and used as a process id; when non-zero,
				// that process is killed first, and any exception from the lookup or Kill is
				// swallowed so the launch still goes ahead.
				int processId=(int)pid;
				try
				{
					if( (processId!=0) && (pid!=IntPtr.Zero))
						OpenNETCF.Diagnostics.Process.GetProcessFromId(processId).Kill();
									
					}
				catch{}
				// With three arguments this resolves to the managed wrapper, not the native
				// import; its bool result is ignored, so a failed start shows the user nothing.
				CreateProcess(location,"",pi);
			}
			else
				MessageBox.Show("The Program is not installed. Visit www.mathtools.example to download it.","Info",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Same steps as the graph handler, for the geometry tool.
		/// </summary>
		private void imageButton9_CustomClick(object sender, System.EventArgs e)
		{
			ProcessInfo pi = new ProcessInfo();
			string location = currentLocation + @"\IFD\IFDGeometry\IFDGeometry.exe";
			if(File.Exists(location))
			{
				int processId=(int)pid;
				try
				{
					if( (processId!=0) && (pid!=IntPtr.Zero))
						OpenNETCF.Diagnostics.Process.GetProcessFromId(processId).Kill();
									
					}
				catch{}
				CreateProcess(location,"",pi);
			}
			else
				MessageBox.Show("The Program is not installed. Visit www.mathtools.example to download it.","Info",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Same steps as the graph handler, for the formula tool.
		/// </summary>
		private void imageButton10_CustomClick(object sender, System.EventArgs e)
		{
			ProcessInfo pi = new ProcessInfo();
			string location = currentLocation + @"\IFD\IFDFormula\IFDFormula.exe";
			if(File.Exists(location))
			{
				int processId=(int)pid;
				try
				{
					if( (processId!=0) && (pid!=IntPtr.Zero))
						OpenNETCF.Diagnostics.Process.GetProcessFromId(processId).Kill();
									
					}
				catch{}
				CreateProcess(location,"",pi);
			}
			else
				MessageBox.Show("The Program is not installed. Visit www.mathtools.example to download it.","Info",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Same steps as the graph handler, for the convert tool.
		/// </summary>
		private void imageButton7_CustomClick(object sender, System.EventArgs e)
		{
			ProcessInfo pi = new ProcessInfo();
			string location = currentLocation + @"\IFD\IFDConvert\IFDConvert.exe";
			if(File.Exists(location))
			{
				int processId=(int)pid;
				try
				{
					if( (processId!=0) && (pid!=IntPtr.Zero))
						OpenNETCF.Diagnostics.Process.GetProcessFromId(processId).Kill();
									
					}
				catch{}
				CreateProcess(location,"",pi);
			}
			else
				MessageBox.Show("The Program is not installed. Visit www.mathtools.example to download it.","Info",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Same steps as the graph handler, for the calculator tool.
		/// </summary>
		private void imageButton6_CustomClick(object sender, System.EventArgs e)
		{
			ProcessInfo pi = new ProcessInfo();
			string location = currentLocation + @"\IFD\IFDCalc\IFDCalc.exe";
			if(File.Exists(location))
			{
				int processId=(int)pid;
				try
				{
					if( (processId!=0) && (pid!=IntPtr.Zero))
						OpenNETCF.Diagnostics.Process.GetProcessFromId(processId).Kill();
									
					}
				catch{}
				CreateProcess(location,"",pi);
			}
			else
				MessageBox.Show("The Program is not installed. Visit www.mathtools.example to download it.","Info",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// A class with sequential layout crosses to native code as a pointer, so the native call
		/// fills these four fields in place; their order must match the native process-information
		/// layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ProcessInfo
		{
			public	IntPtr hProcess;
			public	IntPtr hThread;
			public	int ProcessId;
			public int ThreadId;
		};

		
		/// <summary>
		/// A null pi is replaced by a local one, so the caller then gets no process details back;
		/// pid is still updated. The handles in pi are closed before it returns whether the tool started.
		/// </summary>
		public static bool CreateProcess(string ExeName,string CmdLine,ProcessInfo pi)
		{
			int rc = -1;
			// A zero-filled 128-byte buffer passed as the startup-information argument.
			byte[] si = new byte[128];
			if(pi==null)
				pi = new ProcessInfo();
			
			rc = CreateProcess(ExeName,CmdLine,IntPtr.Zero,IntPtr.Zero,0,0,IntPtr.Zero,IntPtr.Zero,si,pi);
			// pid is set even when rc is zero; on success the handle is closed just below, so pid
			// keeps only its numeric value, not an open handle.
			pid = pi.hProcess;
			if(rc!=0)
			{
				CloseHandle(pi.hThread);
				CloseHandle(pi.hProcess);
			}
			return rc!=0;
		}
	}
}
