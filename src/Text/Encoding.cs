/*
 * Guesses the text encoding of a file or byte buffer and returns a System.Text.Encoding for it, or
 * null when no guess fits. GetEncoding(bytes) checks byte-order marks for UTF-32 and UTF-16 first,
 * then looks for a JIS escape sequence, then for text that is all 7-bit. Any other buffer goes
 * through three private scanners, IsUTF8, IsSJIS and IsEUC. Each one walks the whole buffer,
 * rejects it at the first byte pattern it cannot place, and adds up the bytes it consumed in
 * multi-byte sequences. The scanner with the largest count picks the result. The class keeps no
 * state between calls, so calls do not affect each other.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;

namespace GARTATRO.Utils.Text
{
    #region public static class Encoding

    /// <summary>
    /// 文字エンコード
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public static class Encoding
    {
        #region static member private

        /// <summary>
        /// Returns false at the first byte above 0x7f and true otherwise, so an empty array counts
        /// as ASCII; an empty buffer therefore fails IsJis and ends in the IsAscii branch of
        /// GetEncoding.
        /// </summary>
        static bool IsAscii(byte[] bytes)
        {
            for (int i = 0; i <= bytes.Length - 1; i++)
            {
                if ((bytes[i] < 0x00) || (0x7f < bytes[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true at the first recognized escape sequence without reading further, so a byte
        /// above 0x7f rejects the buffer only if it comes before that escape. A 7-bit buffer with
        /// no such escape returns false and is left to IsAscii.
        /// </summary>
        static bool IsJis(byte[] bytes)
        {
            int len = bytes.Length;

            for (int i = 0; i <= (bytes.Length - 1); i++)
            {
                byte chr = bytes[i];

                // 制御文字でも0x1b＝ESC以外は含んでないはず
                if (chr > 0x7f)
                {
                    return false;
                }

                // This guard keeps i + 2 inside the buffer. For a 3-byte buffer, len - 2 is 1, so
                // only i = 0 is tested.
                if (i < (len - 2))
                {
                    // JIS X 0201-1976 1バイト系 ESC/(B
                    // ISO/IEC 646          1バイト系 ESC/(B
                    // JIS X 0201-1976 1バイト系 ESC/(J
                    // ISO/IEC 646-JP-OCR-B 1バイト系 ESC/(I

                    // JIS X 0208-1978 2バイト系 ESC$@
                    // JIS X 0208-1983 2バイト系 ESC$B
                    byte chr1 = bytes[i + 1];
                    byte chr2 = bytes[i + 2];

                    if (chr == 0x1b && chr1 == 0x28 && chr2 == 0x42)
                    {
                        return true;
                    }

                    if (chr == 0x1b && chr1 == 0x28 && chr2 == 0x4a)
                    {
                        return true;
                    }

                    if (chr == 0x1b && chr1 == 0x28 && chr2 == 0x49)
                    {
                        return true;
                    }

                    if (chr == 0x1b && chr1 == 0x24 && chr2 == 0x40)
                    {
                        return true;
                    }

                    if (chr == 0x1b && chr1 == 0x24 && chr2 == 0x42)
                    {
                        return true;
                    }
                }

                // The four-byte sequence needs i + 3 inside the buffer, so this guard is one
                // tighter than the one above.
                if (i < (len - 3))
                {
                    // JIS X 0212-1990 2バイト系 ESC$(D
                    byte chr1 = bytes[i + 1];
                    byte chr2 = bytes[i + 2];
                    byte chr3 = bytes[i + 3];

                    if (chr == 0x1b && chr1 == 0x24 && chr2 == 0x28 && chr3 == 0x44)
                    {
                        return true;
                    }
                }

                // Six bytes are compared here, so i must stay below len - 5; for a 6-byte buffer
                // only i = 0 is checked.
                if (i < (len - 5))
                {
                    // JIS X 0208-1990 2バイト系 ESC&@ESC$B
                    byte chr1 = bytes[i + 1];
                    byte chr2 = bytes[i + 2];
                    byte chr3 = bytes[i + 3];
                    byte chr4 = bytes[i + 4];
                    byte chr5 = bytes[i + 5];

                    if (chr == 0x1b && chr1 == 0x26 && chr2 == 0x40 && chr3 == 0x1b && chr4 == 0x24 && chr5 == 0x42)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts single bytes 0x00–0x7f and 0xa1–0xdf, and pairs whose lead byte is 0x81–0x9f or
        /// 0xe0–0xfc, followed by a trail byte in 0x40–0x7e or 0x80–0xfc. sjis grows by 2 for each
        /// pair, so it counts only bytes in two-byte characters, added onto the caller's starting
        /// value of 0.
        /// </summary>
        static bool IsSJIS(byte[] bytes, ref int sjis)
        {
            int len = bytes.Length;
            for (int i = 0; i <= (bytes.Length - 1); i++)
            {
                byte chr1 = bytes[i];

                if (
                     ((0x00 <= chr1) && (chr1 <= 0x7f)) ||
                     ((0xa1 <= chr1) && (chr1 <= 0xdf))
                   )
                {
                    continue;
                }

                // Any other byte, or a lead byte in the last position with no trail byte after it,
                // rejects the buffer. Example: 82 A0 82 makes one pair, then leaves a lone 82 at
                // the end, so the method returns false.
                if (!((i < (len - 1)) &&
                      (
                        ((0x81 <= chr1) && (chr1 <= 0x9F)) ||
                        ((0xE0 <= chr1) && (chr1 <= 0xFC))
                      )
                    )
                   )
                {
                    return false;
                }

                byte chr2 = bytes[i + 1];
                if (
                    !((0x40 <= chr2) && (chr2 <= 0x7E)) &&
                    !((0x80 <= chr2) && (chr2 <= 0xFC))
                   )
                {
                    return false;
                }

                // Skips the trail byte so the next pass does not read it as a lead byte.
                i++;
                sjis += 2;
            }

            return true;

        }

        /// <summary>
        /// Accepts 7-bit bytes, pairs with both bytes in 0xa1–0xfe, the 0x8e prefix followed by
        /// 0xa1–0xdf, and the 0x8f prefix followed by two bytes in 0xa1–0xfe. Pairs add 2 to euc
        /// and three-byte sequences add 3. A byte that fits none of these, or a sequence cut off by
        /// the end of the buffer, ends the scan with false.
        /// </summary>
        static bool IsEUC(byte[] bytes, ref int euc)
        {
            int len = bytes.Length;
            for (int i = 0; i <= (bytes.Length - 1); i++)
            {
                byte chr1 = bytes[i];

                if ((0x00 <= chr1) && (chr1 <= 0x7f))
                {
                    continue;
                }

                // EUC （拡張漢字）
                if ((i < (len - 1)) &&
                     ((0xa1 <= chr1) && (chr1 <= 0xfe))
                   )
                {
                    // 2B+2B
                    byte chr2 = bytes[i + 1];
                    if ((0xa1 <= chr2) && (chr2 <= 0xfe))
                    {
                        i++;
                        euc += 2;
                        continue;
                    }
                }
                else if ((i < (len - 1)) &&
                          (chr1 == 0x8e)
                        )
                {
                    // 1B（半角カナ）
                    byte chr2 = bytes[i + 1];
                    if ((0xa1 <= chr2) && (chr2 <= 0xdf))
                    {
                        i++;
                        euc += 2;
                        continue;
                    }
                }

                // Both pair branches fall through to here when their second byte is out of range,
                // but only a 0x8f lead can pass this test, so those cases end in the false below.
                if ((i < (len - 2)) &&
                     (chr1 == 0x8f)
                   )
                {
                    // 3B+2B
                    byte chr2 = bytes[i + 1];
                    byte chr3 = bytes[i + 2];
                    if ((0xa1 <= chr2) && (chr2 <= 0xfe) &&
                         (0xa1 <= chr3) && (chr3 <= 0xfe)
                       )
                    {
                        i += 2;
                        euc += 3;
                        continue;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 7-bit bytes and 2-, 3- and 4-byte sequences chosen by lead-byte range
        /// (0xc0–0xdf, 0xe0–0xef, 0xf0–0xf7), with each continuation byte in 0x80–0xbf. Each
        /// accepted sequence adds its length to utf8. Only byte ranges are checked.
        /// </summary>
        static bool IsUTF8(byte[] bytes, ref int utf8, ref bool bomFlag)
        {
            int len = bytes.Length;
            for (int i = 0; i <= (bytes.Length - 1); i++)
            {
                byte chr1 = bytes[i];

                if ((0x00 <= chr1) && (chr1 <= 0x7f))
                {
                    continue;
                }

                // When a sequence's continuation bytes do not fit, control falls to the next
                // length test; the lead-byte ranges do not overlap, so a failed sequence reaches
                // the return false below.
                if ((i < (len - 1)) &&
                      (
                        ((0xc0 <= chr1) && (chr1 <= 0xdf))
                      )
                    )
                {
                    // 2B=110xxxxx 10xxxxxx
                    byte chr2 = bytes[i + 1];
                    if (
                         (0x80 <= chr2) && (chr2 <= 0xbf)
                       )
                    {
                        i++;
                        utf8 += 2;
                        continue;
                    }
                }
                if ((i < (len - 2)) &&
                        ((0xe0 <= chr1) && (chr1 <= 0xef))
                   )
                {
                    // 3B=1110xxxx 10xxxxxx 10xxxxxx
                    byte chr2 = bytes[i + 1];
                    byte chr3 = bytes[i + 2];
                    // Sets bomFlag only for EF BB BF at offset 0. Elsewhere these bytes are an
                    // ordinary 3-byte sequence. Both count toward utf8.
                    if ((i == 0) && (chr1 == 0xef) && (chr2 == 0xbb) && (chr3 == 0xbf))
                    {
                        bomFlag = true;
                        i += 2;
                        utf8 += 3;
                        continue;
                    }
                    else if ((0x80 <= chr2) && (chr2 <= 0xbf) &&
                             (0x80 <= chr3) && (chr3 <= 0xbf)
                            )
                    {
                        i += 2;
                        utf8 += 3;
                        continue;
                    }
                }
                if ((i < (len - 3)) &&
                        ((0xf0 <= chr1) && (chr1 <= 0xf7))
                   )
                {
                    // 4B=11110xxx 10xxxxxx 10xxxxxx 10xxxxxx
                    byte chr2 = bytes[i + 1];
                    byte chr3 = bytes[i + 2];
                    byte chr4 = bytes[i + 3];

                    if ((0x80 <= chr2) && (chr2 <= 0xbf) &&
                        (0x80 <= chr3) && (chr3 <= 0xbf) &&
                        (0x80 <= chr4) && (chr4 <= 0xbf)
                       )
                    {
                        i += 3;
                        utf8 += 4;
                        continue;
                    }
                }

                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 文字エンコードオブジェクトの取得
        /// </summary>
        /// <param name="fileName">対象ファイル</param>
        /// <returns>文字エンコードオブジェクト</returns>
        public static System.Text.Encoding GetEncoding(string fileName)
        {
            // ファイルを開く
            byte[] bytes = System.IO.File.ReadAllBytes(fileName);

            // The whole file is read into memory first; exceptions from File.ReadAllBytes, such as
            // a missing file, reach the caller.
            return GetEncoding(bytes);
        }

        /// <summary>
        /// 文字エンコードオブジェクトの取得
        /// </summary>
        /// <param name="bytes">文字列</param>
        /// <returns>文字エンコードオブジェクト</returns>
        public static System.Text.Encoding GetEncoding(byte[] bytes)
        {
            // The UTF-32LE mark is checked before the UTF-16LE mark because FF FE 00 00 also
            // starts with FF FE; swapping these branches would report such buffers as UTF-16LE.
            if ((bytes.Length >= 4) &&
                 (bytes[0] == 0xff) && (bytes[1] == 0xfe) &&
                 (bytes[2] == 0x00) && (bytes[3] == 0x00)
                )
            {
                // UTF-32LE
                return System.Text.Encoding.GetEncoding(12000);
            }
            else if ((bytes.Length >= 4) &&
                       (bytes[0] == 0x00) && (bytes[1] == 0x00) &&
                       (bytes[2] == 0xfe) && (bytes[3] == 0xff)
                    )
            {
                // UTF-32BE
                return System.Text.Encoding.GetEncoding(12001);
            }
            else if ((bytes.Length >= 2) &&
                       (bytes[0] == 0xff) && (bytes[1] == 0xfe)
                    )
            {
                // UTF-16LE
                return System.Text.Encoding.GetEncoding(1200);
            }
            else if ((bytes.Length >= 2) &&
                       (bytes[0] == 0xfe) && (bytes[1] == 0xff)
                    )
            {
                // UTF-16BE
                return System.Text.Encoding.GetEncoding(1201);
            }
            else if (IsJis(bytes))
            {
                // JIS escape sequences are all 7-bit, so IsJis must run before IsAscii, which
                // would accept the same buffer.
                return System.Text.Encoding.GetEncoding(50220);
            }
            else if (IsAscii(bytes))
            {
                // A 7-bit buffer would pass all three scanners below with counts of 0 and fall to
                // UTF-8, so it is caught here first.
                return System.Text.Encoding.GetEncoding(20127);
            }

            // それ以外
            int utf8 = 0;
            int sjis = 0;
            int euc = 0;
            bool bomFlag = false;

            // All three scanners always run. A scanner that returned false gets -1, so it loses
            // to every scanner that accepted the buffer.
            bool isUTF8 = IsUTF8(bytes, ref utf8, ref bomFlag);
            bool isSjis = IsSJIS(bytes, ref sjis);
            bool isEuc = IsEUC(bytes, ref euc);
            if (!isUTF8) utf8 = -1;
            if (!isSjis) sjis = -1;
            if (!isEuc) euc = -1;

            // いずれかの文字コードとして妥当な場合
            if (isUTF8 ||
                 isSjis ||
                 isEuc
               )
            {
                // EUC-JP and Shift_JIS must be strictly greater than both others to win; UTF-8 also
                // wins a tie. Example: sjis = 6, euc = 6, utf8 = -1 matches no branch and returns
                // null.
                if ((euc > sjis) && (euc > utf8))
                {
                    return System.Text.Encoding.GetEncoding(51932);
                }
                else if ((sjis > euc) && (sjis > utf8))
                {
                    return System.Text.Encoding.GetEncoding(932);
                }
                else if ((utf8 >= euc) && (utf8 >= sjis))
                {
                    // bomFlag is set only when IsUTF8 saw EF BB BF at offset 0; passing true makes
                    // the returned encoding's GetPreamble report that mark.
                    if (bomFlag)
                    {
                        return (new System.Text.UTF8Encoding(true));
                    }
                    else
                    {
                        // Example: E3 81 82 passes IsUTF8 with utf8 = 3, fails IsSJIS at the lone
                        // last byte, and fails IsEUC because 0x81 is not a valid second byte, so 3
                        // beats -1 and -1 and this line runs.
                        return (new System.Text.UTF8Encoding(false));
                    }
                }
            }

            // Returned when no scanner accepts the buffer or EUC-JP and Shift_JIS tie at the top;
            // callers must handle null.
            return null;
        }
    }

    #endregion
}
