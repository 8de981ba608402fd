/*
 * Drives WizardForm through its public API with a Page test double whose every flag and caption
 * can be set. ShowAndRun shows the form modally and runs the test steps from the Shown event, so
 * assertions see a live dialog. Exceptions are captured and closed over there, then rethrown after
 * ShowDialog returns. The cases cover page switching, event order, cancelling and redirecting a
 * move, the Cancel button and the owner link between form and pages. Footer buttons and header
 * image placement are read from named child controls and drawn pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using GARTATRO.Utils.Forms;
using Xunit;

namespace GARTATRO.Utils.Tests
{
	public class WizardFormTests
	{
		/// <summary>
		/// A test double: every property is settable, so each case changes only the flags and
		/// captions it checks.
		/// </summary>
		class Page : IWizardPage
		{
			public Page(string title)
			{
				Title = title;
				Description = title + " description";
				PageControl = new Panel();
				PageControl.Dock = DockStyle.Fill;
				// Everything starts enabled and visible, so a test turns off only what it checks.
				HasNext = NextEnabled = HasPrev = PrevEnabled = CancelEnabled = true;
				NextCaption = "Next";
				PrevCaption = "Back";
			}

			public WizardForm OwnerWizardForm { get; set; }
			public string Title { get; set; }
			public string Description { get; set; }
			public Control PageControl { get; set; }
			public bool HasNext { get; set; }
			public bool NextEnabled { get; set; }
			public bool HasPrev { get; set; }
			public bool PrevEnabled { get; set; }
			public bool CancelEnabled { get; set; }
			public string NextCaption { get; set; }
			public string PrevCaption { get; set; }
		}

		static WizardForm NewWizard(params Page[] pages)
		{
			WizardForm form = new WizardForm();
			foreach (Page page in pages)
				form.Pages.Add(page);
			return form;
		}

		static Control Find(Form form, string name)
		{
			// Searches all nested controls by name and takes the first match.
			return form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Shows the form modally and runs the steps once it is shown; closes it if they leave it open.
		/// </summary>
		static DialogResult ShowAndRun(WizardForm form, Action steps)
		{
			Exception error = null;
			// Shown fires once the modal loop is running, so the steps act on created, laid-out
			// controls.
			form.Shown += delegate
			{
				// An exception thrown inside the handler is stored rather than let out through the
				// message loop.
				try { steps(); }
				catch (Exception ex) { error = ex; }
				// The form is closed when the steps threw or left it open; a result set by the
				// steps has already ended the dialog.
				if (error != null || form.DialogResult == DialogResult.None)
					form.Close();
			};
			DialogResult result = form.ShowDialog();
			// A form shown with ShowDialog is not disposed on close, so it is disposed here.
			form.Dispose();
			// Rethrowing through ExceptionDispatchInfo keeps the original stack trace, so the
			// failing assertion is reported as it was.
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			return result;
		}

		[Fact]
		public void WizardShowsPagesMovesAndFinishesWithOk()
		{
			Page one = new Page("One"), two = new Page("Two");
			WizardForm form = NewWizard(one, two);

			DialogResult result = ShowAndRun(form, delegate
			{
				Assert.Equal("One", Find(form, "lblTitle").Text);
				Assert.Equal("One description", Find(form, "lblDescription").Text);
				// The active page's control is parented directly to the form, and switching pages
				// detaches the previous one.
				Assert.Same(form, one.PageControl.Parent);

				form.PerformNext();
				Assert.Equal(1, form.ActivePageIndex);
				Assert.Equal("Two", Find(form, "lblTitle").Text);
				Assert.Same(form, two.PageControl.Parent);
				Assert.Null(one.PageControl.Parent);

				// Next on the last page ends the dialog with OK.
				form.PerformNext();
			});

			Assert.Equal(DialogResult.OK, result);
		}

		[Fact]
		public void NextAndPrevRaiseTheirEventsInOrder()
		{
			WizardForm form = NewWizard(new Page("One"), new Page("Two"));
			List<string> events = new List<string>();
			form.WizardPageNext += delegate { events.Add("next"); };
			form.WizardPagePrev += delegate { events.Add("prev"); };
			form.ActivePageIndexChanging += (s, e) => events.Add("changing " + e.BeforeIndex + ">" + e.AfterIndex + " " + e.PageIndexChangeReason);
			form.ActivePageIndexChanged += delegate { events.Add("changed " + form.ActivePageIndex); };

			ShowAndRun(form, delegate
			{
				form.PerformNext();
				form.PerformPrev();
			});

			// Each move raises the button event first, then Changing with the before and after
			// indices and the reason, then Changed after the index is updated.
			Assert.Equal(new[] {
				"next", "changing 0>1 PageNext", "changed 1",
				"prev", "changing 1>0 PagePrev", "changed 0" }, events);
		}

		[Fact]
		public void HandlersCancelOrRedirectTheMove()
		{
			WizardForm form = NewWizard(new Page("One"), new Page("Two"), new Page("Three"));
			bool cancelNext = true;
			int redirect = -1;
			int changed = 0;
			// The first move is cancelled in WizardPageNext and the second in
			// ActivePageIndexChanging; neither raises Changed.
			form.WizardPageNext += (s, e) => e.Cancel = cancelNext;
			form.ActivePageIndexChanging += (s, e) =>
			{
				if (redirect < 0) e.Cancel = true;
				else e.AfterIndex = redirect;
			};
			form.ActivePageIndexChanged += delegate { changed++; };

			ShowAndRun(form, delegate
			{
				form.PerformNext();
				Assert.Equal(0, form.ActivePageIndex);

				cancelNext = false;
				form.PerformNext();
				Assert.Equal(0, form.ActivePageIndex);
				Assert.Equal(0, changed);

				// Setting AfterIndex in Changing redirects the move, so Next from page 0 lands on
				// page 2 and raises Changed once.
				redirect = 2;
				form.PerformNext();
				Assert.Equal(2, form.ActivePageIndex);
				Assert.Equal("Three", Find(form, "lblTitle").Text);
				Assert.Equal(1, changed);
			});
		}

		[Fact]
		public void CancelClosesWithCancelUnlessWizardCancelCancels()
		{
			WizardForm form = NewWizard(new Page("One"));
			bool refuse = true;
			form.WizardCancel += (s, e) => e.Cancel = refuse;

			DialogResult result = ShowAndRun(form, delegate
			{
				// A refused cancel leaves DialogResult at None and the form visible; the second
				// call closes it with Cancel.
				form.PerformCancel();
				Assert.Equal(DialogResult.None, form.DialogResult);
				Assert.True(form.Visible);

				refuse = false;
				form.PerformCancel();
				Assert.Equal(DialogResult.Cancel, form.DialogResult);
			});

			Assert.Equal(DialogResult.Cancel, result);
		}

		[Fact]
		public void ActivePageIndexIsShownOnLoadAndSwitchesAfterIt()
		{
			WizardForm form = NewWizard(new Page("One"), new Page("Two"));
			int changed = 0;
			form.ActivePageIndexChanged += delegate { changed++; };
			// An index set before showing is applied on load without raising Changed; setting it
			// on a shown form raises Changed once.
			form.ActivePageIndex = 1;

			ShowAndRun(form, delegate
			{
				Assert.Equal("Two", Find(form, "lblTitle").Text);
				Assert.Equal(0, changed);

				form.ActivePageIndex = 0;
				Assert.Equal("One", Find(form, "lblTitle").Text);
				Assert.Same(form.Pages[0], form.ActivePage);
				Assert.Equal(1, changed);
			});
		}

		[Fact]
		public void OwnerWizardFormFollowsAddRemoveAndReplace()
		{
			Page one = new Page("One"), two = new Page("Two"), three = new Page("Three");
			using (WizardForm form = NewWizard(one, two))
			{
				Assert.Same(form, one.OwnerWizardForm);
				Assert.Same(form, two.OwnerWizardForm);

				// Removing a page clears its OwnerWizardForm; replacing one through the indexer
				// clears the old page's owner and sets the new one's.
				form.Pages.Remove(two);
				Assert.Null(two.OwnerWizardForm);

				form.Pages[0] = three;
				Assert.Null(one.OwnerWizardForm);
				Assert.Same(form, three.OwnerWizardForm);
			}
		}

		[Fact]
		public void FooterFollowsThePageFlagsAndCaptions()
		{
			Page first = new Page("One");
			first.HasPrev = false;
			first.NextEnabled = false;
			first.CancelEnabled = false;
			first.NextCaption = "Go on";
			Page last = new Page("Two");
			last.PrevEnabled = false;
			last.PrevCaption = "Return";
			last.HasNext = false;
			WizardForm form = NewWizard(first, last);

			ShowAndRun(form, delegate
			{
				Control prev = Find(form, "btnPrev"), next = Find(form, "btnNext"), cancel = Find(form, "btnCancel");
				// HasPrev false hides Prev, NextEnabled false disables Next, CancelEnabled false
				// disables Cancel, and NextCaption becomes Next's text.
				Assert.False(prev.Visible);
				Assert.Equal("Go on", next.Text);
				Assert.False(next.Enabled);
				Assert.False(cancel.Enabled);

				// A disabled Next does not move.
				form.PerformNext();
				Assert.Equal(0, form.ActivePageIndex);

				// On the second page Prev shows with its caption but disabled, HasNext false hides
				// Next, and Cancel is enabled again.
				form.ActivePageIndex = 1;
				Assert.True(prev.Visible);
				Assert.Equal("Return", prev.Text);
				Assert.False(prev.Enabled);
				Assert.False(next.Visible);
				Assert.True(cancel.Enabled);
			});
		}

		/// <summary>
		/// Each row gives a header pixel that must be image red and one that must be white
		/// background, with negative x counted from the right; Streach has no outside check.
		/// </summary>
		[Theory]
		[InlineData(WizardForm.ImageLayout.MiddleRight, -24, 32, 24, 32)]
		[InlineData(WizardForm.ImageLayout.TopLeft, 4, 4, -4, 4)]
		[InlineData(WizardForm.ImageLayout.BottomCenter, 300, 60, 300, 4)]
		[InlineData(WizardForm.ImageLayout.Streach, -40, 58, null, null)]
		[InlineData(WizardForm.ImageLayout.User, 110, 20, 90, 20)]
		public void HeaderImageLandsWhereItsLayoutPutsIt(WizardForm.ImageLayout layout, int inX, int inY, int? outX, int? outY)
		{
			WizardForm form = NewWizard(new Page("One"));
			Bitmap image = new Bitmap(48, 48);
			using (Graphics g = Graphics.FromImage(image))
				g.Clear(Color.Red);
			form.HeaderImage = image;
			form.HeaderImageLayout = layout;
			// Only User placement uses this rectangle: (110, 20) falls inside it and (90, 20) to
			// its left.
			form.HeaderImageRectangle = new Rectangle(100, 10, 20, 20);
			// HeaderForeColor is applied to both the title and the description labels.
			form.HeaderForeColor = Color.Blue;

			ShowAndRun(form, delegate
			{
				Control header = Find(form, "pnlHeader");
				Assert.Equal(Color.Blue, Find(form, "lblTitle").ForeColor);
				Assert.Equal(Color.Blue, Find(form, "lblDescription").ForeColor);

				using (Bitmap shot = new Bitmap(header.Width, header.Height))
				{
					header.DrawToBitmap(shot, new Rectangle(Point.Empty, header.Size));
					// Negative x counts from the right edge.
					Func<int, int> x = v => v < 0 ? header.Width + v : v;
					Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(x(inX), inY).ToArgb());
					if (outX.HasValue)
						Assert.Equal(Color.White.ToArgb(), shot.GetPixel(x(outX.Value), outY.Value).ToArgb());
				}
			});
		}
	}
}
