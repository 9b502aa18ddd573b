/*
 * Quoted-printable codec derived from MimeCode. DecodeToBytes runs Q2Byte over the text into a
 * MemoryStream. EncodeFromBytes escapes each byte outside the allowed set as "=XX" and reduces
 * CRLF to LF. WrapLines then splits lines longer than 75 characters with "=\n" soft breaks, never
 * inside an escape. IsHex serves both the decoder and the wrapper.
 */
using System;
using System.IO;
using System.Text;

namespace MIME
{
    /// <summary>
    /// MimeCodeQP ファイル変換用クラス（qp）
    /// </summary>
    public class MimeCodeQP : MimeCode
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MimeCodeQP()
        {
        }

        /// <summary>
        /// QP(Quoted Printable) → ビット列 変換
        /// </summary>
        /// <param name="mem">出力先バッファ</param>
        /// <param name="strQP">入力文字列</param>
        /// <returns>なし</returns>
        private void Q2Byte(MemoryStream mem, string strQP)
        {
            byte bTemp;

            // Other characters are written as one byte each via Convert.ToByte, which throws
            // OverflowException for characters above U+00FF.
            if (mem == null || strQP == null)
            {
                throw new ArgumentNullException();
            }

            // QPデータを解析
            for (int iIndex = 0; iIndex < strQP.Length; iIndex++)
            {
                // = のとき
                if (strQP[iIndex] == '=')
                {
                    // 改行でなく＝を見つけたときは終了
                    if (iIndex + 2 > strQP.Length)
                    {
                        // For a trailing '=' as in "ab=", index 2 gives 4 > 3, so the '=' is
                        // dropped. A '=' followed by non-hex, such as the CR of "=\r\n", loses the
                        // '=' and keeps the next character.
                        break;
                    }

                    // '='が見つかった && 次の2文字が16進数
                    else if (IsHex(strQP[iIndex + 1]) && IsHex(strQP[iIndex + 2]))
                    {
                        // 2文字を切り出して１６進数とみなして１バイトに変換する
                        string strHex = strQP.Substring(iIndex + 1, 2);
                        // Both letter cases parse, e.g. "=3d" gives 61.
                        bTemp = Convert.ToByte(strHex, 16);

                        // Together with the loop increment, this skips all three characters of the
                        // escape.
                        iIndex += 2;
                    }
                    else
                    {
                        // そのまま出力
                        bTemp = Convert.ToByte(strQP[++iIndex]);
                    }
                }
                else
                {
                    // そのまま出力
                    bTemp = Convert.ToByte(strQP[iIndex]);
                }

                // 出力用バッファに保存
                mem.WriteByte(bTemp);
            }

            // 最後に CRLF を追加
            if (!strQP.EndsWith("\r\n"))		// 末尾が改行でない場合のみ
            {
                // Decoding "abc" yields the bytes of "abc\r\n", and empty input yields just CR LF.
                mem.WriteByte((byte)'\r');
                mem.WriteByte((byte)'\n');
            }
        }

        /// <summary>
        /// QP 文字列 → バイト配列 変換
        /// </summary>
        /// <param name="s">入力文字列</param>
        /// <returns>変換結果</returns>
        public override byte[] DecodeToBytes(string s)
        {
            MemoryStream mem = new MemoryStream();
            // A null string throws ArgumentNullException from Q2Byte.
            Q2Byte(mem, s);
            return mem.ToArray();
        }

