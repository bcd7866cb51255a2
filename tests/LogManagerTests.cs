/*
 * Tests the log manager's language setting and its error logging through their public calls.
 */
using System;
using System.IO;
using PodosatLogManager;
using Xunit;

namespace PodosatTests
{
    public class LogManagerTests
    {
        [Fact]
        public void LoginLanguageWrittenIsReadBack()
        {
            // Writing two different codes in turn proves that the read follows the last write
            // rather than returning a fixed value.
            LogManager.WriteCurrentLanguage("DE");
            Assert.Equal("DE", LogManager.ReadCurrentLanguage());
            LogManager.WriteCurrentLanguage("FR");
            Assert.Equal("FR", LogManager.ReadCurrentLanguage());
        }

        [Fact]
        public void LoggedErrorLandsInTheLogFile()
        {
            // A fresh GUID keeps entries from an earlier run from passing the check.
            string marker = Guid.NewGuid().ToString();
            new InvalidOperationException(marker).ParseError("LogManagerTests", false);
            string log = File.ReadAllText(LogManager.LogFile);
            Assert.Contains(marker, log);
            Assert.Contains("LogManagerTests", log);
        }
    }
}
