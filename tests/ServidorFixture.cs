/*
 * Starts AppServer.exe from the test folder under mono on port 8531, and returns only after the
 * server prints its "listening on" line. Detener kills the current process and waits for it to
 * exit, and Dispose calls it at the end. Iniciar can run again after Detener to restart the
 * server, and it replaces the stored process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace KNmNcrcoBD.Tests
{
    /// <summary>
    /// Runs the stand-in application server (AppServer.exe, beside the tests) as its own mono
    /// process on a port of its own, and kills it at the end.
    /// </summary>
    public class ServidorFixture : IDisposable
    {
        public const string Puerto = "8531";
        private Process proceso;

        public ServidorFixture()
        {
            Iniciar();
        }

        public void Iniciar()
        {
            string programa = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe");
            proceso = new Process();
            proceso.StartInfo = new ProcessStartInfo("mono", "\"" + programa + "\" " + Puerto)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            ManualResetEvent listo = new ManualResetEvent(false);
            proceso.OutputDataReceived += (origen, linea) =>
            {
                if (linea.Data != null && linea.Data.StartsWith("listening on"))
                {
                    listo.Set();
                }
            };
            proceso.Start();
            // The asynchronous read must start after Start, or OutputDataReceived never fires and
            // the wait below would time out.
            proceso.BeginOutputReadLine();
            // The wait is up to 30 seconds for the ready line, after which a TimeoutException ends
            // the fixture setup.
            if (!listo.WaitOne(30000))
            {
                throw new TimeoutException("the stand-in server did not start");
            }
        }

        public void Detener()
        {
            proceso.Kill();
            proceso.WaitForExit();
        }

        public void Dispose()
        {
            Detener();
        }
    }
}
