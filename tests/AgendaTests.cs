using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PodosatTests
{
    public class AgendaTests
    {
        /// <summary>
        /// Many jobs start from a click on an icon (the agenda's .ics export, delete/edit/save of the
        /// shared controls, a payment's edit/delete). An image pack URI that names no embedded file
        /// makes its screen fail to load: every one named by the compiled XAML must be embedded.
        /// </summary>
        [Theory]
        [InlineData("PodosatAgenda", "images/export.png")]
        [InlineData("AlleVo", "images/delete.png")]
        public void IconsNamedByTheScreensAreEmbedded(string assemblyName, string expected)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            var keys = new HashSet<string>();
            var named = new HashSet<string>();
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assemblyName + ".g.resources")))
                foreach (DictionaryEntry entry in reader)
                {
                    string key = (string)entry.Key;
                    keys.Add(key);
                    if (!key.EndsWith(".baml"))
                        continue;
                    using (var stream = (System.IO.Stream)entry.Value)
                    using (var copy = new System.IO.MemoryStream())
                    {
                        stream.CopyTo(copy);
                        string baml = Encoding.UTF8.GetString(copy.ToArray());
                        foreach (Match match in Regex.Matches(baml, "/" + assemblyName + ";component/([\\w/.-]+\\.png)"))
                            named.Add(match.Groups[1].Value.ToLowerInvariant());
                    }
                }

            Assert.Contains(expected, named);
            foreach (string icon in named)
                Assert.True(keys.Contains(icon), assemblyName + " names " + icon + " but does not embed it");
        }
    }
}
