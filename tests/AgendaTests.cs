using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using Xunit;

namespace PodosatTests
{
    public class AgendaTests
    {
        /// <summary>
        /// The .ics export starts from a click on imgPrint, which an Image can only take once its
        /// Source resolves: the compiled agenda names the icon and the assembly carries it.
        /// </summary>
        [Fact]
        public void AgendaExportIconIsNamedAndEmbedded()
        {
            Assembly agenda = Assembly.Load("PodosatAgenda");
            var entries = new Hashtable();
            using (var reader = new ResourceReader(agenda.GetManifestResourceStream("PodosatAgenda.g.resources")))
                foreach (DictionaryEntry entry in reader)
                    using (var stream = (Stream)entry.Value)
                    using (var copy = new MemoryStream())
                    {
                        stream.CopyTo(copy);
                        entries[entry.Key] = copy.ToArray();
                    }

            Assert.True(entries.ContainsKey("images/export.png"));
            Assert.Equal(0x89, ((byte[])entries["images/export.png"])[0]);
            string baml = Encoding.UTF8.GetString((byte[])entries["src/ucagenda.baml"]);
            Assert.Contains("/PodosatAgenda;component/Images/export.png", baml);
        }
    }
}
