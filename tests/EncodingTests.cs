/*
 * Checks that Encoding.GetEncoding names the encoding of a byte array or file. Most cases encode a
 * known string with a known code page through the framework's encoder and compare the detected
 * code page. Byte order marks, ISO-2022-JP escapes, a dangling lead byte, tied scanner counts, the
 * UTF-8 tie rule and the file-name overload each get their own case. The assembly attribute makes
 * every test class in the assembly run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using GARTATRO.Utils.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARTATRO.Utils.Tests
{
	public class EncodingTests
	{
		const string Japanese = "日本語のテキストです。";

		/// <summary>
		/// Builds reference bytes with the framework's own encoder for the given code page.
		/// </summary>
		static byte[] Bytes(int codePage, string s)
		{
			return System.Text.Encoding.GetEncoding(codePage).GetBytes(s);
		}

		[Fact]
		public void NamesTheEncodingOfJapaneseText()
		{
			Assert.Equal(932, Encoding.GetEncoding(Bytes(932, Japanese)).CodePage);
			Assert.Equal(51932, Encoding.GetEncoding(Bytes(51932, Japanese)).CodePage);
			Assert.Equal(50220, Encoding.GetEncoding(Bytes(50220, Japanese)).CodePage);
			// Pure 7-bit text with no escape sequences is reported as US-ASCII.
			Assert.Equal(20127, Encoding.GetEncoding(Bytes(20127, "plain text")).CodePage);

			// Detected UTF-8 without a mark has an empty preamble, so text written back with this
			// encoding gains no mark; with the mark the preamble has its 3 bytes.
			System.Text.Encoding utf8 = Encoding.GetEncoding(Bytes(65001, Japanese));
			Assert.Equal(65001, utf8.CodePage);
			Assert.Empty(utf8.GetPreamble());

			byte[] withBom = new byte[] { 0xef, 0xbb, 0xbf }.Concat(Bytes(65001, Japanese)).ToArray();
			Assert.Equal(3, Encoding.GetEncoding(withBom).GetPreamble().Length);
		}

		/// <summary>
		/// FF FE also begins the UTF-32 LE mark, so the four-byte mark must be tested before the
		/// two-byte one or UTF-32 LE would be read as UTF-16 LE.
		/// </summary>
		[Theory]
		[InlineData(new byte[] { 0xff, 0xfe, 0x00, 0x00, 0x41, 0x00, 0x00, 0x00 }, 12000)]
		[InlineData(new byte[] { 0x00, 0x00, 0xfe, 0xff, 0x00, 0x00, 0x00, 0x41 }, 12001)]
		[InlineData(new byte[] { 0xff, 0xfe, 0x41, 0x00 }, 1200)]
		[InlineData(new byte[] { 0xfe, 0xff, 0x00, 0x41 }, 1201)]
		public void ByteOrderMarksDecideFirst_Utf32LeBeforeUtf16Le(byte[] bytes, int codePage)
		{
			Assert.Equal(codePage, Encoding.GetEncoding(bytes).CodePage);
		}

		[Fact]
		public void IsoEscapeIsFoundBeforeAscii()
		{
			// ESC ( J alone is 7-bit like ASCII; the escape sequence makes it ISO-2022-JP.
			Assert.Equal(50220, Encoding.GetEncoding(new byte[] { 0x1b, 0x28, 0x4a, 0x41 }).CodePage);
		}

		[Fact]
		public void LeadByteAtTheEndRejectsShiftJis()
		{
			byte[] sjis = Bytes(932, "あい");
			Assert.Equal(932, Encoding.GetEncoding(sjis).CodePage);
			// A trailing 0x82 lead byte with no trail byte makes Shift_JIS impossible, and no
			// other candidate wins, so the result is null.
			Assert.Null(Encoding.GetEncoding(sjis.Concat(new byte[] { 0x82 }).ToArray()));
		}

		[Fact]
		public void TieBetweenCountsGivesNull()
		{
			// E0 A1 is a Shift_JIS pair and an EUC-JP pair alike: 2 against 2.
			Assert.Null(Encoding.GetEncoding(new byte[] { 0xe0, 0xa1 }));
		}

		[Fact]
		public void OnlyAcceptingScannersVoteAndUtf8WinsATie()
		{
			// The half-width kana pair up as EUC-JP until the kanji's Shift_JIS lead byte 8A.
			Assert.Equal(932, Encoding.GetEncoding(Bytes(932, "ｱｲｳｴｵｶ漢")).CodePage);
			// E3 81 82 E3 81 84 is also three Shift_JIS pairs: 6 against 6.
			Assert.Equal(65001, Encoding.GetEncoding(Bytes(65001, "あい")).CodePage);
		}

		[Fact]
		public void FileNameOverloadReadsTheFile()
		{
			string path = Path.GetTempFileName();
			try
			{
				// Writes EUC-JP bytes to a real file so the file-name overload is exercised end to
				// end.
				File.WriteAllBytes(path, Bytes(51932, Japanese));
				Assert.Equal(51932, Encoding.GetEncoding(path).CodePage);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
