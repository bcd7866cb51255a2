/*
 * Checks the entity model both ways: each DbSet's scalar properties must appear as columns in the
 * SQL EF builds for it, and each store table, view and column in the embedded schema must be
 * created by 01_schema.sql.
 */
using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using P7DataCenter;
using Xunit;

namespace PodosatTests
{
    /// <summary>
    /// The embedded model (P7DataCenter Podosat7Model.edmx) against the entity classes and the schema script.
    /// No server is needed: EF builds the SQL of a query without running it.
    /// </summary>
    public class DataModelTests
    {
        [Fact]
        public void EveryDbSetMapsEveryScalarPropertyOfItsClass()
        {
            // Turning off the initializer keeps the context from touching or creating a database
            // when it is built.
            Database.SetInitializer<Podosat7Entities>(null);
            var sets = typeof(Podosat7Entities).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)).ToList();
            Assert.NotEmpty(sets);
            using (var context = new Podosat7Entities())
            {
                foreach (var set in sets)
                {
                    // ToString on a DbSet yields the SELECT that EF would send, with each mapped
                    // column aliased as [Name].
                    string sql = set.GetValue(context).ToString();
                    // Only value types, strings and byte arrays count, because navigation and
                    // collection properties have no column.
                    foreach (var prop in set.PropertyType.GetGenericArguments()[0].GetProperties()
                        .Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string) || p.PropertyType == typeof(byte[])))
                        Assert.True(sql.Contains("AS [" + prop.Name + "]"), set.Name + "." + prop.Name + " is not in the model");
                }
            }
        }

        [Fact]
        public void SchemaScriptCreatesEveryStoreTableViewAndColumn()
        {
            XDocument ssdl;
            using (Stream s = typeof(Podosat7Entities).Assembly.GetManifestResourceStream("Podosat7Model.ssdl"))
                ssdl = XDocument.Load(s);
            XNamespace ns = ssdl.Root.Name.Namespace;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the output folder to the folder holding Podosat7.slnx.
            while (!File.Exists(Path.Combine(dir, "Podosat7.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            // Splitting on lines that hold only GO gives one block per batch, so each CREATE is
            // checked on its own.
            string[] blocks = Regex.Split(File.ReadAllText(Path.Combine(dir, "P7DataCenter", "sql", "01_schema.sql")), @"^GO\s*$", RegexOptions.Multiline);
            var types = ssdl.Root.Elements(ns + "EntityType").ToDictionary(e => (string)e.Attribute("Name"));
            foreach (XElement set in ssdl.Descendants(ns + "EntitySet"))
            {
                string table = (string)set.Attribute("Table") ?? (string)set.Attribute("Name");
                // The trailing word boundary keeps a table Patient from matching a block that
                // creates Patients; SingleOrDefault throws if two blocks create the same name.
                string block = blocks.SingleOrDefault(b => Regex.IsMatch(b, @"CREATE\s+(TABLE|VIEW)\s+(dbo\.)?" + table + @"\b", RegexOptions.IgnoreCase));
                Assert.True(block != null, table + " is not created by 01_schema.sql");
                // A view's columns are those of its SELECT list, before FROM.
                int from = block.IndexOf("\nFROM ", StringComparison.OrdinalIgnoreCase);
                string columns = from < 0 ? block : block.Substring(0, from);
                // The EntityType attribute is namespace-qualified, so only the part after the last
                // dot is looked up among the store types.
                foreach (XElement prop in types[((string)set.Attribute("EntityType")).Split('.').Last()].Elements(ns + "Property"))
                    Assert.True(Regex.IsMatch(columns, @"\b" + (string)prop.Attribute("Name") + @"\b", RegexOptions.IgnoreCase),
                        table + "." + (string)prop.Attribute("Name") + " is not created by 01_schema.sql");
            }
        }
    }
}
