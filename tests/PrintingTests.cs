using SelsaTo.Core;
using TXTextControl;
using Xunit;

namespace PodosatTests
{
    /// <summary>
    /// Letter designer (SelsaTo): the file extension chooses the format a letter is opened and saved in.
    /// </summary>
    public class PrintingTests
    {
        // One case per path: a listed extension in any case, ".htm" read as ".html", an unknown one.
        [Theory]
        [InlineData(".DOC", StreamType.MSWord)]
        [InlineData(".htm", StreamType.HTMLFormat)]
        [InlineData(".xyz", StreamType.WordprocessingML)]
        public void ExtensionChoosesTheFormat(string extension, StreamType expected)
        {
            Assert.Equal(expected, extension.ToTxStreamType());
        }

        [Fact]
        public void FormatGivesItsExtensionAndFilter()
        {
            Assert.Equal(".rtf", StreamType.RichTextFormat.ToExtension());
            Assert.Equal("Adobe PDF (*.pdf)|*.pdf", StreamType.AdobePDF.ToFilterString());
        }
    }
}
