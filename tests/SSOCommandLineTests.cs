/*
 * Drives the SSOCommandLine program through its entry point, one command argument per run, against
 * a temporary store. The commands cover export, import, binary export, binary import, delete,
 * print and binary print. Each test checks the exit code, the files written to the current folder
 * and the console text. Run clears the cache before and after, so each call acts as a separate
 * process and the test's own Load calls read the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Samples;
using SSOBaseFunctionality;
using SSOCommandLine;
using Xunit;

namespace Security.Tests
{
    public class SSOCommandLineTests : StoreTest
    {
        /// <summary>
        /// Holds the console text of the latest Run for the assertions that follow it.
        /// </summary>
        private string output;

        /// <summary>
        /// Runs Program's Main as a separate run would: with an empty cache and the console captured.
        /// </summary>
        private int Run(string argument)
        {
            ConfigCache.Instance.ClearCache();
            TextWriter oldOut = Console.Out;
            StringWriter captured = new StringWriter();
            try
            {
                Console.SetOut(captured);
                MethodInfo main = typeof(SSOCommandlineItem).Assembly.EntryPoint;
                // Reflection wraps any exception thrown by Main in a TargetInvocationException,
                // which one test relies on.
                return (int)main.Invoke(null, new object[] { new string[] { argument } });
            }
            finally
            {
                Console.SetOut(oldOut);
                output = captured.ToString();
                ConfigCache.Instance.ClearCache();
            }
        }

        private static void SaveConnection(string database)
        {
            SampleConnectionData connection = new SampleConnectionData("Conn");
            connection.Database = database;
            connection.CreateApplication();
            connection.Save(true);
        }

        private static void SaveComplex()
        {
            SampleMoreComplexClass complex = new SampleMoreComplexClass("Complex");
            complex.StringList.Add("first");
            complex.hashList.Add("key", "value");
            complex.CreateApplication(true);
            complex.Save(true);
        }

        [Fact]
        public void ExportWritesTheXmlFile()
        {
            SaveConnection("Master");
            // An existing Conn.xml holding "old" shows that export replaces the file rather than
            // failing on it.
            File.WriteAllText("Conn.xml", "old");
            Assert.Equal(0, Run("E:Conn"));
            Assert.Contains("<PropertyValue xsi:type=\"xsd:string\">Master</PropertyValue>", File.ReadAllText("Conn.xml"));
        }

        [Fact]
        public void ImportOverwritesAnExistingApplication()
        {
            SaveConnection("Master");
            Run("E:Conn");
            // The edited copy is saved under a different file name, yet the import changes "Conn".
            // The application name therefore comes from the file's contents, not from its name.
            File.WriteAllText("Changed.xml", File.ReadAllText("Conn.xml").Replace(">Master<", ">Changed<"));
            Assert.Equal(0, Run("I:Changed.xml"));
            Assert.Contains("Existing Application configuration overwritten.", output);

            SampleConnectionData loaded = new SampleConnectionData();
            loaded.Load("Conn", true);
            Assert.Equal("Changed", loaded.Database);
        }

        [Fact]
        public void BinaryExportWritesTheBinSSOFile()
        {
            SaveComplex();
            Assert.Equal(0, Run("BE:Complex"));
            Assert.True(new FileInfo("Complex.binSSO").Length > 0);
        }

        [Fact]
        public void BinaryImportCreatesTheApplicationFromTheFileName()
        {
            SaveComplex();
            Run("BE:Complex");
            // The application is deleted first, so the binary import below has to create it,
            // naming it "Complex" from the file "Complex.binSSO".
            Run("D:Complex");
            Assert.Equal(0, Run("BI:Complex.binSSO"));
            Assert.Contains("The Application was created successfull.", output);

            SampleMoreComplexClass loaded = new SampleMoreComplexClass();
            loaded.Load("Complex", true);
            Assert.Equal("first", loaded.StringList[0]);
            Assert.Equal("value", loaded.hashList["key"]);
        }

        [Fact]
        public void DeleteRemovesTheApplication()
        {
            SaveConnection("Master");
            Assert.Equal(0, Run("D:Conn"));
            Assert.Contains("Deletion succesfull.", output);
            // Printing the deleted application fails with exit code 1.
            Assert.Equal(1, Run("P:Conn"));
        }

        [Fact]
        public void PrintShowsTheStoredXmlProperties()
        {
            SaveConnection("Master");
            Assert.Equal(0, Run("P:Conn"));
            Assert.Contains("Property Name :Database, Property value :Master", output);
        }

        [Fact]
        public void BinaryPrintShowsTheStoredBinaryProperties()
        {
            SaveComplex();
            Assert.Equal(0, Run("BP:Complex"));
            Assert.Contains("Property Name :SSO_ApplicationSettingName, Property value :Complex", output);
        }

        [Fact]
        public void BinaryDataOfOtherTypesIsNotBuilt()
        {
            List<SSOConfigItemProperty> data = new List<SSOConfigItemProperty>();
            // Version is not a primitive, String, Hashtable or SSOConfigItemProperty type, so
            // SSOPropertyBinder rejects it unless it is passed in as a property type.
            data.Add(new SSOConfigItemProperty { PropertyName = "Value", PropertyValue = new Version(1, 0) });
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, data);
            // The file holds the BinaryFormatter bytes as Base64 text.
            File.WriteAllText("Other.binSSO", Convert.ToBase64String(stream.ToArray()));
            // The import still succeeds, which shows that binary import stores the payload without
            // building its objects.
            Assert.Equal(0, Run("BI:Other.binSSO"));

            // Printing has to build the objects, so the binder's SerializationException surfaces,
            // wrapped by the reflective call.
            TargetInvocationException printing = Assert.Throws<TargetInvocationException>(() => Run("BP:Other"));
            Assert.IsType<SerializationException>(printing.InnerException);
            // Load lets the SerializationException escape instead of returning false.
            Assert.Throws<SerializationException>(() => new SampleMoreComplexClass().Load("Other"));
        }

        [Fact]
        public void ErrorPaths()
        {
            // Deleting an application that was never created reports it but still exits with 0.
            Assert.Equal(0, Run("D:Never created"));
            Assert.Contains("Application did not exist.", output);

            Assert.Equal(1, Run("P:Never created"));
            Assert.Contains("Print failure.", output);

            // An XML property list with no properties carries no application name, so the import
            // is refused with exit code 1.
            File.WriteAllText("Unnamed.xml", "<ArrayOfSSOConfigItemProperty />");
            Assert.Equal(1, Run("I:Unnamed.xml"));
            Assert.Contains("Not a valid Application name.", output);

            // An unknown command prints the program's usage banner and exits with 1.
            Assert.Equal(1, Run("X:Conn"));
            Assert.Contains("SSO Configuration Commandline importer.", output);
        }
    }
}
