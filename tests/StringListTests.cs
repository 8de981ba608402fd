/*
 * Covers StringList in four regions: editing, name=value access, delimited and line text, and
 * loading and saving with an encoding. ListOf builds a list through the constructor with false and
 * AddStrings. CountEvents hooks the Changing and Changed events and returns a reader for both
 * counts. Several cases trace the list contents through CommaText after each step. Others check
 * the events raised, or that an edit which is refused raises none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GARTATRO.Utils.Collections;
using Xunit;

namespace GARTATRO.Utils.Tests
{
	public class StringListTests
	{
		/// <summary>
		/// Records Dispose so a test can see whether the list disposed an object it held.
		/// </summary>
		class Owned : IDisposable
		{
			public bool Disposed;
			public void Dispose() { Disposed = true; }
		}

		static StringList ListOf(params string[] lines)
		{
			StringList list = new StringList(false);
			list.AddStrings(lines);
			return list;
		}

		/// <summary>Counts Changing and Changed events as "changing/changed".</summary>
		static Func<string> CountEvents(StringList list)
		{
			// The counters are captured by the handlers and the returned function, so each call
			// reports the counts at that moment.
			int changing = 0, changed = 0;
			list.Changing += delegate { changing++; };
			list.Changed += delegate { changed++; };
			return () => changing + "/" + changed;
		}

		#region editing

		[Fact]
		public void StringListEditing()
		{
			object tag = new object();
			StringList list = new StringList(false);
			Func<string> events = CountEvents(list);

			// Add on an unsorted list appends and returns the new index: 0, then 1.
			Assert.Equal(0, list.Add("b"));
			Assert.Equal(1, list.AddObject("a", tag));
			list.AddStrings(new List<string> { "d", "c" });
			list.Append("e");
			list.Insert(0, "z");
			list.InsertObject(1, "y", null);
			// Trace: b, a, d, c, e are appended, z is inserted at 0 and y at 1.
			Assert.Equal("z,y,b,a,d,c,e", list.CommaText);

			// Trace: delete z gives y,b,a,d,c,e; exchange gives b,y,a,d,c,e; moving index 2 to 0
			// gives a,b,y,d,c,e.
			list.Delete(0);
			list.Exchange(0, 1);
			list.Move(2, 0);
			Assert.Equal("a,b,y,d,c,e", list.CommaText);
			Assert.Equal(0, list.IndexOfObject(tag));
			Assert.Equal(3, list.IndexOf("d"));

			list.Sort();
			Assert.Equal("a,b,c,d,e,y", list.CommaText);
			// Sort moves each object with its string, so tag still belongs to "a".
			Assert.Same(tag, list.Objects[0]);
			Assert.True(list.Equals(ListOf("a", "b", "c", "d", "e", "y")));
			Assert.False(list.Equals(ListOf("a", "b")));
			// Both counts are equal, so every Changing over these edits is matched by a Changed.
			Assert.Equal("9/9", events());

			// Adding the list to itself appends exactly one copy of the six items.
			list.AddStrings(list);
			Assert.Equal("a,b,c,d,e,y,a,b,c,d,e,y", list.CommaText);

			list.Clear();
			Assert.Equal(0, list.Count);
		}

		[Fact]
		public void SortedListAddsInOrderAndRefusesInsert()
		{
			StringList list = ListOf("c", "a");
			// Turning Sorted on reorders the existing items.
			list.Sorted = true;
			Assert.Equal("a,c", list.CommaText);

			// A sorted Add returns the position where the string lands: "b" between "a" and "c".
			Assert.Equal(1, list.Add("b"));
			Assert.Equal(3, list.AddObject("d", null));
			// Insert and InsertObject at a position are refused on a sorted list, and the content
			// stays as it was.
			Assert.Throws<InvalidOperationException>(() => list.Insert(0, "x"));
			Assert.Throws<InvalidOperationException>(() => list.InsertObject(0, "x", null));
			Assert.Equal("a,b,c,d", list.CommaText);
		}

		[Fact]
		public void DuplicatesAreIgnoredRaisedOrAccepted()
		{
			StringList list = ListOf("apple");
			Func<string> events = CountEvents(list);

			// With the default Duplicates setting a repeated string is dropped: Add returns -1 and
			// Insert does nothing.
			Assert.Equal(-1, list.Add("apple"));
			list.Insert(0, "apple");
			Assert.Equal(1, list.Count);

			list.Duplicates = StringList.Dup.Exception;
			Assert.Throws<InvalidOperationException>(() => list.Add("apple"));
			Assert.Throws<InvalidOperationException>(() => list.Append("apple"));
			// Both throwing calls raise no events, so the check happens before Changing.
			Assert.Equal("0/0", events());

			list.Duplicates = StringList.Dup.Accept;
			// Accept lets the copy in at the end, index 1.
			Assert.Equal(1, list.Add("apple"));
			Assert.Equal(2, list.Count);
		}

		[Fact]
		public void CaseSesitiveDecidesWhatMatches()
		{
			StringList list = ListOf("apple");
			// Case-sensitive by default, so "APPLE" is not found and is added as a second item.
			Assert.Equal(-1, list.IndexOf("APPLE"));
			Assert.Equal(1, list.Add("APPLE"));
			// Equals compares item by item in order; with case ignored, "apple"/"APPLE" matches
			// "APPLE"/"apple" at each index.
			Assert.False(list.Equals(ListOf("APPLE", "apple")));

			list.CaseSesitive = false;
			Assert.Equal(0, list.IndexOf("APPLE"));
			// With case ignored, "Apple" matches an existing item and is dropped.
			Assert.Equal(-1, list.Add("Apple"));
			Assert.True(list.Equals(ListOf("APPLE", "apple")));
		}

		[Fact]
		public void MovePutsTheItemAtNewIndex()
		{
			StringList list = ListOf("a", "b", "c", "d", "e");
			// The item is removed and then inserted so that it ends at the target index: b from 1
			// to 4 gives a,c,d,e,b.
			list.Move(1, 4);
			Assert.Equal("a,c,d,e,b", list.CommaText);
			list.Move(0, 1);
			Assert.Equal("c,a,d,e,b", list.CommaText);
			list.Move(4, 0);
			Assert.Equal("b,c,a,d,e", list.CommaText);
		}

		[Fact]
		public void DeleteDisposesTheObjectOnlyWhenTheListOwnsIt()
		{
			Owned kept = new Owned(), owned = new Owned();
			StringList list = new StringList(false);
			list.AddObject("kept", kept);
			// OwnsObject is off, so deleting leaves the object undisposed; once it is on, Delete
			// disposes it.
			list.Delete(0);
			Assert.False(kept.Disposed);

			list.OwnsObject = true;
			list.AddObject("owned", owned);
			list.Delete(0);
			Assert.True(owned.Disposed);
		}

		[Fact]
		public void EditsThroughThePickersRaiseChangingAndChanged()
		{
			StringList list = ListOf("a=1", "b");
			Func<string> events = CountEvents(list);

			// Four writes through the indexer, Objects, Values and ValueFromIndex raise one pair
			// each: 4/4.
			list[1] = "c";
			list.Objects[1] = new object();
			list.Values["a"] = "2";
			list.ValueFromIndex[0] = "3";
			Assert.Equal("4/4", events());

			// A line without the separator has no value to set: nothing changes, nothing is raised.
			list.ValueFromIndex[1] = "x";
			Assert.Equal("c", list[1]);
			Assert.Equal("4/4", events());
		}

		#endregion

		#region name=value

		[Fact]
		public void NameValuePairsByNameAndByIndex()
		{
			// The value is everything after the first separator, so "x=a=b" has name x and value
			// "a=b"; "plain" has a null name.
			StringList list = ListOf("Key=1", "key=2", "plain", "x=a=b");

			Assert.Equal("Key", list.Names[0]);
			Assert.Null(list.Names[2]);
			Assert.Equal("a=b", list.ValueFromIndex[3]);
			// Values finds "Key=1" for "KEY", and writing "key" below rewrites that first line and
			// not "key=2", so this lookup matched ignoring case.
			Assert.Equal("1", list.Values["KEY"]);
			Assert.Null(list.Values["missing"]);

			list.Values["key"] = "9";
			Assert.Equal("Key=9", list[0]);
			Assert.Equal("key=2", list[1]);

			// Writing a name that is absent appends a new name=value line at the end.
			list.Values["new"] = "v";
			Assert.Equal("new=v", list[4]);

			list.ValueFromIndex[1] = "8";
			Assert.Equal("key=8", list[1]);
		}

		[Fact]
		public void IndexOfNameFollowsCaseSesitive()
		{
			StringList list = ListOf("plain", "Key=1");
			// IndexOfName matches case only while CaseSesitive is on, and ignores case once it is
			// off.
			Assert.Equal(1, list.IndexOfName("Key"));
			Assert.Equal(-1, list.IndexOfName("KEY"));

			list.CaseSesitive = false;
			Assert.Equal(1, list.IndexOfName("KEY"));
		}

		[Fact]
		public void NewSeparatorReachesNamesValuesAndValueFromIndex()
		{
			StringList list = ListOf("a:1=2");
			// After the separator changes, "a:1=2" splits at ':' and the '=' becomes part of the
			// value; new pairs are written with ':'.
			list.NameValueSeparator = ':';

			Assert.Equal("a", list.Names[0]);
			Assert.Equal("1=2", list.Values["a"]);
			Assert.Equal("1=2", list.ValueFromIndex[0]);

			list.Values["b"] = "3";
			Assert.Equal("b:3", list[1]);
		}

		#endregion

		#region delimited and line text

		[Fact]
		public void CommaTextParsesAndQuotes()
		{
			StringList list = new StringList(false);
			// Spaces after a comma are skipped, and a doubled quote inside quotes becomes one
			// quote character.
			list.CommaText = "a, b,\"c\"\"d\"";
			Assert.Equal(new[] { "a", "b", "c\"d" }, list.BaseList.ConvertAll(i => i.Str));

			// Items holding a space, the delimiter or the quote are written quoted with quotes
			// doubled; the empty item leaves a trailing comma.
			list.Add("x y");
			list.Add("p,q");
			list.Add("");
			Assert.Equal("a,b,\"c\"\"d\",\"x y\",\"p,q\",", list.CommaText);

			// Empty items between delimiters survive the round trip: three items, "", "" and "a".
			list.CommaText = ",,a";
			Assert.Equal(",,a", list.CommaText);
		}

		[Fact]
		public void NonStrictSpacesSplitAndTrailingDelimiterAddsAnEmptyItem()
		{
			StringList list = new StringList(false);
			// Without StrictDelimiter a space also splits, so "a b " gives a and b, and the
			// trailing comma adds an empty item.
			list.CommaText = "a b ,c,";
			Assert.Equal(new[] { "a", "b", "c", "" }, list.BaseList.ConvertAll(i => i.Str));

			// With StrictDelimiter only the delimiter splits and spaces are kept, including the
			// leading one of " c".
			list.StrictDelimiter = true;
			list.CommaText = "a b, c";
			Assert.Equal(new[] { "a b", " c" }, list.BaseList.ConvertAll(i => i.Str));
		}

		[Fact]
		public void DelimitedTextUsesDelimiterAndQuoteChar()
		{
			StringList list = new StringList(false);
			list.Delimiter = ';';
			list.QuoteChar = '\'';
			// Delimiter and QuoteChar replace comma and double quote for both parsing and writing,
			// with a doubled quote as the escape.
			list.DelimitedText = "x;'y;z';'it''s'";
			Assert.Equal(new[] { "x", "y;z", "it's" }, list.BaseList.ConvertAll(i => i.Str));
			Assert.Equal("x;'y;z';'it''s'", list.DelimitedText);
		}

		[Fact]
		public void TextSplitsEveryLineBreakAndJoinsWithLineBreak()
		{
			StringList list = new StringList(false);
			Func<string> events = CountEvents(list);
			// CR LF, CR and LF each end a line, and the whole assignment raises one
			// Changing/Changed pair: 1/1.
			list.Text = "a\r\nb\rc\nd";

			Assert.Equal(new[] { "a", "b", "c", "d" }, list.BaseList.ConvertAll(i => i.Str));
			// Text joins with Environment.NewLine until LineBreak is set, and adds no break after
			// the last line.
			Assert.Equal(String.Join(Environment.NewLine, "a", "b", "c", "d"), list.Text);
			Assert.Equal("1/1", events());
			list.LineBreak = ";";
			Assert.Equal("a;b;c;d", list.Text);
		}

		#endregion

		#region load and save

		[Fact]
		public void LoadsAShiftJisFileByDefaultAndReturnsItsEncoding()
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(path, Encoding.GetEncoding(932).GetBytes("名前=値\r\n二行目"));
				StringList list = new StringList(false);

				// With no encoding given the file is detected as Shift_JIS and that encoding is
				// returned.
				Encoding used = list.LoadFromFile(path);

				Assert.Equal(932, used.CodePage);
				Assert.Equal("値", list.Values["名前"]);
				Assert.Equal("二行目", list[1]);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void SaveThenLoadRoundTripsInAnotherEncoding()
		{
			string path = Path.GetTempFileName();
			try
			{
				ListOf("日本語", "テキスト").SaveToFile(path, Encoding.UTF8);
				StringList list = new StringList(false);

				// An explicit encoding is used as given and returned as the same instance.
				Assert.Same(Encoding.UTF8, list.LoadFromFile(path, Encoding.UTF8));
				Assert.Equal(new[] { "日本語", "テキスト" }, list.BaseList.ConvertAll(i => i.Str));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void StreamsAreReadAndWrittenAtTheirCurrentPosition()
		{
			MemoryStream stream = new MemoryStream();
			// Two prefix bytes are written first; SaveToStream writes from the current position,
			// and resetting to 2 makes the load skip the prefix.
			stream.Write(new byte[] { 0x41, 0x0a }, 0, 2);
			ListOf("名前").SaveToStream(stream);
			stream.Position = 2;

			StringList list = new StringList(false);
			// Bytes from the one-argument SaveToStream are detected as code page 932 when loaded.
			Assert.Equal(932, list.LoadFromStream(stream).CodePage);
			Assert.Equal("名前", list.Text);

			// Null streams are rejected with ArgumentNullException by both the load and the save.
			Assert.Throws<ArgumentNullException>(() => list.LoadFromStream(null));
			Assert.Throws<ArgumentNullException>(() => list.SaveToStream(null, Encoding.UTF8));
		}

		#endregion
	}
}
