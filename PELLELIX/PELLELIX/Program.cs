using System;
using System.Windows.Forms;

namespace PELLELIX 
{
  /// <summary>
  /// Entry point that allows one running copy per executable name, using a named mutex as the lock.
  /// </summary>
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      bool bFirstNix;
      string appName;
      System.Threading.Mutex mtxSingleInstance;
      // The name comes from the executable path, so a copy renamed away from PELLELIX.EXE locks on
      // "TDS" and can run beside PELLELIX.
      string ex = Application.ExecutablePath.ToUpper();
      if(ex.IndexOf("PELLELIX.EXE") > 0)
        appName = "PELLELIX";
      else
        appName = "TDS";

      mtxSingleInstance = new System.Threading.Mutex(true, appName, out bFirstNix);
      if (!bFirstNix)
      {
        MessageBox.Show("Another instance of " + appName + " is already running.");
        return;
      }
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new Form1());
      // Keeps the mutex alive until the form closes; if it were collected, a second instance could
      // start.
      GC.KeepAlive(mtxSingleInstance);
    }
  }
}
