/*
 * Passes each message unchanged to System.Diagnostics.Trace.WriteLine, which hands it to the
 * registered listeners.
 */
namespace SelvatroToCivil3DIEPlugin
{
    public static class Trace
    {
        public static void Message(string msg)
        {
            System.Diagnostics.Trace.WriteLine(msg);
        }
    }
}
