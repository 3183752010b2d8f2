// Stand-in for Ensign, the charting program that drives PELLELIX with WM_COPYDATA window messages.
// Ensign runs only on Windows, and a window message can't cross processes under Mono, so this
// program starts PELLELIX's Form1 in its own process (Application.Run on an STA thread) and hands
// each line of its standard input to the form as a WM_COPYDATA message, as Windows would: a
// CopyDataStruct in unmanaged memory, delivered to the form's WndProc on the UI thread. The form's
// own code does the rest. It ends when the form closes.
// Usage: mono Ensign.exe < instructions.txt
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PELLELIX;

namespace Ensign
{
    public static class Program
    {
        public static void Main()
        {
            Thread ui;
            Form1 form = Start(out ui);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Send(form, line);
            }
            ui.Join();
        }

        /// <summary>
        /// Runs a new Form1 on an STA thread of its own and returns it once it has loaded.
        /// </summary>
        public static Form1 Start(out Thread ui)
        {
            Form1 form = null;
            ManualResetEvent loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                form = new Form1();
                form.Load += delegate { loaded.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            loaded.WaitOne();
            return form;
        }

        /// <summary>
        /// Delivers the instruction to the form's WndProc as WM_COPYDATA, on the form's UI thread.
        /// </summary>
        public static void Send(Form1 form, string instruction)
        {
            form.Invoke((MethodInvoker)delegate
            {
                Form1.NativeMethods.CopyDataStruct cds = new Form1.NativeMethods.CopyDataStruct();
                cds.ID = "1";
                cds.sData = instruction;
                cds.iLength = instruction.Length + 1;
                IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                try
                {
                    Marshal.StructureToPtr(cds, lParam, false);
                    object[] message = { Message.Create(form.Handle, Form1.NativeMethods.WM_COPYDATA, IntPtr.Zero, lParam) };
                    typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, message);
                }
                finally
                {
                    Marshal.DestroyStructure(lParam, typeof(Form1.NativeMethods.CopyDataStruct));
                    Marshal.FreeHGlobal(lParam);
                }
            });
        }
    }
}
