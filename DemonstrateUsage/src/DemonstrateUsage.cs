/*
 * Runs a console demo of three sample settings classes through a full cycle: it creates an
 * application for each, saves each object's data to SSO, loads the data into new instances by
 * name, prints the loaded values, and deletes the applications once the user presses Enter. Each
 * stage finishes for all three objects before the next stage begins. A single try block covers the
 * whole cycle, so the first exception ends it, and the program then only prints the message and
 * waits before exiting.
 */
using System;
using Samples;

namespace DemonstrateUsage {
    class DemonstrateUsage {
        static void Main(string[] args) {
            // Each name is passed to a constructor here and used again as the key for Load later,
            // so the saved data is read back under the same name; changing a string here changes
            // both sides.
            string TheConnectionAlertApplicationName = "The Connection for the Alert Application";
            string TheTracingApplicationName = "The Trace Level for the Application";
            string TheComplexApplicationName = "A more complex class";

            SampleConnectionData Connection = new SampleConnectionData(TheConnectionAlertApplicationName);
            Connection.TrustedConnection = true;
            Connection.DataSource = "(Local)";
            Connection.Database = "Master";
            Connection.ApplicationName = "DemonstrateUsage to demo user";

            SampleTracingData Tracing = new SampleTracingData(TheTracingApplicationName);
            Tracing.LogFileName = @"C:\temp\LogfileName.txt";
            Tracing.TraceLevel = 1023;

            SampleMoreComplexClass Complex = new SampleMoreComplexClass(TheComplexApplicationName);
            Complex.StringList.Add("First item in list");
            Complex.StringList.Add("Second item in list");
            // The keys "String1" and "String2" are looked up again when the loaded data is
            // printed, so a renamed key must be renamed there too.
            Complex.hashList.Add("String1", "String1");
            Complex.hashList.Add("String2", "String2");

             try {
                 // Start by creating the Alert settings
                 Console.WriteLine();
                 Console.WriteLine("Creating applications.");
                 // The same flag is passed to every CreateApplication, Save and Load call in this
                 // block.
                 bool ThrowError = true;

                 // All three applications are created before any Save. If a call throws, the catch
                 // prints its message and every later step is skipped, including the deletes, so
                 // applications created earlier stay in place.
                 Connection.CreateApplication(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) created.", Connection.SSO_ApplicationSettingName));

                 Tracing.CreateApplication(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) created.", Tracing.SSO_ApplicationSettingName));

                 Complex.CreateApplication(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) created.", Complex.SSO_ApplicationSettingName));

                 Console.WriteLine();
                 Console.WriteLine("Saving class data to SSO.");
                 // Save the new settings
                 Console.WriteLine();

                 Connection.Save(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) saved to SSO.", Connection.SSO_ApplicationSettingName));

                 Tracing.Save(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) saved to SSO.", Tracing.SSO_ApplicationSettingName));

                 Complex.Save(ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) saved to SSO.", Complex.SSO_ApplicationSettingName));

                 Console.WriteLine();
                 Console.WriteLine("Instantiating new classes.");
                 Console.WriteLine();

                 // Now read the settings into new classes
                 SampleConnectionData AlertConnection = new SampleConnectionData();
                 SampleTracingData TracingData = new SampleTracingData();
                 SampleMoreComplexClass ComplexData = new SampleMoreComplexClass();

                 Console.WriteLine();
                 Console.WriteLine("Loading configuration from SSO.");
                 Console.WriteLine();

                 AlertConnection.Load(TheConnectionAlertApplicationName, ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) loaded from SSO.", TheConnectionAlertApplicationName));

                 TracingData.Load(TheTracingApplicationName, ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) loaded from SSO.", TheTracingApplicationName));

                 ComplexData.Load(TheComplexApplicationName, ThrowError);
                 Console.WriteLine(string.Format("Application ({0}) loaded from SSO.", TheComplexApplicationName));

                 Console.WriteLine();
                 Console.WriteLine("Printing results.");
                 Console.WriteLine();

                 // Now view the settings
                 Console.WriteLine("Connection Settings.");
                 // These values come from the loaded instances, not from the objects filled in
                 // above.
                 Console.WriteLine(string.Format("Database      :{0}", AlertConnection.Database));
                 Console.WriteLine(string.Format("DataSource    :{0}", AlertConnection.DataSource));
                 Console.WriteLine();

                 Console.WriteLine("Trace Settings.");
                 Console.WriteLine();
                 Console.WriteLine(string.Format("LogFileName   :{0}", TracingData.LogFileName));
                 Console.WriteLine(string.Format("TraceLevel    :{0}", TracingData.TraceLevel));
                 Console.WriteLine();

                 Console.WriteLine("Complex Settings.");
                 Console.WriteLine();
                 // Indexes 0 and 1 assume the loaded list holds at least two items, as saved
                 // above; a shorter list throws here and control goes to the catch.
                 Console.WriteLine(string.Format("First string  :{0}", ComplexData.StringList[0]));
                 Console.WriteLine(string.Format("Second string :{0}", ComplexData.StringList[1]));
                 Console.WriteLine(string.Format("First Hash    :{0}", ComplexData.hashList["String1"]));
                 Console.WriteLine(string.Format("Second Hash   :{0}", ComplexData.hashList["String2"]));
                 Console.WriteLine();

                 Console.WriteLine("Deleting configuration from SSO.");
                 Console.WriteLine();
                 Console.WriteLine("Press any key to delete the applications...");
                 // Blocks until a line is entered, so the stored applications can be inspected
                 // before they are removed.
                 Console.ReadLine();
                 Console.WriteLine();
                 // The deletes run on the loaded instances rather than the originals, so they act
                 // on whatever each Load call set up.
                 AlertConnection.DeleteApplication();
                 Console.WriteLine(string.Format("Application ({0}) deleted.", Connection.SSO_ApplicationSettingName));
                 TracingData.DeleteApplication();
                 Console.WriteLine(string.Format("Application ({0}) deleted.", TracingData.SSO_ApplicationSettingName));
                 ComplexData.DeleteApplication();
                 Console.WriteLine(string.Format("Application ({0}) deleted.", ComplexData.SSO_ApplicationSettingName));
                 Console.WriteLine();
             }catch (Exception ex) {
                 // Only the message is printed, with no stack trace; execution then falls through
                 // to the final pause.
                 Console.WriteLine(ex.Message);
             }
             // pause before exiting
             Console.ReadLine();
        }
    }
}
