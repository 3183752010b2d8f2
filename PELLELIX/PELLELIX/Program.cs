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
      bool bFirstInstance;
      string appName;
      System.Threading.Mutex mtxSingleInstance;
      // The name comes from the executable path, so a copy renamed away from PELLELIX.EXE locks on
      // "TDS" and can run beside PELLELIX.
      string exePath = Application.ExecutablePath.ToUpper();
      if(exePath.IndexOf("PELLELIX.EXE") > 0)
        appName = "PELLELIX";
      else
        appName = "TDS";

      mtxSingleInstance = new System.Threading.Mutex(true, appName, out bFirstInstance);
      if (!bFirstInstance)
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
