/*
 * Reads and writes the Windows clipboard through native calls, storing text as UTF-16 with a
 * trailing null and, on request, an extra HTML Format entry. Writers open the clipboard, empty it,
 * hand global memory blocks to SetClipboardData and close it again. Readers open it, lock the
 * CF_UNICODETEXT handle, copy the data out, unlock and close. ClearClipboard does not open the
 * clipboard itself, so SetClipboardItems, setClipboardText and the exit handler call it only
 * between openClipboard and closeClipboard. CopyToClipboard can also register a process-exit
 * handler that empties the clipboard if it still holds the copied text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Color = System.Drawing.Color;

namespace TextInflate.Services.AutoText
{
    /// <summary>
    /// クリップボード操作クラスです。
    /// </summary>
    public class ClipboardService
    {
        // クリップボードデータ形式と取得するメモリを識別する値。
        private const uint CF_UNICODETEXT = 13;

        /// <summary>
        /// Returns the native EmptyClipboard result, which fails unless this process has the
        /// clipboard open, so callers open it first.
        /// </summary>
        public static bool ClearClipboard()
        {
            System.Console.WriteLine("Clipboard > EMPTY");
            return NativeMethods.EmptyClipboard();
        }

        /// <summary>
        /// Writes every entry as its own format during one open/close, after emptying the clipboard
        /// so earlier formats do not linger. Returns true once the clipboard was opened, whatever
        /// the per-entry calls returned.
        /// </summary>
        public static bool SetClipboardItems(ReadOnlyCollection<ClipboardEntry> contents)
        {
            if (openClipboard())
            {
                ClearClipboard();
                foreach (ClipboardEntry content in contents)
                {
                    // 0x0002 is GMEM_MOVEABLE and 0x2000 GMEM_DDESHARE. The block is sized by
                    // content.size while the copy uses the array length, so size must be at least
                    // that length.
                    nint hMemGlobal = NativeMethods.GlobalAlloc(0x0002 | 0x2000, content.size);
                    nint hMem = NativeMethods.GlobalLock(hMemGlobal);
                    // A zero-size entry is still allocated and set, with nothing copied into it.
                    if (0 < content.size)
                    {
                        Marshal.Copy(content.content, 0, hMem, content.content.GetLength(0));
                    }
                    NativeMethods.GlobalUnlock(hMemGlobal);
                    // Once SetClipboardData accepts the block, the system owns it, so it is not
                    // freed here.
                    NativeMethods.SetClipboardData(content.format, hMemGlobal);
                }
                closeClipboard();
                return true;
            }
            return false;
        }

        /// <summary>
        /// クリップボードデータを取得します。
        /// </summary>
        /// <returns>クリップボードデータ。</returns>
        public static byte[] GetClipboardData()
        {
            // An empty array stands for both an unopenable clipboard and a clipboard with no text.
            if (openClipboard() == false)
                return new byte[] {};

            nint hData = NativeMethods.GetClipboardData(CF_UNICODETEXT);
            if (hData == IntPtr.Zero)
            {
                closeClipboard();
                return new byte[] {};
            }
            // GlobalSize reports the block size, which can exceed the data, and the bytes include
            // the null terminator. For "ab" that is at least 6 bytes.
            nuint dataSize = NativeMethods.GlobalSize(hData);
            nint pDataMemory = NativeMethods.GlobalLock(hData);
            byte[] data = new byte[(int)dataSize];
            Marshal.Copy(pDataMemory, data, 0, (int)dataSize);
            NativeMethods.GlobalUnlock(hData);

            closeClipboard();

            return data;
        }

        public static bool setClipboardText(string text)
        {
            bool placed = false;
            try
            {
                // Appending the null before encoding makes the UTF-16 data end in two zero bytes,
                // so "ab" becomes 6 bytes.
                text += "\0";
                byte[] data = Encoding.Unicode.GetBytes(text);
                // SetClipboardData needs movable global memory (GMEM_MOVEABLE). The block is freed
                // here only when the clipboard cannot be opened.
                nint ptr = NativeMethods.GlobalAlloc(0x0002, (nuint)data.Length);
                Marshal.Copy(data, 0, NativeMethods.GlobalLock(ptr), data.Length);
                NativeMethods.GlobalUnlock(ptr);

                if (openClipboard())
                {
                    ClearClipboard();
                    placed = NativeMethods.SetClipboardData(CF_UNICODETEXT, ptr) != IntPtr.Zero;
                    closeClipboard();
                }
                else
                {
                    NativeMethods.GlobalFree(ptr);
                }
            }
            catch
            {
                ;
            }
            // Reports false when the clipboard could not be opened, the text was not set, or an
            // exception was swallowed.
            return placed;
        }

        /// <summary>
        /// クリップボードを開く。
        /// </summary>
        /// <returns>クリップボードを開いたかどうか。</returns>
        public static bool openClipboard()
        {
            // Passing IntPtr.Zero ties the open clipboard to the current task rather than to a
            // window.
            return NativeMethods.OpenClipboard(IntPtr.Zero);
        }

        /// <summary>
        /// クリップボードを閉じる。
        /// </summary>
        /// <returns>クリップボードを閉じれたかどうか。</returns>
        public static bool closeClipboard()
        {
            return NativeMethods.CloseClipboard();
        }

        /// <summary>
        /// Always sets the UTF-16 text, and adds HTML built from the same value when richtext is
        /// true.
        /// </summary>
        public static void CopyToClipboard(string value, bool preserveAfterExit, bool richtext = false)
        {
            var contents = new List<ClipboardEntry> { new ClipboardEntry(CF_UNICODETEXT, Encoding.Unicode.GetBytes(value + "\0")) };
            if (richtext)
            {
                // The HTML format is the UTF-8 text whose offsets BuildHtmlClipboardFormat counts.
                contents.Add(new ClipboardEntry(NativeMethods.RegisterClipboardFormat("HTML Format"), Encoding.UTF8.GetBytes(BuildHtmlClipboardFormat(value) + "\0")));
            }
            SetClipboardItems(contents.AsReadOnly());
            if (preserveAfterExit == false)
            {
                // What this call put there is taken off at exit, unless something else was copied
                // since.
                AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
                {
                    // GetClipboardText opens and closes the clipboard itself, so it is reopened
                    // here before clearing. Each call with preserveAfterExit false subscribes
                    // another handler.
                    if (GetClipboardText() == value && openClipboard())
                    {
                        ClearClipboard();
                        closeClipboard();
                    }
                };
            }
        }

        /// <summary>Build an HTML clipboard format string</summary>
        /// <param name="htmlString">html string to be wrapped</param>
        public static string BuildHtmlClipboardFormat(string htmlString)
        {
            // Builds the header with placeholders, appends the wrapper and the fragment, and
            // records UTF-8 byte offsets along the way. The header alone is 165 bytes, so
            // StartHTML becomes "     165". A fragment "é" is 2 bytes, so EndFragment is
            // StartFragment + 2.
            StringBuilder dataString = new StringBuilder();
            // Each placeholder is 8 characters, as wide as the text LenToStrw puts in its place, so
            // offsets measured before replacement still hold in the final text.
            const string Header = "Format:HTML Format\r\nVersion:1.0\r\nStartHTML:[%_L_1%]\r\nEndHTML:[%_L_2%]\r\nStartFragment:[%_L_3%]\r\nEndFragment:[%_L_4%]\r\nStartSelection:[%_L_3%]\r\nEndSelection:[%_L_3%]\r\n";
            const string StartFragment = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">\r\n<HTML><HEAD><TITLE>sgsgd</TITLE></HEAD><BODY><!--StartFragment-->";
            const string EndFragment = "<!--EndFragment--></BODY></HTML>";

            dataString.Append(Header);

            // Offsets count the bytes of the UTF-8 text, as the clipboard HTML format specifies.
            int iStartHTML = Encoding.UTF8.GetByteCount(dataString.ToString());
            dataString.Append(StartFragment);

            int iStartFragment = Encoding.UTF8.GetByteCount(dataString.ToString());
            dataString.Append(htmlString);

            int iEndFragment = Encoding.UTF8.GetByteCount(dataString.ToString());
            dataString.Append(EndFragment);

            int iEndHTML = Encoding.UTF8.GetByteCount(dataString.ToString());
            dataString.Replace("[%_L_1%]", LenToStrw(iStartHTML));
            dataString.Replace("[%_L_2%]", LenToStrw(iEndHTML));
            // StartFragment, StartSelection and EndSelection all share the [%_L_3%] placeholder,
            // so all three get the fragment start offset.
            dataString.Replace("[%_L_3%]", LenToStrw(iStartFragment));
            dataString.Replace("[%_L_4%]", LenToStrw(iEndFragment));

            return dataString.ToString();
        }

        private static string LenToStrw(int num)
        {
            // Right-aligns the number in 8 characters padded with spaces. Offsets hold only while
            // they have at most 8 digits; a longer number would widen the text and shift every
            // later offset.
            return string.Format("{0,8}", num);
        }

        /// <summary>
        /// Returns null when the clipboard cannot be opened, holds no text, or cannot be locked.
        /// The text stops at the first null character.
        /// </summary>
        internal static string GetClipboardText()
        {
            if (openClipboard() == false)
                return null;

            string result = null;
            nint hData = NativeMethods.GetClipboardData(CF_UNICODETEXT);
            if (hData != IntPtr.Zero)
            {
                nint pData = NativeMethods.GlobalLock(hData);
                if (pData != IntPtr.Zero)
                {
                    result = Marshal.PtrToStringUni(pData);
                    NativeMethods.GlobalUnlock(hData);
                }
            }

            closeClipboard();

            return result;
        }
    }
}
