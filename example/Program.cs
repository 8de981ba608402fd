/*
 * Reads one text file named on the command line, finds its character encoding and loads its lines
 * into a StringList. The lines are printed as comma text, and the lines that hold a name and value
 * are printed as pairs. The same lines and pairs are then shown on two ListPage pages of a modal
 * wizard. The program returns 2 when the argument count is wrong and 0 after the wizard closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARTATRO.Utils.Collections;
using GARTATRO.Utils.Forms;

namespace GARTATRO.Utils.Example
{
	/// <summary>
	/// 文字列の一覧を表示するウィザード ページ
	/// </summary>
	class ListPage : IWizardPage
	{
		private WizardForm _owner;
		private string _title;
		private string _description;
		private ListBox _listBox;
		private bool _isLast;

		/// <summary>
		/// Items are copied into the ListBox once, here, so later changes to the source sequence do
		/// not reach the page; Fill docking lets the list take the whole page area.
		/// </summary>
		public ListPage(string title, string description, IEnumerable<string> items, bool isLast)
		{
			_title = title;
			_description = description;
			_isLast = isLast;
			_listBox = new ListBox();
			_listBox.Dock = DockStyle.Fill;
			foreach (string item in items)
				_listBox.Items.Add(item);
		}

		public WizardForm OwnerWizardForm { get { return _owner; } set { _owner = value; } }
		public string Title { get { return _title; } }
		public string Description { get { return _description; } }
		public Control PageControl { get { return _listBox; } }
		public bool HasNext { get { return true; } }
		public bool NextEnabled { get { return true; } }
		/// <summary>
		/// Only the page built with isLast set shows a Prev button, so in this two-page wizard the
		/// first page offers Next alone.
		/// </summary>
		public bool HasPrev { get { return _isLast; } }
		public bool PrevEnabled { get { return true; } }
		public bool CancelEnabled { get { return true; } }
		/// <summary>
		/// Every page has Next; on the last page it carries the finishing caption instead of the
		/// forward one.
		/// </summary>
		public string NextCaption { get { return _isLast ? "完了" : "次へ"; } }
		public string PrevCaption { get { return "戻る"; } }
	}

	static class Program
	{
		/// <summary>
		/// テキスト ファイルの文字エンコードを判定し、行と名前=値の組を表示します。
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Anything but exactly one argument prints usage to stderr and exits with code 2,
			// before any file is touched.
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: mono Example.exe <text file>");
				return 2;
			}

			StringList list = new StringList(false);
			// The string overload reads the file itself and returns null when detection cannot
			// settle on one encoding, for example on a tie.
			System.Text.Encoding encoding = GARTATRO.Utils.Text.Encoding.GetEncoding(args[0]);
			if (encoding != null)
			{
				Console.WriteLine("encoding: {0} ({1})", encoding.WebName, encoding.CodePage);
				list.LoadFromFile(args[0], encoding);
			}
			else
			{
				// Without an encoding, LoadFromFile detects one itself and returns the encoding it
				// used, so the printed name reflects what the load actually chose.
				encoding = list.LoadFromFile(args[0]);
				Console.WriteLine("encoding: not detected, using the default {0} ({1})", encoding.WebName, encoding.CodePage);
			}

			Console.WriteLine("lines: " + list.CommaText);
			List<string> pairs = new List<string>();
			for (int i = 0; i < list.Count; i++)
			{
				// Names[i] is null for a line without the name/value separator, so plain lines are
				// left out of the pairs.
				if (list.Names[i] != null)
					pairs.Add(list.Names[i] + " = " + list.ValueFromIndex[i]);
			}
			foreach (string pair in pairs)
				Console.WriteLine("pair: " + pair);

			using (WizardForm wizard = new WizardForm())
			{
				wizard.Text = args[0];
				// BaseList holds items rather than strings; ConvertAll takes each item's Str so
				// the page lists plain text.
				wizard.Pages.Add(new ListPage("行", "ファイルの行です。", list.BaseList.ConvertAll(item => item.Str), false));
				wizard.Pages.Add(new ListPage("名前=値", "名前と値の組です。", pairs, true));
				// ShowDialog blocks until the wizard closes; finishing on the last page gives OK
				// and cancelling gives Cancel.
				Console.WriteLine("result: " + wizard.ShowDialog());
			}
			return 0;
		}
	}
}
