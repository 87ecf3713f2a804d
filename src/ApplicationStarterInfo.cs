/*
 * A small red panel control with one button, btnStart, near its top-left corner, plus three string
 * properties that only store values for callers. Each constructor sets the panel's bounds and the
 * button's size, and adds the button to the panel's Controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlviVan
{
	public class ApplicationStarterInfo : System.Windows.Forms.Control
	{
		private string m_path;
		private string m_name;
		private string m_btntext;
		public System.Windows.Forms.Button btnStart;
		
		public string Path
		{
			set{m_path=value;}
			get{return m_path;}
		}
		
		/// <summary>
		/// Control already has a Name property, so this one hides it: code holding the object as a
		/// Control reads the base Name, not m_name.
		/// </summary>
		public string Name
		{
			set{m_name=value;}
			get{return m_name;}
		}
		
		public string ButtonText
		{
			set{m_btntext=value;}
			get{return m_btntext;}
		}

		public ApplicationStarterInfo()
		{

			this.Location = new System.Drawing.Point(0,0);
			this.Size = new System.Drawing.Size(100,80);
			this.BackColor = System.Drawing.Color.Red;
			btnStart = new System.Windows.Forms.Button();
			btnStart.Location = new System.Drawing.Point(2,2);
			btnStart.Size = new System.Drawing.Size(80,50);
			this.Controls.Add(btnStart);
		}
		
		public ApplicationStarterInfo(int x, int y, int width, int height)
		{
			this.Location = new System.Drawing.Point(x,y);
			this.Size = new System.Drawing.Size(width,height);
			this.BackColor = System.Drawing.Color.Red;
			btnStart = new System.Windows.Forms.Button();
			btnStart.Location = new System.Drawing.Point(2,2);
			btnStart.Size = new System.Drawing.Size(90,40);
			this.Controls.Add(btnStart);
		}
	}
}
