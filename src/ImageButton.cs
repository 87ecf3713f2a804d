using System;
using System.Drawing;
using System.Windows.Forms;

namespace IFD_ImageButton
{
	public delegate void ImageButtonEventHandler(object sender, EventArgs e);

	/// <summary>
	/// Shows its Image and raises CustomClick when it is tapped. Action, AssemblyName, ImagePath,
	/// NamespaceName and Type are only stored here; this class never reads them.
	/// </summary>
	public class ImageButton : System.Windows.Forms.Control
	{
		private Image m_image;

		public event ImageButtonEventHandler CustomClick;

		public int Action { get; set; }
		public string AssemblyName { get; set; }
		public string ImagePath { get; set; }
		public string NamespaceName { get; set; }
		public int Type { get; set; }

		public Image Image
		{
			set{m_image=value; Invalidate();}
			get{return m_image;}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(m_image!=null)
				e.Graphics.DrawImage(m_image,0,0);
			base.OnPaint(e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if(CustomClick!=null)
				CustomClick(this,e);
		}
	}
}