        /// <summary>
        /// 指定された文字が 16 進数を表す文字かどうかを判定する
        /// </summary>
        private bool IsHex(char chr)
        {
            // Accepts only ASCII 0-9, A-F and a-f.
            if ('0' <= chr && chr <= '9')
            {
                return true;
            }

            if ('A' <= chr && chr <= 'F')
            {
                return true;
            }

            if ('a' <= chr && chr <= 'f')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// バイト配列の文字列の QP エンコード 
        /// </summary>
        /// <param name="inArray">一次品バイト配列</param>
        /// <param name="offset">エンコードしたいバイト配列中の最初オフセット</param>
        /// <param name="length">エンコードするバイト配列の長さ</param>
        /// <returns>変換結果</returns>
        public override string EncodeFromBytes(byte[] inArray, int offset, int length)
        {
            byte b = 0;

            if (inArray == null)
            {
                throw new ArgumentNullException();
            }

            // バイト配列を QP (Quoted Printable) 文字列に変換する 
            StringBuilder strQP = new StringBuilder();

            // Offset and length are not checked, so a range past the array's end throws
            // IndexOutOfRangeException from the indexing below.
            for (int i = 0; i < length; i++)
            {
                b = inArray[offset + i];

                // 以下のいずれかに適合する場合はコードをそのまま出力
                // ・10進数 33 以上 126 以下 (但し 10進数 61 (=) は除く)
                // ・タブ、空白、CR、LF
                if (((0x21 <= b) && (b <= 0x7e) && (b != 0x3d)) ||
                    (b == 0x09) ||  // タブはそのまま
                    (b == 0x20) ||  // 空白はそのまま
                    (b == 0x0D) ||  // CR はそのまま
                    (b == 0x0A))    // 改行はそのまま
                {
                    // '=' is never copied, so every '=' in the result starts an escape, which
                    // WrapLines relies on.
                    strQP.Append(Convert.ToChar(b));	// そのまま出力
                }
                else
                {
                    // 適合しない場合は"="付きで出力
                    strQP.AppendFormat("={0:X2}", b);
                }
            }
            strQP.Replace("=\r\n", "=\n", 0, strQP.Length);		// ソフト改行を"="付きで出力
            // For bytes 41 0D 0A this turns "A\r\n" into "A\n"; a lone CR is left for WrapLines.
            strQP.Replace("\r\n", "\n", 0, strQP.Length);		// 改行"\r\n"を"\n"に変換

            if (strQP.Length > 0)									// ソフト改行対策
                strQP.Replace("=\r\n", "=\r", strQP.Length - 1, 1);

            // StringReader.ReadLine splits on CR, LF or CRLF, so every line of the result ends in
            // "\n", the last included.
            return WrapLines(strQP.ToString());
        }

        /// <summary>
        /// QP 文字列の各行を 75 文字ごとにソフト改行で折り返す
        /// </summary>
        /// <param name="strQP"> strQP は Quoted Printable　形式でエンコードされていること</param>
        /// <returns>折り返された文字列</returns>
        private string WrapLines(string strQP)
        {
            string strLine;                  	// 現在解析中の行
            int LineBgn;                        // 切り出し開始位置
            int LineEnd;                        // 切り出し終了位置
            string strResult;                   // 変換結果
            StringReader mem = new StringReader(strQP);
            StringBuilder MemOut = new StringBuilder();

            try
            {
                // 行の最後まで、ファイルを取得する
                while ((strLine = mem.ReadLine()) != null)
                {
                    LineBgn = 0;

                    // 75 文字ごとに行を分割
                    for (LineEnd = 75; LineEnd < strLine.Length; LineEnd += 75)
                    {
                        // "=XX" の途中で分割しないように調整
                        if (IsHex(strLine[LineEnd]) && IsHex(strLine[LineEnd - 1]) && strLine[LineEnd - 2] == '=')
                        {
                            // With LineEnd 75, an escape "=3D" at indexes 73 to 75 moves the cut
                            // to 73, so the escape starts the next piece and this piece holds 73
                            // characters.
                            LineEnd -= 2;
                        }
                        else if (strLine[LineEnd - 1] == '=')
                        {
                            // A '=' at index 74 with its two hex digits beyond the cut moves the
                            // cut to 74, keeping the whole escape together.
                            LineEnd -= 1;
                        }

                        MemOut.Append(strLine.Substring(LineBgn, LineEnd - LineBgn));
                        // Each output line holds at most 75 characters plus this '='. The next
                        // step of 75 counts from the adjusted cut.
                        MemOut.Append("=\n");		// ソフト改行
                        LineBgn = LineEnd;
                    }

                    // 残りを出力して LF を追加
                    MemOut.Append(strLine.Substring(LineBgn, strLine.Length - LineBgn));
                    // A line of exactly 75 characters never enters the loop and is written whole,
                    // and an empty line becomes just "\n".
                    MemOut.Append("\n");
                }
                strResult = MemOut.ToString();
            }
            finally
            {
                // Closes the reader even when the loop throws.
                mem.Close();
                mem = null;
                MemOut = null;
            }
            return strResult;
        }
    }
}
