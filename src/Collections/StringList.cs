/*
 * Holds an ordered list of entries, each a string with an optional associated object, and offers
 * name=value access, delimited and line-based text conversion, duplicate handling, optional
 * sorting, and loading and saving through streams and files. All entries live in one
 * List<StringListItem>. The constructor hands that same list to five picker objects, so a change
 * made through any picker is seen at once by the others and by the outer class. The Strings,
 * Objects, Values and ValueFromIndex pickers raise ItemChanging/ItemChanged, and the constructor
 * forwards these as the list's own Changing/Changed events. The Text, CommaText and DelimitedText
 * setters clear the list and rebuild it, while Delete and Dispose call Dispose on associated
 * objects only when OwnsObject is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GARTATRO.Utils.Collections
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public partial class StringList : IDisposable
	{
		#region members

		/// <summary>
		/// Policy read by CheckDuplicates. Accept adds the duplicate. Ignore skips the add, so Add
		/// returns -1. Exception throws InvalidOperationException. Duplicates are found with
		/// IndexOf, so they follow the CaseSesitive setting.
		/// </summary>
		public enum Dup : int
		{
			Accept = 0,
			Ignore = 1,
			Exception = 2
		}

		/// <summary>
		/// The constructor creates the pickers once, and each one holds a reference to _list
		/// itself. If _list were replaced, the pickers would keep pointing at the old list.
		/// </summary>
		StringsItemPicker _strings;
		ObjectsItemPicker _objects;
		NamesItemPicker _names;
		ValuesItemPicker _values;
		ValueFromIndexItemPicker _valueFromIndex;
		/// <summary>
		/// When true, Delete and Dispose call Dispose on associated objects that implement
		/// IDisposable.
		/// </summary>
		bool _ownsObject;
		Encoding _defEncoding;
		List<StringListItem> _list;
		/// <summary>
		/// Only DelimitedText uses _delimiter and _quote. CommaText always uses ',' and '"'.
		/// </summary>
		char _delimiter;
		char _quote;
		/// <summary>
		/// The Names, Values and ValueFromIndex pickers each keep their own copy of this, so change
		/// it only through NameValueSeparator, which updates all the copies.
		/// </summary>
		char _nvSep;
		/// <summary>
		/// When true, Add and AddObject re-sort after appending, and Insert/InsertObject throw.
		/// AddStrings, the text setters and the picker setters leave the order as it is.
		/// </summary>
		bool _sorted;
		/// <summary>
		/// When true, IndexOf, IndexOfName and Equals compare with Ordinal, and otherwise with
		/// OrdinalIgnoreCase. The sort comparer is given the negated value as its ignoreCase flag.
		/// Values lookups ignore this setting.
		/// </summary>
		bool _caseS;
		/// <summary>
		/// Passed to SetDelimitedText. When true, spaces outside quotes are kept as text instead of
		/// splitting fields.
		/// </summary>
		bool _strictDelimit;
		Dup _dup;
		/// <summary>
		/// Joins the entries in the Text getter. The Text setter splits on CRLF, CR or LF whatever
		/// this holds.
		/// </summary>
		string _newLine;

		#region class StringListItem

		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public partial class StringListItem
		{
			/// <summary>
			/// A mutable holder. The pickers overwrite Str and Obj in place, so an entry keeps its
			/// position when edited.
			/// </summary>
			private string _s;
			private object _o;

			public StringListItem(string s, object obj)
			{
				_s = s;
				_o = obj;
			}

			public StringListItem(string s) : this(s, null)
			{
			}

			public string Str { get { return _s; } set { _s = value; } }
			public object Obj { get { return _o; } set { _o = value; } }
		}
		#endregion

		#region class StringListComparer

		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		class StringListComparer : IComparer<StringListItem>
		{
			private bool _ignC;

			public StringListComparer(bool ignoreCase)
			{
				_ignC = ignoreCase;
			}

			#region Compare メソッド

			/// <summary>
			/// Orders entries by Str alone, with or without case folding. For example, Ordinal puts
			/// "B" (66) before "b" (98), while OrdinalIgnoreCase returns 0 for the pair. A null Str
			/// sorts before any string.
			/// </summary>
			public int Compare(StringListItem x, StringListItem y)
			{
				StringComparison comp;

				if (_ignC)
					comp = StringComparison.OrdinalIgnoreCase;
				else
					comp = StringComparison.Ordinal;

				return String.Compare(x.Str, y.Str, comp);
			}

			#endregion
		}
		#endregion

		#region class StringsItemPicker

		/// <summary>
		/// Gives positional read/write access to the string part of each entry. An index outside
		/// 0..Count-1 throws ArgumentOutOfRangeException from the list.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class StringsItemPicker : ICollectionItemPicker<int, string>
		{
			private List<StringListItem> _list;

			#region event
			public event EventHandler ItemChanging;
			public event EventHandler ItemChanged; 
			#endregion

			#region define method

			protected virtual void OnItemChanging(EventArgs e)
			{
				if (ItemChanging != null)
					ItemChanging(this, e);
			}

			protected virtual void OnItemChanged(EventArgs e)
			{
				if (ItemChanged != null)
					ItemChanged(this, e);
			}
			#endregion

			public StringsItemPicker()
			{
			}

			#region class ICollectionItemPicker<int, string>

			#region property List

			protected internal List<StringListItem> List { get { return _list; } set { _list = value; } }

			#endregion
			#region property Item
			public string this[int index]
			{
				get { return _list[index].Str; }
				set
				{
					// Changing fires before the write, so handlers still see the old value, and
					// Changed fires after it.
					OnItemChanging(new EventArgs());
					_list[index].Str = value;
					OnItemChanged(new EventArgs());
				}
			}
			#endregion
			#region property CanSet
			public bool CanSet { get { return true; } }
			#endregion

			#endregion
		}
		#endregion

		#region class ObjectsItemPicker

		/// <summary>
		/// Gives positional access to the associated objects. Overwriting an object here does not
		/// dispose the old one, even when the list owns its objects.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class ObjectsItemPicker : ICollectionItemPicker<int, object>
		{
			private List<StringListItem> _list;

			#region event
			public event EventHandler ItemChanging;
			public event EventHandler ItemChanged; 
			#endregion

			#region define method

			protected virtual void OnItemChanging(EventArgs e)
			{
				if (ItemChanging != null)
					ItemChanging(this, e);
			}

			protected virtual void OnItemChanged(EventArgs e)
			{
				if (ItemChanged != null)
					ItemChanged(this, e);
			}
			#endregion

			public ObjectsItemPicker()
			{
			}

			#region class ICollectionItemPicker<int, object>

			#region property List

			protected internal List<StringListItem> List { get { return _list; } set { _list = value; } }

			#endregion
			#region property Item
			public object this[int index]
			{
				get { return _list[index].Obj; }
				set
				{
					OnItemChanging(new EventArgs());
					_list[index].Obj = value;
					OnItemChanged(new EventArgs());
				}
			}
			#endregion
			#region property CanSet
			public bool CanSet { get { return true; } }
			#endregion

			#endregion
		}
		#endregion

		#region class NamesItemPicker

		/// <summary>
		/// A read-only positional view of the name part of each entry. Its events are never raised
		/// here, and the constructor does not subscribe to them.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class NamesItemPicker : ICollectionItemPicker<int, string>
		{
			private List<StringListItem> _list;
			private char _nvSep;

			#region event
			public event EventHandler ItemChanging;
			public event EventHandler ItemChanged; 
			#endregion

			#region define method

			protected virtual string GetName(string s)
			{
				// Splits at the first separator. With '=', "key=a=b" gives i = 3 and the name
				// "key", while "novalue" gives null.
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(0, i);
				else return null;
			}

			protected virtual string GetValue(string s)
			{
				// With '=', "key=a=b" gives "a=b", and "key=" gives the empty string.
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(i + 1);
				else return null;
			}
			#endregion

			public NamesItemPicker()
			{
			}

			#region class ICollectionItemPicker<int, string>

			#region property List

			protected internal List<StringListItem> List { get { return _list; } set { _list = value; } }

			#endregion
			#region property Item
			public string this[int index]
			{
				get { return GetName(_list[index].Str); }
			}

			/// <summary>
			/// Writes made through the interface are dropped, and CanSet returning false signals
			/// this to callers.
			/// </summary>
			string ICollectionItemPicker<int, string>.this[int index]
			{
				get { return this[index]; }
				set { }
			}
			#endregion
			#region property CanSet
			public bool CanSet { get { return false; } }
			#endregion

			#endregion

			#region property NameValueSeparator
			protected internal char NameValueSeparator { get { return _nvSep; } set { _nvSep = value; } }

			#endregion
		}
		#endregion

		#region class ValuesItemPicker

		/// <summary>
		/// Looks up and writes values by name, scanning the shared list from the start.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class ValuesItemPicker : ICollectionItemPicker<string, string>
		{
			private List<StringListItem> _list;
			private char _nvSep;

			#region event
			public event EventHandler ItemChanging;
			public event EventHandler ItemChanged;
			#endregion

			#region define method
			#region method OnItemChanged

			protected virtual void OnItemChanging(EventArgs e)
			{
				if (ItemChanging != null)
					ItemChanging(this, e);
			}

			protected virtual void OnItemChanged(EventArgs e)
			{
				if (ItemChanged != null)
					ItemChanged(this, e);
			}
			#endregion

			protected virtual string GetName(string s)
			{
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(0, i);
				else return null;
			}

			protected virtual string GetValue(string s)
			{
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(i + 1);
				else return null;
			}
			#endregion

			public ValuesItemPicker()
			{
			}

			#region class ICollectionItemPicker<string, string>

			#region property List

			protected internal List<StringListItem> List { get { return _list; } set { _list = value; } }

			#endregion

			#region property Item
			public string this[string name]
			{
				get
				{
					// A null or empty name returns null without scanning.
					if (String.IsNullOrEmpty(name))
						return null;

					if (_list != null)
					{
						foreach (var strListItem in _list)
						{
							// The first match wins, and names are always compared with
							// OrdinalIgnoreCase. Entries with no separator have a null name and
							// never match. For example, Values["Key"] on "key=1" returns "1".
							if (name.Equals(GetName(strListItem.Str), StringComparison.OrdinalIgnoreCase))
								return GetValue(strListItem.Str);
						}
					}
					return null;
				}
				set
				{
					if (String.IsNullOrEmpty(name))
						return;

					if (_list != null)
					{
						string n;
						foreach (var strListItem in _list)
						{
							n = GetName(strListItem.Str);
							if (name.Equals(n, StringComparison.OrdinalIgnoreCase))
							{
								OnItemChanging(new EventArgs());
								// The entry keeps its existing spelling of the name. Setting
								// Values["KEY"] = "2" on "key=1" gives "key=2". The format order
								// is name, separator, value.
								strListItem.Str = String.Format("{0}{2}{1}", n, value, _nvSep);
								OnItemChanged(new EventArgs());
								return;
							}
						}
					}

					// not find name
					OnItemChanging(new EventArgs());
					// When no name matches, a new entry is appended at the end without a duplicate
					// check or re-sorting. A null value is formatted as empty, giving "name=".
					_list.Add(new StringListItem(String.Format("{0}{2}{1}", name, value, _nvSep)));
					OnItemChanged(new EventArgs());
				}
			}
			#endregion

			#region property CanSet
			public bool CanSet { get { return true; } }
			#endregion

			#endregion

			#region property NameValueSeparator
			protected internal char NameValueSeparator { get { return _nvSep; } set { _nvSep = value; } }

			#endregion			
		}
		#endregion

		#region class ValueFromIndexItemPicker

		/// <summary>
		/// Gives positional access to the value part of each entry.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class ValueFromIndexItemPicker : ICollectionItemPicker<int, string>
		{
			private List<StringListItem> _list;
			private char _nvSep;

			#region event
			public event EventHandler ItemChanging;
			public event EventHandler ItemChanged;
			#endregion

			#region define method
			#region method OnItemChanged

			protected virtual void OnItemChanging(EventArgs e)
			{
				if (ItemChanging != null)
					ItemChanging(this, e);
			}

			protected virtual void OnItemChanged(EventArgs e)
			{
				if (ItemChanged != null)
					ItemChanged(this, e);
			}
			#endregion

			protected virtual string GetName(string s)
			{
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(0, i);
				else return null;
			}

			protected virtual string GetValue(string s)
			{
				int i = s.IndexOf(new String(_nvSep, 1), StringComparison.Ordinal);
				if (i > -1) return s.Substring(i + 1);
				else return null;
			}
			#endregion

			public ValueFromIndexItemPicker()
			{
			}

			#region class ICollectionItemPicker<int, string>
			#region property List

			protected internal List<StringListItem> List { get { return _list; } set { _list = value; } }

			#endregion

			#region property Item
			public string this[int index]
			{
				// Returns null for entries that have no separator.
				get { return GetValue(_list[index].Str); }
				set
				{
					// Only entries that already contain a separator are rewritten, for example
					// "a=1" set to "2" becomes "a=2". Other entries stay unchanged, and no events
					// fire for them.
					string n = GetName(_list[index].Str);
					if (n != null)
					{
						OnItemChanging(new EventArgs());
						_list[index].Str = String.Format("{0}{2}{1}", n, value, _nvSep);
						OnItemChanged(new EventArgs());
					}
				}
			}

			#endregion

			#region property CanSet
			public bool CanSet { get { return true; } }
			#endregion

			#endregion

			#region property NameValueSeparator
			protected internal char NameValueSeparator { get { return _nvSep; } set { _nvSep = value; } }

			#endregion			
		}
		#endregion

		#region event
		/// <summary>
		/// Raised by the outer mutators and forwarded from the pickers. Sort, Clear, the Sorted
		/// setter and Dispose do not raise them.
		/// </summary>
		public event EventHandler Changing;
		public event EventHandler Changed;
		#endregion

		#region default property

		/// <summary>
		/// 関連付けられているオブジェクトをこの StringList が破棄するかどうかを指定または取得します。
		/// </summary>
		public bool OwnsObject { get { return _ownsObject; } set { _ownsObject = value; } }

		#region Strings Picker

		/// <summary>
		/// StringList.StringsItemPicker を返します。
		/// </summary>
		public StringsItemPicker Strings { get { return _strings; } }

		/// <summary>
		/// StringList中の指定したインデックスの文字列を返すか、文字列を設定します。
		/// </summary>
		/// <param name="index">StringList中の文字列のインデックス</param>
		public string this[int index] { get { return _strings[index]; } set { _strings[index] = value; } }
		#endregion

		/// <summary>
		/// StringList.ObjectsItemPickerを返します。
		/// </summary>
		public ObjectsItemPicker Objects { get { return _objects; } }

		/// <summary>
		/// StringList.NamesItemPickerを返します。
		/// </summary>
		public NamesItemPicker Names { get { return _names; } }

		#region Values Picker

		/// <summary>
		/// StringList.ValuesItemPicker を返します。
		/// </summary>
		public ValuesItemPicker Values { get { return _values; } }
		#endregion
		#region ValueFromIndex Picker

		/// <summary>
		/// StringList.ValueFromIndexItemPicker を返します。
		/// </summary>
		public ValueFromIndexItemPicker ValueFromIndex { get { return _valueFromIndex; } }
		#endregion

		/// <summary>
		/// StringList がソートされているかどうか表す値を指定または取得します。
		/// </summary>
		public bool Sorted
		{
			get { return _sorted; }
			set
			{
				_sorted = value;
				// Setting true sorts at once, and setting false leaves the current order in place.
				if (_sorted) _list.Sort(new StringListComparer(!_caseS));
			}
		}
		/// <summary>
		/// 区切り文字を返します。
		/// </summary>
		public char Delimiter { get { return _delimiter; } set { _delimiter = value; } }
		/// <summary>
		/// 引用符を返します。
		/// </summary>
		public char QuoteChar { get { return _quote; } set { _quote = value; } }
		/// <summary>
		/// 名前と値との区切りを返します。
		/// </summary>
		public char NameValueSeparator
		{
			get { return _nvSep; }
			set
			{
				// Strings and Objects do not use the separator, so only these three pickers
				// receive the copy.
				_nvSep = value;
				_names.NameValueSeparator = _nvSep;
				_values.NameValueSeparator = _nvSep;
				_valueFromIndex.NameValueSeparator = _nvSep;
			}
		}
		/// <summary>
		/// 大文字と小文字を区別するかどうかを指定する値を返します。
		/// </summary>
		public bool CaseSesitive { get { return _caseS; } set { _caseS = value; } }

		/// <summary>
		/// 区切り文字を厳格に解釈どうかを示す値を返します。
		/// </summary>
		public bool StrictDelimiter { get { return _strictDelimit; } set { _strictDelimit = value; } }
		/// <summary>
		/// 重複文字列を StringList に追加する方法を指定する値を返します。
		/// </summary>
		public Dup Duplicates { get { return _dup; } set { _dup = value; } }
		/// <summary>
		/// 改行文字列を返します。
		/// </summary>
		public string LineBreak { get { return _newLine; } set { _newLine = value; } }

		/// <summary>
		/// 文字列にリストのすべての表示コンテンツを返します。
		/// </summary>
		public string Text
		{
			get
			{
				// An empty list yields "". Null strings are joined as empty text.
				List<string> list = new List<string>();

				if (_list != null)
				{
					foreach (var strListItem in _list)
						list.Add(strListItem.Str);
				}
				return String.Join(_newLine, list.ToArray());
			}
			set
			{
				OnChanging(new EventArgs());
				// Replaces every entry. The old associated objects are dropped without being
				// disposed.
				SetTextString(value);
				OnChanged(new EventArgs());
			}
		}
		
		/// <summary>
		/// 文字列のリスト項目が含まれています。
		/// </summary>
		public int Count { get { return _list.Count; } }

		/// <summary>
		/// リスト項目が含まれているベースのリストを返します。
		/// </summary>
		public List<StringListItem> BaseList { get { return _list; } }

		#endregion

		#region attribute property

		/// <summary>
		/// カンマで区切られた文字列を返した、又は設定します。
		/// </summary>
		public string CommaText
		{
			// The separators are fixed, but _strictDelimit still decides how spaces are handled.
			get { return GetDelimitedText(',', '"'); }
			set
			{
				OnChanging(new EventArgs());
				SetDelimitedText(value, ',', '"', _strictDelimit);
				OnChanged(new EventArgs());
			}
		}
		/// <summary>
		/// 区切り文字列を返した、又は設定します。
		/// </summary>
		public string DelimitedText
		{
			get { return GetDelimitedText(_delimiter, _quote); }
			set
			{
				OnChanging(new EventArgs());
				SetDelimitedText(value, _delimiter, _quote, _strictDelimit);
				OnChanged(new EventArgs());
			}
		}

		#endregion

		#region define method

		#region method AddRange

		/// <summary>
		/// 列挙型文字列 <paramref name="collection"/> をこのリストに追加します。
		/// </summary>
		/// <param name="collection">コレクション内の文字列はコピーしてリストに追加されます。</param>
		protected virtual void AddRange(IEnumerable collection)
		{
			// A null collection adds nothing. Each element is cast to string, so a non-string
			// element throws InvalidCastException. No duplicate check, sorting or events happen
			// here, so callers raise the events themselves.
			if (collection != null)
			{
				foreach (string s in collection)
					_list.Add(new StringListItem(s, null));
			}
		}
		#endregion

		#region method SetTextString

		protected virtual void SetTextString(string s)
		{
			// CRLF is normalised first so that it does not split into two lines. "a\r\nb\rc"
			// becomes ["a","b","c"], and "a\n" becomes ["a",""]. An empty string gives one empty
			// entry, and a null string throws.
			string[] arr = s.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });

			// The list is cleared before filling, so loading replaces the content rather than
			// appending to it.
			_list.Clear();
			AddRange(arr);
		}
		#endregion

		#region method GetDelimitedText

		protected virtual string GetDelimitedText(char delimit, char quote)
		{
			StringBuilder sb = new StringBuilder();

			if (_list != null)
			{
				// This flag puts the delimiter only between items, never before the first or after
				// the last.
				bool isFirst = true;
				foreach (var strListItem in _list)
				{
					if (!isFirst)
						sb.Append(delimit);
					isFirst = false;

					// An item is quoted when it contains a space, the delimiter or the quote, and
					// inner quotes are doubled. Items a, "b c" and d"e give: a,"b c","d""e". An
					// empty item adds nothing, which leaves two adjacent delimiters.
					if (strListItem.Str.IndexOf(" ", StringComparison.Ordinal) > -1 ||
						strListItem.Str.IndexOf(new String(delimit, 1), StringComparison.Ordinal) > -1 ||
						strListItem.Str.IndexOf(new String(quote, 1), StringComparison.Ordinal) > -1)
						sb.AppendFormat("{0}{1}{0}", quote, strListItem.Str.Replace(new String(quote, 1), new String(quote, 1) + new String(quote, 1)));
					else
						sb.Append(strListItem.Str);
				}
			}

			return sb.ToString();
		}
		#endregion

		#region method SetDelimitedText

		/// <summary>
		/// A single-pass parser with these flags. isQuote marks being inside quotes. prev marks
		/// that the last character was a quote, so a second quote in a row adds a literal quote.
		/// odSp marks that a space has just ended a field, so a following delimiter does not end
		/// another. odQ marks that no content has been seen since the last delimiter or the start,
		/// so leading spaces are skipped and a trailing delimiter yields an empty last field.
		/// </summary>
		protected virtual void SetDelimitedText(string s, char delimit, char quote, bool isStrict)
		{
			_list.Clear();
			StringBuilder sb = new StringBuilder();
			bool isQuote = false;
			bool needSep, odSp, odQ;
			bool prev = false;

			odSp = false;
			odQ = true;

			if (s != null)
			{
				foreach (char c in s)
				{
					needSep = false;

					if (c == quote)
					{
						// With quote set to '\0', quoting is disabled and NUL characters in the
						// input are dropped.
						if (quote != '\0')
						{
							isQuote = !isQuote;
							
							odSp = false;
							odQ = false;
							
							// Trace for d""e inside quotes: the first quote closes the quoted
							// section and sets prev. The second quote reopens it with prev set, so
							// it appends '"', giving d"e.
							if (prev && isQuote)
							{
								prev = false;
								sb.Append(quote);
							}
							else
								prev = true;
						}
					}
					else if (c == delimit)
					{
						prev = false;

						if (isQuote)
							sb.Append(c);
						else
						{
							// When a space has already ended the field, the delimiter only resets
							// state. Non-strict "a , b" therefore gives [a,b].
							if (!odSp)
								needSep = true;
							
							odQ = true;
							odSp = false;
						}
					}
					else if (c == ' ')
					{
						prev = false;

						// Outside quotes and in non-strict mode, the first space after content
						// ends the field, and further spaces are skipped.
						if (isQuote || isStrict)
							sb.Append(c);
						else if (!odQ && !odSp)
						{
							needSep = true;
							odSp = true;
							odQ = false;
						}
					}
					else
					{
						prev = false;
						
						odSp = false;
						odQ = false;

						sb.Append(c);
					}

					if (needSep)
					{
						_list.Add(new StringListItem(sb.ToString(), null));
						sb.Length = 0;
					}
				}
			}

			// An empty or null input leaves odQ true and adds one empty entry, as does a trailing
			// delimiter, for example "a," gives [a,""]. Input that is only "" ends with odQ false
			// and an empty buffer, so it yields no entries.
			if (odQ || sb.Length > 0)
				_list.Add(new StringListItem(sb.ToString(), null));
		}
		#endregion

		#region method OnChanging

		protected virtual void OnChanging(EventArgs e)
		{
			if (Changing != null)
				Changing(this, e);
		}
		#endregion

		#region method OnChanged

		protected virtual void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}
		#endregion

		#endregion

		#region constractor

		/// <summary>
		/// StringList クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="ownsObject">関連付けられているObject オブジェクトがこの StringList によって破棄されるかどうかを示す値</param>
		public StringList(bool ownsObject)
		{
			_list = new List<StringListItem>();
			// Default encoding for the overloads that take none.
			_defEncoding = Encoding.GetEncoding("Shift-JIS");

			_ownsObject = ownsObject;

			_delimiter = ',';
			_quote = '"';
			_nvSep = '=';
			_sorted = false;
			_caseS = true;
			_strictDelimit = false;
			// Duplicates are ignored by default, so Add of an existing string returns -1 unless
			// Duplicates is changed.
			_dup = Dup.Ignore;
			_newLine = Environment.NewLine;

			_strings = new StringsItemPicker();
			_strings.List = _list;
			// Picker edits are forwarded through ItemChanging/ItemChanged to this list's
			// Changing/Changed events.
			_strings.ItemChanging += ItemChanging;
			_strings.ItemChanged += ItemChanged;

			_objects = new ObjectsItemPicker();
			_objects.List = _list;
			_objects.ItemChanging += ItemChanging;
			_objects.ItemChanged += ItemChanged;

			// The Names picker is not subscribed, since it never raises events.
			_names = new NamesItemPicker();
			_names.List = _list;
			_names.NameValueSeparator = _nvSep;

			_values = new ValuesItemPicker();
			_values.List = _list;
			_values.NameValueSeparator = _nvSep;
			_values.ItemChanging += ItemChanging;
			_values.ItemChanged += ItemChanged;

			_valueFromIndex = new ValueFromIndexItemPicker();
			_valueFromIndex.List = _list;
			_valueFromIndex.NameValueSeparator = _nvSep;
			_valueFromIndex.ItemChanging += ItemChanging;
			_valueFromIndex.ItemChanged += ItemChanged;
		}
		#endregion

		#region method CheckDuplicates

		/// <summary>
		/// リストに重複している文字列を追加するのなら true を、そうでなければ false を返します。
		/// </summary>
		/// <param name="s">文字列</param>
		/// <returns></returns>
		bool CheckDuplicates(string s)
		{
			// IndexOf is skipped under Accept. IndexOf(null) returns -1, so a null string never
			// counts as a duplicate.
			if (_dup != Dup.Accept && IndexOf(s) > -1)
			{
				if (_dup == Dup.Ignore) return false;
				else throw new InvalidOperationException("重複文字列のリストへの追加は許可されていません。");
			}
			return true;
		}
		#endregion
		#region method ItemChanging

		/// <summary>
		/// Re-raises a picker event with this list as the sender.
		/// </summary>
		void ItemChanging(object sender, EventArgs e)
		{
			OnChanging(e);
		}
		#endregion
		#region method ItemChanged

		void ItemChanged(object sender, EventArgs e)
		{
			OnChanged(e);
		}
		#endregion
		#region method Add

		/// <summary>
		/// 文字列をリストに追加し、リストに追加されるインデックス文字列を返します。
		/// <paramref name="s" /> に値が <see langword="null"/> の場合は、リストに追加されます値は <see langword="null" /> を。 文字を含む文字列を返します。
		/// </summary>
		/// <param name="s">追加する文字列</param>
		/// <returns>追加された文字列のインデックス</returns>
		public virtual int Add(string s)
		{
			// The duplicate check comes before Changing, so a rejected add raises no events.
			if (!CheckDuplicates(s)) return -1;

			OnChanging(new EventArgs());

			StringListItem item = new StringListItem(s, null);
			_list.Add(item);
			if (_sorted) _list.Sort(new StringListComparer(!_caseS));

			OnChanged(new EventArgs());
			// Looks the item up again because sorting may have moved it. For example, sorted [a,c]
			// plus Add("b") gives [a,b,c] and returns 1.
			return _list.IndexOf(item);
		}
		#endregion

		#region method AddObject

		/// <summary>
		/// 指定された文字列をリストに追加します。
		/// </summary>
		/// <param name="s">リストに追加する文字列</param>
		/// <param name="obj">リストに追加するオブジェクト</param>
		/// <returns>リストに追加した文字列のインデックス</returns>
		public virtual int AddObject(string s, object obj)
		{
			// Same flow as Add, but the object is stored with the string.
			if (!CheckDuplicates(s)) return -1;

			OnChanging(new EventArgs());

			StringListItem item = new StringListItem(s, obj);
			_list.Add(item);
			if (_sorted) _list.Sort(new StringListComparer(!_caseS));

			OnChanged(new EventArgs());
			return _list.IndexOf(item);
		}
		#endregion

		#region method AddStrings

		/// <summary>
		/// 指定された文字列の配列 <paramref name="s"/> を現在のリストに追加する。
		/// </summary>
		public virtual void AddStrings(string[] s)
		{
			// Adds every string with no duplicate check and no re-sorting, even when Sorted is
			// set.
			OnChanging(new EventArgs());
			AddRange(s);
			OnChanged(new EventArgs());
		}

		/// <summary>
		/// 文字列のリスト <paramref name="s"/> を現在のリストに追加する。
		/// </summary>
		public virtual void AddStrings(List<string> s)
		{
			OnChanging(new EventArgs());
			AddRange(s);
			OnChanged(new EventArgs());
		}

		/// <summary>
		/// 指定された <see cref="StringList"/> <paramref name="s"/> の文字列とオブジェクトを現在のリストに追加する。
		/// </summary>
		public virtual void AddStrings(StringList s)
		{
			OnChanging(new EventArgs());

			// Copies strings and object references from s without the duplicate check or
			// re-sorting. Both lists then reference the same objects. The count is taken first,
			// so s may be this list itself.
			int count = s.Count;
			for (int i = 0; i <= count - 1; i++)
				_list.Add(new StringListItem(s.Strings[i], s.Objects[i]));

			OnChanged(new EventArgs());
		}
		#endregion

		#region method Append

		/// <summary>
		/// <see cref="StringList"/> の末尾に文字列を追加します。
		/// </summary>
		/// <param name="s">追加する文字列</param>
		public void Append(string s)
		{
			// Under Ignore, a duplicate is skipped without effect. Otherwise this delegates to Add
			// and discards the index.
			if (!CheckDuplicates(s)) return;
			
			Add(s);
		}
		#endregion

		#region method Delete

		/// <summary>
		/// 指定されたリストのコンポーネントを削除します。
		/// </summary>
		/// <param name="index">削除するコンポーネントのリスト</param>
		public virtual void Delete(int index)
		{
			// Changing fires before the index is used, so an invalid index throws after Changing
			// has already been raised.
			OnChanging(new EventArgs());

			if (_ownsObject)
			{
				// The object is disposed before the entry is removed, and only when the list owns
				// its objects.
				if (_list[index].Obj != null && _list[index].Obj is IDisposable)
					(_list[index].Obj as IDisposable).Dispose();

				_list[index].Obj = null;
			}
			_list.RemoveAt(index);

			OnChanged(new EventArgs());
		}
		#endregion

		#region method Exchange

		/// <summary>
		/// 指定された文字列を交換します。
		/// </summary>
		/// <param name="index1">交換する <see cref="StringList"/> 内の、交換するの文字列のインデックス</param>
		/// <param name="index2">交換する <see cref="StringList"/> 内の、交換するの文字列のインデックス</param>
		public virtual void Exchange(int index1, int index2)
		{
			OnChanging(new EventArgs());

			// Whole items are swapped, so strings and objects move together. Sorting is not
			// reapplied.
			StringListItem s1 = _list[index1];
			_list[index1] = _list[index2];
			_list[index2] = s1;

			OnChanged(new EventArgs());
		}
		#endregion

		#region method IndexOf

		/// <summary>
		/// 指定された文字列の <see cref="StringList"/> 内でのインデックスを返します。
		/// </summary>
		/// <param name="s">検索する StringList の文字列</param>
		/// <returns>指定した文字列の <see cref="StringList"/> 内でのインデックス</returns>
		public virtual int IndexOf(string s)
		{
			// A null search string returns -1 even if the list holds a null string. The scan is
			// linear and returns the first match.
			if (s == null) return -1;

			StringComparison comp;
			if (_caseS) comp = StringComparison.Ordinal;
			else comp = StringComparison.OrdinalIgnoreCase;

			for (int i = 0; i <= _list.Count - 1; i++)
			{
				if (String.Compare(_list[i].Str, s, comp) == 0)
					return i;
			}

			return -1;
		}
		#endregion

		#region method IndexOfName

		/// <summary>
		/// 指定された文字列の名前部分の、<see cref="StringList"/> 内での出現位置を返します。
		/// </summary>
		/// <param name="s">検索する文字列の名前部分</param>
		/// <returns>指定された文字列の名前部分の、<see cref="StringList"/> 内での出現位置</returns>
		public virtual int IndexOfName(string s)
		{
			if (s == null) return -1;

			StringComparison comp;
			if (_caseS) comp = StringComparison.Ordinal;
			else comp = StringComparison.OrdinalIgnoreCase;

			for (int i = 0; i <= _list.Count - 1; i++)
			{
				// Goes through the Names picker, so entries without a separator compare as null
				// and never match. For example, "a=1" gives IndexOfName("a") == 0.
				if (String.Compare(_names[i], s, comp) == 0)
					return i;
			}

			return -1;
		}
		#endregion

		#region method IndexOfObject

		/// <summary>
		/// 指定されたオブジェクトの <see cref="StringList"/>> 内でのインデックスを返します。
		/// </summary>
		/// <param name="obj">検索するオブジェクト</param>
		/// <returns> <see cref="StringList"/> 内での指定されたオブジェクトのインデックス</returns>
		public virtual int IndexOfObject(object obj)
		{
			if (obj == null) return -1;

			for (int i = 0; i <= _list.Count - 1; i++)
			{
				// Uses the stored object's Equals. Entries with no object are skipped.
				if (_list[i].Obj != null && _list[i].Obj.Equals(obj))
					return i;
			}

			return -1;
		}
		#endregion

		#region method Insert

		/// <summary>
		/// 文字列を指定したインデックスの <see cref="StringList"/> に挿入します。
		/// </summary>
		/// <param name="index"> <see cref="StringList"/> 内の位置で <paramref name="s"/> が挿入されます。  </param>
		/// <param name="s">挿入する文字列</param>
		public virtual void Insert(int index, string s)
		{
			// The Sorted check comes before the duplicate check, so a sorted list always throws.
			if (_sorted) throw new InvalidOperationException("ソートされた文字列リストへの挿入は許可されていません。");

			if (!CheckDuplicates(s)) return;

			OnChanging(new EventArgs());

			_list.Insert(index, new StringListItem(s, null));

			OnChanged(new EventArgs());
		}
		#endregion

		#region method InsertObject
		/// <summary>
		/// 文字列とオブジェクトを指定したインデックスの <see cref="StringList"/> に挿入します。
		/// </summary>
		/// <param name="index"> <see cref="StringList"/> 内の位置で <paramref name="s"/> と <paramref name="obj"/> が挿入されます。  </param>
		/// <param name="s">挿入する文字列</param>
		/// <param name="obj">挿入するオブジェクト</param>
		public virtual void InsertObject(int index, string s, object obj)
		{
			if (_sorted) throw new InvalidOperationException("ソートされた文字列リストへの挿入は許可されていません。");
			if (!CheckDuplicates(s)) return;

			OnChanging(new EventArgs());

			_list.Insert(index, new StringListItem(s, obj));

			OnChanged(new EventArgs());
		}
		#endregion

		#region method Move

		/// <summary>
		/// 文字列を <see cref="StringList"/> 内の指定された文字列インデックスに移動します。
		/// </summary>
		/// <param name="curIndex">新しい位置に移動する文字列のインデックス</param>
		/// <param name="newIndex">指定された文字列の新しいインデックス</param>
		public virtual void Move(int curIndex, int newIndex)
		{
			OnChanging(new EventArgs());

			// Removing first means newIndex refers to the shortened list and may range from 0 to
			// Count-1. For example, [a,b,c] with Move(0,2) removes a to give [b,c], then inserts
			// it to give [b,c,a].
			StringListItem old = _list[curIndex];
			_list.RemoveAt(curIndex);

			_list.Insert(newIndex, old);

			OnChanged(new EventArgs());
		}
		#endregion

		#region method Sort

		/// <summary>
		/// リストに含まれる文字列を昇順に並べ替えます。
		/// </summary>
		public virtual void Sort()
		{
			// Sorts once without setting Sorted or raising events. List.Sort is not stable, so
			// equal strings may change order.
			_list.Sort(new StringListComparer(!_caseS));
		}
		#endregion

		#region method LoadFromFile

		/// <summary>
		/// 文字列を指定したエンコードで、指定したファイルから取得します。
		/// </summary>
		/// <exception cref="FileNotFoundException"><paramref name="filename"/> に指定したパスのファイルがありませんでした。</exception>
		/// <exception cref="ArgumentException"><paramref name="filename"/> にパスで指定したファイルは、ディレクトリです。< filename>-または-filename は長さ 0 の文字列であるか、空白文字のみで構成されているか、またはコロンを含んでいます。</filename></exception>
		public virtual Encoding LoadFromFile(string fileName)
		{
			return LoadFromFile(fileName, _defEncoding);
		}

		/// <summary>
		/// 指定したファイルから文字列を読み込みます。
		/// </summary>
		/// <param name="encoding">読み込む際のエンコーディング</param>
		/// <exception cref="FileNotFoundException"><paramref name="filename"/> に指定したパスのファイルがありませんでした。</exception>
		/// <exception cref="ArgumentException"><paramref name="filename"/> にパスで指定したファイルは、ディレクトリです。< filename>-または-filename は長さ 0 の文字列であるか、空白文字のみで構成されているか、またはコロンを含んでいます。</filename></exception>
		public virtual Encoding LoadFromFile(string fileName, Encoding encoding)
		{
			// FileMode.Open requires the file to exist, and the stream is closed after reading.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				return LoadFromStream(fs, encoding);
		}

		/// <summary>
		/// 文字列を指定したエンコードで、指定したストリームから取得します。
		/// </summary>
		public virtual Encoding LoadFromStream(Stream stream)
		{
			return LoadFromStream(stream, _defEncoding);
		}

		/// <summary>
		/// ストリームの文字進行処理位置(BOF/current position)から、文字列を指定したエンコードで取り出す。
		/// </summary>
		public virtual Encoding LoadFromStream(Stream stream, Encoding encoding)
		{
			if (stream == null) throw new ArgumentNullException("stream", "ストリームが準備されていません。");

			// Reads from the current position to the end, which needs a stream that supports
			// Length and Position.
			Int64 len = stream.Length - stream.Position;
			byte[] data = new byte[len];

			stream.Read(data, 0, data.Length);

			// Replaces all entries without raising Changing/Changed, then returns the encoding
			// that was used.
			SetTextString(encoding.GetString(data));
			data = null;

			return encoding;
		}
		#endregion

		#region method SaveToFile

		/// <summary>
		/// 文字列を指定したエンコードで、指定したファイルから保存します。
		/// </summary>
		/// <exception cref="ArgumentException"><paramref name="filename"/> が、長さ 0 の文字列か、空白文字のみで構成されているか、有効なパス文字ではありません。< filename>-または-filename にパスとして指定した名前が、デバイス名です。</filename></exception>
		/// <exception cref="PathTooLongException">指定された <paramref name="filename"/> が、システム指定の最大長を超えています。</exception>
		/// <exception cref="FileNotFoundException"><paramref name="filename"/> に指定したパスのファイルがありませんでした。</exception>
		/// <exception cref="ArgumentException"><paramref name="filename"/> にパスで指定したファイルは、ディレクトリです。< filename>-または-filename は長さ 0 の文字列であるか、空白文字のみで構成されているか、またはコロンを含んでいます。</filename></exception>
		public virtual void SaveToFile(string fileName)
		{
			SaveToFile(fileName, _defEncoding);
		}

		/// <summary>
		/// 指定したファイルからに文字列を保存します。
		/// </summary>
		/// <param name="encoding">書き込む際のエンコーディング</param>
		/// <exception cref="ArgumentException"><paramref name="filename"/> が、長さ 0 の文字列か、空白文字のみで構成されているか、有効なパス文字ではありません。< filename>-または-filename にパスとして指定した名前が、デバイス名です。</filename></exception>
		/// <exception cref="PathTooLongException">指定された <paramref name="filename"/> が、システム指定の最大長を超えています。</exception>
		/// <exception cref="FileNotFoundException"><paramref name="filename"/> に指定したパスのファイルがありませんでした。</exception>
		/// <exception cref="ArgumentException"><paramref name="filename"/> にパスで指定したファイルは、ディレクトリです。< filename>-または-filename は長さ 0 の文字列であるか、空白文字のみで構成されているか、またはコロンを含んでいます。</filename></exception>
		public virtual void SaveToFile(string fileName, Encoding encoding)
		{
			// FileMode.Create truncates an existing file or creates a new one.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				SaveToStream(fs, encoding);
		}

		/// <summary>
		/// 文字列を指定したバイト型Encodingで、指定したストリームから保存します。
		/// </summary>
		public virtual void SaveToStream(Stream stream)
		{
			SaveToStream(stream, _defEncoding);
		}

		/// <summary>
		/// ストリームの文字進行処理位置(BOF/current position)へ、文字列を指定したエンコードで保存します。
		/// </summary>
		/// <param name="encoding">書き込む際のエンコーディング</param>
		public virtual void SaveToStream(Stream stream, Encoding encoding)
		{
			if (stream == null) throw new ArgumentNullException("stream", "ストリームが準備されていません。");

			// Writes Text, joined with LineBreak and with no line break after the last entry.
			// Encoding.GetBytes adds no byte-order mark.
			byte[] data = encoding.GetBytes(Text);

			stream.Write(data, 0, data.Length);
		}
		#endregion

		#region method Clear

		/// <summary>
		/// <see cref="StringList"/> をクリアします。
		/// </summary>
		public virtual void Clear()
		{
			// Raises no events and does not dispose owned objects.
			_list.Clear();
		}
		#endregion

		#region method Equals

		/// <summary>
		/// 指定した2つの <see cref="StringList"/> インスタンスが同値かどうかを判断します。
		/// </summary>
		public override bool Equals(object obj)
		{
			// Compares only the strings, in order, using this instance's case setting. Associated
			// objects and the other settings are ignored.
			if (obj == null || !(obj is StringList)) return false;

			StringList list = obj as StringList;

			if (_list.Count != list.Count) return false;

			StringComparison comp;
			if (_caseS) comp = StringComparison.Ordinal;
			else comp = StringComparison.OrdinalIgnoreCase;

			for (int i = 0; i <= list.Count - 1; i++)
			{
				if (String.Compare(list.Strings[i], this.Strings[i], comp) != 0)
					return false;
			}

			return true;
		}
		#endregion

		#region method GetHashCode

		public override int GetHashCode()
		{
			// Built from the strings ignoring case, so lists that Equals finds equal under
			// either case rule get the same hash.
			int hash = 0;
			if (_list != null)
				foreach (var strListItem in _list)
					hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(strListItem.Str ?? "");
			return hash;
		}
		#endregion

		#region method Dispose

		public void Dispose()
		{
			// The null check makes a second call do nothing. After disposal _list is null, so
			// members such as Count or Add throw NullReferenceException.
			if (_list != null)
			{
				if (_ownsObject)
				{
					for (int i = 0; i <= _list.Count - 1; i++)
					{
						if (_list[i].Obj != null && _list[i].Obj is IDisposable)
							(_list[i].Obj as IDisposable).Dispose();
						// Every object reference is cleared after disposal, so the objects are
						// released together with the entries.
						_list[i].Obj = null;
					}
				}

				_list.Clear();
				_list = null;
			}
		}
		#endregion

		#endregion
	}
}
