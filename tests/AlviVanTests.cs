using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlviVan;
using IFD_ImageButton;
using Xunit;

public class AlviVanTests
{
	[Fact]
	public void WindowBuildsFromItsResources()
	{
		using (Starter starter = new Starter())
		{
			Assert.Equal("iFD Starter", starter.Text);
			Assert.Equal(new Size(252, 366), starter.Controls.OfType<PictureBox>().Single().Image.Size);
			ImageButton[] buttons = starter.Controls.OfType<ImageButton>().ToArray();
			Assert.Equal(5, buttons.Length);
			Assert.All(buttons, b => Assert.Equal(new Size(100, 18), b.Image.Size));
		}
	}

	[Fact]
	public void ApplicationStarterInfoIsARedPanelWithItsStartButton()
	{
		ApplicationStarterInfo info = new ApplicationStarterInfo(10, 20, 120, 60);
		Assert.Equal(new Rectangle(10, 20, 120, 60), info.Bounds);
		Assert.Equal(Color.Red, info.BackColor);
		Assert.Same(info.btnStart, info.Controls[0]);
		Assert.Equal(new Rectangle(2, 2, 90, 40), info.btnStart.Bounds);
	}

	[Fact]
	public void TapStartsItsToolClosingThePreviousOneOrSaysItIsNotInstalled()
	{
		// The IFD folder sits beside the assembly's directory: an assembly in /x/bin gives /x/IFD.
		// Old contents are deleted so each run starts from the same two tools.
		string ifd = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(Starter).Assembly.Location)), "IFD");
		if (Directory.Exists(ifd))
			Directory.Delete(ifd, true);
		foreach (string tool in new[] { "IFDCalc", "IFDGraph" })
		{
			Directory.CreateDirectory(Path.Combine(ifd, tool));
			File.Copy(ToolStandIn(), Path.Combine(ifd, tool, tool + ".exe"));
		}
		FieldInfo pid = typeof(Starter).GetField("pid", BindingFlags.NonPublic | BindingFlags.Static);
		bool shown = false;
		// The modal box keeps pumping messages, so this 100 ms timer still ticks while it is open,
		// records that it was shown, and closes it so the tap can return.
		Timer closer = new Timer { Interval = 100 };
		closer.Tick += delegate
		{
			Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Info");
			if (box != null) { shown = true; box.Close(); }
		};
		closer.Start();
		using (Starter starter = new Starter())
		try
		{
			Assert.False(Starter.CreateProcess(Path.Combine(ifd, "IFDConvert", "IFDConvert.exe"), "", null));
			Tap(starter, "imageButton6");
			Assert.False(shown);
			// The field holds an IntPtr, so it is unboxed to IntPtr before converting to int.
			int calc = (int)(IntPtr)pid.GetValue(null);
			Assert.True(Runs(calc, "IFDCalc.exe"));

			Tap(starter, "imageButton8");
			int graph = (int)(IntPtr)pid.GetValue(null);
			Assert.NotEqual(calc, graph);
			Assert.True(Runs(graph, "IFDGraph.exe"));
			Assert.True(System.Threading.SpinWait.SpinUntil(() => !Running(calc), 2000));

			Tap(starter, "imageButton9");
			Assert.True(shown);
			// A failed launch must leave pid pointing at the tool that is still running.
			Assert.Equal(graph, (int)(IntPtr)pid.GetValue(null));
			Assert.True(Running(graph));
		}
		finally
		{
			closer.Dispose();
			// A pid of 0 means no tool was started, so there is nothing to kill.
			int last = (int)(IntPtr)pid.GetValue(null);
			if (last != 0 && Running(last))
				System.Diagnostics.Process.GetProcessById(last).Kill();
		}
	}

	static void Tap(Starter starter, string button)
	{
		object imageButton = typeof(Starter).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(starter);
		// Calling the protected OnClick raises CustomClick just as a real tap does.
		typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(imageButton, new object[] { EventArgs.Empty });
	}

	static bool Runs(int pid, string tool)
	{
		// The command line reads empty while the stand-in execs its own process, so read it until the tool shows.
		return System.Threading.SpinWait.SpinUntil(() => File.ReadAllText("/proc/" + pid + "/cmdline").Contains(tool), 2000);
	}

	static bool Running(int pid)
	{
		string stat = "/proc/" + pid + "/stat";
		// The state letter follows the last ')' and a space, because the process name may itself
		// contain ')'. For "42 (tool.sh) S", it reads 'S'. A zombie, 'Z', counts as not running.
		return File.Exists(stat) && File.ReadAllText(stat).Split(')').Last()[1] != 'Z';
	}

	static string ToolStandIn([CallerFilePath] string here = "")
	{
		// CallerFilePath gives this source file's path, so tests/../stubs/tools/tool.sh is found
		// from the source tree.
		return Path.Combine(Path.GetDirectoryName(here), "..", "stubs", "tools", "tool.sh");
	}
}
