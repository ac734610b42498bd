/*
 * Formats the message with its arguments and writes it to the trace listeners.
 */
using System.Diagnostics;


namespace NETCommon
{
	public static class Tracer
	{
        public static void Trace(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(format, args));
        }

	}
}
