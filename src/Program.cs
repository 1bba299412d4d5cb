/*
 * Runs one pass of BulkBillProcess.ProcessFile, but only when no other process already holds the
 * named mutex. Any exception is written through clsErrorLog instead of ending the process with an
 * unhandled error.
 */
using System;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    class Program
    {
        private static System.Threading.Mutex mutex = null;
        static void Main(string[] args)
        {
            try
            {
                bool createdNew;

             
                // Asks for initial ownership of the named mutex, and createdNew is false when it
                // already existed, so a second copy prints a message and returns. The static field
                // keeps the mutex referenced while ProcessFile runs.
                mutex = new System.Threading.Mutex(true, "ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE", out createdNew);
                if (!createdNew)
                {
                    Console.WriteLine("ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE is already running! Exiting the application.");
                    return;
                }
                var p = new BulkBillProcess();
                p.ProcessFile();
            }
            catch(Exception ex)
            {
                // Reflection supplies the logged class and method names, here Program and Main.
                clsErrorLog.LogError(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                      ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
        }
    }
}
