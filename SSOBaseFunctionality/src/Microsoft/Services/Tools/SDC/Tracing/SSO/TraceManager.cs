/*
 * Formats trace messages and writes them through System.Diagnostics.Trace, with the category
 * naming the kind of call: Info for formatted messages, InOut for argument lists, Error for
 * exceptions. Callers share one instance through SmartTrace.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Services.Tools.SDC.Tracing.SSO
{
    /// <summary>
    /// Writes trace calls through System.Diagnostics.Trace, each tagged with its TraceTypes value.
    /// </summary>
    public class TraceManager
    {
        private static readonly TraceManager smartTrace = new TraceManager();

        public static TraceManager SmartTrace
        {
            get { return smartTrace; }
        }

        public void TraceInfo(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(format, args), TraceTypes.Info.ToString());
        }

        public void TraceIn(params object[] args)
        {
            // A null args array gives "In()". A null element prints as the word null, so
            // TraceIn("a", null) traces "In(a, null)".
            string[] values = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = args[i] == null ? "null" : args[i].ToString();
            }
            Trace.WriteLine("In(" + string.Join(", ", values) + ")", TraceTypes.InOut.ToString());
        }

        public void TraceError(Exception exception)
        {
            Trace.WriteLine(exception.ToString(), TraceTypes.Error.ToString());
        }
    }
}
