/*
 * Runs a console tool that imports, exports, deletes or prints the configuration of a named SSO
 * application, picking one operation from a single prefixed command-line argument.
 * ParseCommandLine must run first: it fills the static fields argumentCheck, ssoAction and
 * targetName, which Main then reads to choose a branch of its switch. Each branch builds an
 * SSOConfigItem subclass for the application and calls its create, save, load or delete method.
 * SSOCommandlineItem handles the XML forms and SSOComplexCommandlineItem the binary ones, since it
 * turns SSO_UseXmlSerialization off. Every path leaves 0 or 1 in returnValue, and Main returns
 * that as the process exit code.
 */
using System;
using System.Text;
using System.IO;

using SSOBaseFunctionality;

using System.Xml;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SSOCommandLine
{
    internal class Program
    {
        /// <summary>
        /// Set to true only when ParseCommandLine recognises a prefix; while it is false, Main
        /// prints the help text and exits with 1.
        /// </summary>
        static bool argumentCheck = false;
        /// <summary>
        /// The operation chosen by ParseCommandLine; Action.Nothing is its value until a prefix
        /// matches.
        /// </summary>
        static Action ssoAction = Action.Nothing;
        /// <summary>
        /// Text after the prefix with double quotes removed: a file path for I: and BI:, an
        /// application name for the other actions.
        /// </summary>
        static string targetName;
        /// <summary>
        /// Becomes the exit code; each switch branch sets it to 0 on success or 1 on failure, and
        /// the help path sets it to 1.
        /// </summary>
        static int returnValue;

        /// <summary>
        /// Parses the arguments and runs the chosen action, reporting progress on the console.
        /// Failures inside the SSO item are not thrown from here; the item keeps the last error,
        /// ThrowLastException is called inside a try, and only the caught message is printed.
        /// </summary>
        static int Main(string[] args)
        {
            Console.WriteLine("");
            Console.WriteLine("SSOCommandLine Start.");
            // Has to run before the switch, because the switch reads only the static fields this
            // call sets.
            ParseCommandLine(args);
            if (argumentCheck)
            {
                Console.WriteLine("ArgumentCheck successfull.");
                Console.WriteLine("  Action = " + ssoAction.ToString());
                Console.WriteLine("  Target = " + targetName);
                switch (ssoAction)
                {
                    // Reads the XML file to find the application name, creates the application,
                    // then stores the whole document text as its configuration. Any exception
                    // anywhere in this branch, including a failed cast of the name value, lands in
                    // the single catch below and is reported as an XML parsing error.
                    case Action.Import:
                        {
                            Console.WriteLine("    Loading XML Configuration.");
                            try
                            {
                                String ApplicationNameToRequest = String.Empty;
                                XmlDocument XMLDocument = new XmlDocument();
                                // With no resolver, loading the document does not fetch external
                                // DTDs or entities that the file refers to.
                                XMLDocument.XmlResolver = null;
                                XMLDocument.Load(targetName);
                                XmlSerializer serializer = new XmlSerializer(typeof(List<SSOConfigItemProperty>));
                                // The document's text is re-encoded to UTF-8 bytes so that
                                // XmlSerializer can read it as a list of SSOConfigItemProperty.
                                MemoryStream memStream = new MemoryStream(Helpers.StringToUTF8ByteArray(XMLDocument.InnerXml));
                                List<SSOConfigItemProperty> properties = (List<SSOConfigItemProperty>)serializer.Deserialize(memStream);
                                // Stops at the first property named SSO_ApplicationSettingName;
                                // any later property with the same name is ignored.
                                foreach (SSOConfigItemProperty property in properties)
                                {
                                    if (property.PropertyName == "SSO_ApplicationSettingName")
                                    {
                                        ApplicationNameToRequest = (String)property.PropertyValue;
                                        Console.WriteLine("    Application name set to " + ApplicationNameToRequest + ".");
                                        break;
                                    }
                                }
                                // Stays empty when no property carries the name, and then nothing
                                // is created or saved.
                                if (ApplicationNameToRequest != String.Empty)
                                {
                                    SSOCommandlineItem Item = new SSOCommandlineItem(ApplicationNameToRequest);
                                    Console.WriteLine("    Creating application.");
                                    // A false result does not end the import. The else branch
                                    // below still saves the configuration and reports that an
                                    // existing application was overwritten.
                                    if (Item.CreateApplication())
                                    {
                                        Console.WriteLine("    The Application was created successfull.");
                                        // Saves the raw InnerXml, not the parsed list; the list
                                        // was read only to find the application name.
                                        if (Item.SaveConfiguration(XMLDocument.InnerXml))
                                        {
                                            Console.WriteLine("    Configuration data stored successfull.");
                                            returnValue = 0;
                                        }
                                        else
                                        {
                                            Console.WriteLine("    Import failure.");
                                            try
                                            {
                                                Item.ThrowLastException();
                                            }
                                            catch (Exception ex)
                                            {
                                                Console.WriteLine("    " + ex.Message);
                                            }
                                            returnValue = 1;
                                        }
                                    }
                                    else
                                    {
                                        // The save is tried anyway, so importing a file again
                                        // replaces the stored configuration instead of failing.
                                        Console.WriteLine("    Application was not created.");
                                        if (Item.SaveConfiguration(XMLDocument.InnerXml))
                                        {
                                            Console.WriteLine("    Existing Application configuration overwritten.");
                                            returnValue = 0;
                                        }
                                        else
                                        {
                                            Console.WriteLine("    Import failure.");
                                            try
                                            {
                                                Item.ThrowLastException();
                                            }
                                            catch (Exception ex)
                                            {
                                                Console.WriteLine("    " + ex.Message);
                                            }
                                            returnValue = 1;
                                        }
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("    Not a valid Application name.");
                                    returnValue = 1;
                                }

                            }
                            catch (Exception ex)
                            {
                                // The message says XML parsing, but errors raised by
                                // CreateApplication or SaveConfiguration inside the try also end
                                // up here.
                                Console.WriteLine("    XML Parsing error :" + ex.Message);
                                returnValue = 1;
                            }
                        }
                        break;
                    // The application name comes from the file name and not from the file's
                    // content, and nothing in this branch catches exceptions from reading the
                    // file.
                    case Action.BinaryImport:
                        {
                            // For example, "C:\cfg\MyApp.binSSO" gives "MyApp", the same name that
                            // BE:MyApp writes its output under.
                            String ApplicationNameToRequest = Path.GetFileNameWithoutExtension(targetName);
                            // The file's text is passed to SaveConfiguration as read; it is not
                            // decoded or parsed here.
                            String BinData = Helpers.ReadStringFromFile(targetName);
                            SSOComplexCommandlineItem Item = new SSOComplexCommandlineItem(ApplicationNameToRequest);
                            Console.WriteLine("    Creating application.");
                            // Works like the XML import: if creation returns false, the save still
                            // runs as an overwrite.
                            if (Item.CreateApplication())
                            {
                                Console.WriteLine("    The Application was created successfull.");
                                if (Item.SaveConfiguration(BinData))
                                {
                                    Console.WriteLine("    Configuration data stored successfull.");
                                    returnValue = 0;
                                }
                                else
                                {
                                    Console.WriteLine("    Import failure.");
                                    try
                                    {
                                        Item.ThrowLastException();
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("    " + ex.Message);
                                    }
                                    returnValue = 1;
                                }
                            }
                            else
                            {
                                Console.WriteLine("    Application was not created.");
                                if (Item.SaveConfiguration(BinData))
                                {
                                    Console.WriteLine("    Existing Application configuration overwritten.");
                                    returnValue = 0;
                                }
                                else
                                {
                                    Console.WriteLine("    Import failure.");
                                    try
                                    {
                                        Item.ThrowLastException();
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("    " + ex.Message);
                                    }
                                    returnValue = 1;
                                }
                            }
                        }
                        break;
                    // Writes the application's stored XML configuration to "<name>.xml", a path
                    // relative to the current directory.
                    case Action.Export:
                        {
                            String FileName = targetName + ".xml";
                            Console.WriteLine("    Retrieving Configuration information.");
                            SSOCommandlineItem Item = new SSOCommandlineItem(targetName);
                            // A null result is the only failure signal here; the error itself is
                            // shown through ThrowLastException.
                            String Configuration = Item.LoadConfiguration();
                            if (Configuration != null)
                            {
                                // Any existing file of that name is deleted before the
                                // configuration text is written.
                                if (File.Exists(FileName))
                                {
                                    Console.WriteLine("    Overwriting existing file.");
                                    File.Delete(FileName);
                                }
                                Console.WriteLine("    Saving configuration information to XML file.");
                                Helpers.SaveStringToFile(FileName, Configuration);
                                Console.WriteLine("    Saving configuration finished.");
                                returnValue = 0;
                            }
                            else
                            {
                                Console.WriteLine("    Export failure.");
                                try
                                {
                                    Item.ThrowLastException();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("    " + ex.Message);
                                }
                                returnValue = 1;
                            }
                        }
                        break;
                    // Same flow as Export, but it uses the non-XML item and the ".binSSO"
                    // extension, so the output can be fed straight back to BI:.
                    case Action.BinaryExport:
                        {
                            String FileName = targetName + ".binSSO";
                            Console.WriteLine("    Retrieving Configuration information.");
                            SSOComplexCommandlineItem Item = new SSOComplexCommandlineItem(targetName);
                            String Configuration = Item.LoadConfiguration();
                            if (Configuration != null)
                            {
                                if (File.Exists(FileName))
                                {
                                    Console.WriteLine("    Overwriting existing file.");
                                    File.Delete(FileName);
                                }
                                Console.WriteLine("    Saving configuration information to Binary file.");
                                // The loaded string is written as text; BinaryPrint decodes that
                                // string from Base64.
                                Helpers.SaveStringToFile(FileName, Configuration);
                                Console.WriteLine("    Saving configuration finished.");
                                returnValue = 0;
                            }
                            else
                            {
                                Console.WriteLine("    Export failure.");
                                try
                                {
                                    Item.ThrowLastException();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("    " + ex.Message);
                                }
                                returnValue = 1;
                            }
                        }
                        break;
                    // Deleting an application that does not exist still counts as success (exit
                    // code 0), so running the delete twice does not fail.
                    case Action.Delete:
                        {
                            Console.WriteLine("    Deleting Configuration information.");
                            SSOCommandlineItem Item = new SSOCommandlineItem(targetName);
                            if (Item.DeleteApplication())
                            {
                                Console.WriteLine("    Deletion succesfull.");
                                returnValue = 0;
                            }
                            else
                            {
                                // Checks the kind of the stored error, so only this one error type
                                // is treated as harmless.
                                if (Item.LastKnownException() == SSOErrorTypes.ApplicationDoesNotExist)
                                {
                                    Console.WriteLine("    Application did not exist.");
                                    returnValue = 0;
                                }
                                else
                                {
                                    Console.WriteLine("    Deletion failure.");
                                    try
                                    {
                                        Item.ThrowLastException();
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("    " + ex.Message);
                                    }
                                    returnValue = 1;
                                }
                            }
                        }
                        break;
                    // Loads the XML configuration and prints one line per property between dashed
                    // rules. Deserialization sits outside any try, so malformed stored XML is not
                    // caught in this branch.
                    case Action.Print:
                        {
                            Console.WriteLine("    Printing Configuration information.");
                            SSOCommandlineItem Item = new SSOCommandlineItem(targetName);
                            String Configuration = Item.LoadConfiguration();
                            if (Configuration != null)
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(List<SSOConfigItemProperty>));
                                MemoryStream memStream = new MemoryStream(Helpers.StringToUTF8ByteArray(Configuration));
                                List<SSOConfigItemProperty> properties = (List<SSOConfigItemProperty>)serializer.Deserialize(memStream);
                                Console.WriteLine("    -------------------------------------------------");
                                foreach (SSOConfigItemProperty property in properties)
                                {
                                    // Each property has its own try, so one property that fails to
                                    // print, for example one whose value is null, does not stop
                                    // the others from printing.
                                    try
                                    {
                                        Console.WriteLine(String.Format("    Property Name :{0}, Property value :{1}", property.PropertyName, property.PropertyValue.ToString()));
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("    Error printing property Name :{0}, error was {1}.", property.PropertyName, ex.Message);
                                    }
                                }
                                Console.WriteLine("    -------------------------------------------------");
                                returnValue = 0;
                            }
                            else
                            {
                                Console.WriteLine("    Print failure.");
                                try
                                {
                                    Item.ThrowLastException();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("    " + ex.Message);
                                }
                                returnValue = 1;
                            }
                        }
                        break;
                    // Reads the stored configuration as Base64 text, decodes it to bytes, and
                    // rebuilds the property list with BinaryFormatter before printing it like
                    // Print does.
                    case Action.BinaryPrint:
                        {
                            Console.WriteLine("    Printing Configuration information.");
                            SSOComplexCommandlineItem Item = new SSOComplexCommandlineItem(targetName);
                            String Configuration = Item.LoadConfiguration();
                            if (Configuration != null)
                            {
                                BinaryFormatter formatter = new BinaryFormatter();
                                // The binder chooses which type each serialized type name is
                                // mapped to while the list is rebuilt.
                                formatter.Binder = new SSOPropertyBinder();
                                // Convert.FromBase64String throws on text that is not valid
                                // Base64, and nothing in this branch catches it.
                                MemoryStream memStream = new MemoryStream(Convert.FromBase64String(Configuration));
                                memStream.Position = 0;
                                List<SSOConfigItemProperty> properties = (List<SSOConfigItemProperty>)formatter.Deserialize(memStream);
                                Console.WriteLine("    -------------------------------------------------");
                                foreach (SSOConfigItemProperty property in properties)
                                {
                                    try
                                    {
                                        Console.WriteLine(String.Format("    Property Name :{0}, Property value :{1}", property.PropertyName, property.PropertyValue.ToString()));
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("    Error printing property Name :{0}, error was {1}.", property.PropertyName, ex.Message);
                                    }
                                }
                                Console.WriteLine("    -------------------------------------------------");
                                returnValue = 0;
                            }
                            else
                            {
                                Console.WriteLine("    Print failure.");
                                try
                                {
                                    Item.ThrowLastException();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("    " + ex.Message);
                                }
                                returnValue = 1;
                            }

                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Reached when there is not exactly one argument or when the argument has no known
                // prefix.
                Console.WriteLine(CommandLineHelp());
                returnValue = 1;
            }
            // Only the exit code decides which summary line is printed.
            if (returnValue == 0)
                Console.WriteLine("SSOCommandLine finished succesfull.");
            else
                Console.WriteLine("SSOCommandLine finished with errors.");
            return returnValue;
        }

        /// <summary>
        /// Recognises one argument of the form "prefix:target", matching the prefix without regard
        /// to case, and sets ssoAction, targetName and argumentCheck.
        /// </summary>
        static void ParseCommandLine(string[] args)
        {
            // With zero arguments or two or more, the loop is skipped entirely and argumentCheck
            // keeps its initial false.
            if (args.Length == 1)
            foreach (string arg in args)
            {
                // The prefixes cannot shadow each other: "bi:x" does not start with "i:", so the
                // order of these tests does not change the result.
                if (arg.ToLower().StartsWith("i:"))
                {
                    ssoAction = Action.Import;
                    // A count of 2 keeps every colon after the first, so "i:C:\cfg\app.xml" gives
                    // the target "C:\cfg\app.xml".
                    targetName =  arg.Split(new Char[] { ':' }, 2)[1];
                    argumentCheck = true;
                }
                else
                    if (arg.ToLower().StartsWith("bi:"))
                    {
                        ssoAction = Action.BinaryImport;
                        targetName = arg.Split(new Char[] { ':' }, 2)[1];
                        argumentCheck = true;
                    }
                    else
                        if (arg.ToLower().StartsWith("e:"))
                        {
                            ssoAction = Action.Export;
                            // Without a count, only the text between the first and second colon is
                            // kept, so "e:a:b" gives "a"; "e:" gives an empty name.
                            targetName = arg.Split(new Char[] { ':' })[1];
                            argumentCheck = true;
                        }
                        else
                            if (arg.ToLower().StartsWith("be:"))
                            {
                                ssoAction = Action.BinaryExport;
                                targetName = arg.Split(new Char[] { ':' })[1];
                                argumentCheck = true;
                            }
                            else
                                if (arg.ToLower().StartsWith("d:"))
                                {
                                    ssoAction = Action.Delete;
                                    targetName = arg.Split(new Char[] { ':' })[1];
                                    argumentCheck = true;
                                }
                                else
                                    if (arg.ToLower().StartsWith("p:"))
                                    {
                                        ssoAction = Action.Print;
                                        targetName = arg.Split(new Char[] { ':' })[1];
                                        argumentCheck = true;
                                    }
                                    else
                                        if (arg.ToLower().StartsWith("bp:"))
                                        {
                                            ssoAction = Action.BinaryPrint;
                                            targetName = arg.Split(new Char[] { ':' })[1];
                                            argumentCheck = true;
                                        }
                                        else
                                        {
                                            // An unknown prefix resets both fields, so Main takes
                                            // the help path.
                                            ssoAction = Action.Nothing;
                                            argumentCheck = false;
                                        }
                // Strips every double quote from the target, for example "\"My App\"" becomes "My
                // App"; the null check covers the no-match case, where no target was assigned.
                if (targetName != null)
                    targetName = targetName.Replace("\"", "");
            }
        }

        /// <summary>
        /// Builds the usage text printed when the argument check fails. The prefixes are shown in
        /// upper case, but ParseCommandLine accepts them in any case.
        /// </summary>
        static String CommandLineHelp()
        {
            StringBuilder HelpText = new StringBuilder();
            HelpText.AppendLine("SSO Configuration Commandline importer.");
            HelpText.AppendLine("To import a use SSOCommandLine I:FileName (Defaults to XML)");
            HelpText.AppendLine("                               BI:FileName (Defaults to binary)");
            HelpText.AppendLine("To Export a use SSOCommandLine E:ApplicationName (Defaults to XML)");
            HelpText.AppendLine("                               BE:ApplicationName (Defaults to binary)");
            HelpText.AppendLine("To delete a use SSOCommandLine D:ApplicationName");
            HelpText.AppendLine("To print  a use SSOCommandLine P:ApplicationName (Defaults to XML)");
            HelpText.AppendLine("                               BP:ApplicationName (Defaults to binary)");
            HelpText.AppendLine("Returnvalues.");
            HelpText.AppendLine(" 0 Operation was successfull");
            HelpText.AppendLine(" 1 Operation was not successfull");
            return HelpText.ToString();
        }

    }
    /// <summary>
    /// Config item used by the binary actions (BI:, BE:, BP:); it differs from SSOCommandlineItem
    /// only in turning off XML serialization.
    /// </summary>
    public class SSOComplexCommandlineItem : SSOConfigItem
    {
        /// <summary>
        /// Sets the application name before turning XML serialization off; callers rely on the name
        /// being set before any create, load, save or delete call.
        /// </summary>
        public SSOComplexCommandlineItem(String ApplicationName)
        {
            SSO_ApplicationSettingName = ApplicationName;
            SSO_UseXmlSerialization = false;
        }

        /// <summary>
        /// Without a name argument, only the serialization mode is set.
        /// </summary>
        public SSOComplexCommandlineItem()
        {
            SSO_UseXmlSerialization = false;
        }

    }
    /// <summary>
    /// Config item used by the XML actions and by delete. It sets only the application name, so the
    /// serialization mode stays at SSOConfigItem's default.
    /// </summary>
    public class SSOCommandlineItem : SSOConfigItem
    {
        public SSOCommandlineItem(String ApplicationName)
        {
            SSO_ApplicationSettingName = ApplicationName;
        }
        public SSOCommandlineItem()
        {
        }
    }

    /// <summary>
    /// The operations ParseCommandLine can select; Nothing is the default value and stands for no
    /// valid argument.
    /// </summary>
    enum Action
    {
        /// <summary>
        /// Never reaches the switch in Main, because it always comes with argumentCheck false.
        /// </summary>
        Nothing,
        Import,
        BinaryImport,
        Export,
        BinaryExport,
        Delete,
        Print,
        BinaryPrint
    }
}
