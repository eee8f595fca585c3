using System.Diagnostics;

namespace Limilabs.Web {
   /// <summary>
   /// Writes the handler's errors to the trace listeners (Web.config system.diagnostics).
   /// </summary>
   public static class Log {
      public static void WriteException(string message) {
         Trace.TraceError(message);
      }
   }
}
