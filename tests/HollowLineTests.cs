/*
 * Draws HorizonHollowLine and VerticalHollowLine into bitmaps and checks pixel colours: Color1 on
 * the top or left row, Color2 on the bottom or right row, and the closed ends. Both controls keep
 * their thickness at 2 pixels, or 3 with DoubleLine, whatever size, height, width or docking asks
 * for. A last case hosts both on a shown form and reads their 16 by 16 toolbox bitmaps.
 */
using System.Drawing;
using System.Windows.Forms;
using GARTATRO.Utils.Forms;
using Xunit;

namespace GARTATRO.Utils.Tests
{
	public class HollowLineTests
	{
		/// <summary>
		/// The bitmap matches the control's size, so pixel coordinates are control coordinates.
		/// </summary>
		static Bitmap Draw(Control line)
		{
			Bitmap shot = new Bitmap(line.Width, line.Height);
			line.DrawToBitmap(shot, new Rectangle(Point.Empty, line.Size));
			return shot;
		}

		[Fact]
		public void HorizonLineDrawsColor1OnTopAndColor2Below()
		{
			HorizonHollowLine line = new HorizonHollowLine();
			line.Width = 20;
			line.Color1 = Color.Red;
			line.Color2 = Color.Blue;
			Assert.Equal(2, line.Height);

			using (Bitmap shot = Draw(line))
			{
				// Row 0 is Color1 and row 1 is Color2 along the length, including at x = 0 while
				// the left end is open.
				Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, 0).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(10, 1).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(0, 1).ToArgb());
			}

			// Closing the left end paints the end column with Color1, so the bottom-left pixel
			// turns from Color2 to Color1.
			line.LeftClose = true;
			using (Bitmap shot = Draw(line))
				Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(0, 1).ToArgb());
		}

		[Fact]
		public void VerticalLineDrawsColor1LeftAndColor2Right()
		{
			VerticalHollowLine line = new VerticalHollowLine();
			line.Height = 20;
			line.Color1 = Color.Red;
			line.Color2 = Color.Blue;
			Assert.Equal(2, line.Width);

			using (Bitmap shot = Draw(line))
			{
				Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(0, 10).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(1, 10).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(1, 19).ToArgb());
			}

			// Closing the bottom end paints the bottom row with Color2, so the left pixel at y =
			// 19 becomes Color2.
			line.BottomClose = true;
			using (Bitmap shot = Draw(line))
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(0, 19).ToArgb());
		}

		[Fact]
		public void ThicknessStaysPinnedWhateverTheLayoutAsks()
		{
			HorizonHollowLine h = new HorizonHollowLine();
			VerticalHollowLine v = new VerticalHollowLine();

			// A requested thickness of 40 is overridden: both read back as 2.
			h.Height = 40;
			v.Width = 40;
			Assert.Equal(2, h.Height);
			Assert.Equal(2, v.Width);

			// With DoubleLine the pinned thickness becomes 3, while the length part of the
			// requested Size is kept.
			h.DoubleLine = true;
			v.DoubleLine = true;
			h.Size = new Size(100, 40);
			v.Size = new Size(40, 100);
			Assert.Equal(new Size(100, 3), h.Size);
			Assert.Equal(new Size(3, 100), v.Size);
		}

		[Fact]
		public void LinesShowOnAFormAndOfferToolboxBitmaps()
		{
			HorizonHollowLine h = new HorizonHollowLine();
			VerticalHollowLine v = new VerticalHollowLine();
			h.Dock = DockStyle.Top;
			v.Dock = DockStyle.Left;
			// Null Text reads back as an empty string, which the assertion below relies on.
			h.Text = null;
			v.Text = null;

			using (Form form = new Form())
			{
				form.Controls.Add(h);
				form.Controls.Add(v);
				form.Show();
				// Docking Top or Left would stretch the other axis; the thickness must still be 2
				// once the handles exist.
				Assert.True(h.IsHandleCreated && v.IsHandleCreated);
				Assert.Equal(2, h.Height);
				Assert.Equal(2, v.Width);
				Assert.Equal("", h.Text);
			}

			Assert.Equal(new Size(16, 16), GetToolboxImage(typeof(HorizonHollowLine)).Size);
			Assert.Equal(new Size(16, 16), GetToolboxImage(typeof(VerticalHollowLine)).Size);
		}

		/// <summary>
		/// Loads the image named by the type's ToolboxBitmapAttribute.
		/// </summary>
		static Image GetToolboxImage(System.Type type)
		{
			ToolboxBitmapAttribute attribute = (ToolboxBitmapAttribute)System.Attribute.GetCustomAttribute(type, typeof(ToolboxBitmapAttribute));
			return attribute.GetImage(type);
		}
	}
}
