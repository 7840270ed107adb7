using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Resources;
using Xunit;

namespace Torronix.Tests
{
    /// <summary>
    /// WPF cannot load on Linux, so these tests read the built Torronix.exe (copied beside them by the
    /// project reference) for its embedded resources and metadata and never touch a WPF type.
    /// </summary>
    public class ProgramTests
    {
        static readonly string ExePath = Path.Combine(AppContext.BaseDirectory, "Torronix.exe");
        static readonly Assembly Exe = Assembly.LoadFrom(ExePath);

        [Fact]
        public void StartupPageIsCompiledIntoTheProgram()
        {
            // App.xaml's StartupUri is MainWindow.xaml, which the build compiles to mainwindow.baml.
            using (var reader = new ResourceReader(Exe.GetManifestResourceStream("Torronix.g.resources")))
            {
                var keys = reader.GetEnumerator();
                bool found = false;
                while (keys.MoveNext()) found |= (string)keys.Key == "mainwindow.baml";
                Assert.True(found);
            }
        }

        [Fact]
        public void CatalogueEndsWithEmptyLineAsTheSearchReadsIt()
        {
            using (var sr = new StreamReader(Exe.GetManifestResourceStream("Torronix.programms.txt")))
            {
                // The search's loop numbers each line from 1 by its slot, stops at an empty line and
                // throws if the stream ends first.
                string line;
                int programs = 0;
                while ((line = sr.ReadLine()) != "")
                {
                    Assert.NotNull(line);
                    programs++;
                }
                // Slots 1 to 3999 of the search's array of 4000 hold the programs.
                Assert.InRange(programs, 1, 4000 - 1);
            }
        }

        [Fact]
        public void AboutTextOfTheVendorIsEmbedded()
        {
            int vendorId;
            using (var pe = new PEReader(File.OpenRead(ExePath)))
            {
                MetadataReader md = pe.GetMetadataReader();
                TypeDefinition mainWindow = md.TypeDefinitions.Select(md.GetTypeDefinition)
                    .Single(t => md.GetString(t.Name) == "MainWindow" && md.GetString(t.Namespace) == "Torronix");
                FieldDefinition field = mainWindow.GetFields().Select(md.GetFieldDefinition)
                    .Single(f => md.GetString(f.Name) == "VendorID");
                vendorId = md.GetBlobReader(md.GetConstant(field.GetDefaultValue()).Value).ReadInt32();
            }

            Stream text = Exe.GetManifestResourceStream("Torronix.about" + vendorId + ".txt");
            Assert.NotNull(text);
            using (var sr = new StreamReader(text))
                Assert.Contains(sr.ReadToEnd().Split('\n'), l => l.Trim() != "");
        }
    }
}
