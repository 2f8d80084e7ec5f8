using System.Text;
using System.Text.RegularExpressions;
using TextInflate.Services.AutoText;
using Xunit;

namespace TextInflate.Tests
{
    public class ClipboardServiceTests
    {
        [Theory]
        [InlineData("<b>plain</b> text")]
        [InlineData("<b>日本語</b>のテキスト")]
        public void HtmlFormatOffsetsAreByteOffsetsOfItsParts(string fragment)
        {
            string text = ClipboardService.BuildHtmlClipboardFormat(fragment);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            int offset(string name) => int.Parse(Regex.Match(text, name + @":\s*(\d+)").Groups[1].Value);

            Assert.Equal("<!DOCTYPE", Encoding.UTF8.GetString(bytes, offset("StartHTML"), 9));
            Assert.Equal(fragment, Encoding.UTF8.GetString(bytes, offset("StartFragment"), offset("EndFragment") - offset("StartFragment")));
            Assert.Equal(bytes.Length, offset("EndHTML"));
        }
    }
}
