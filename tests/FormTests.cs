/*
 * Drives PELLELIX's Form1 end to end: each test starts a fresh form on its own UI thread through
 * the Ensign program, sends it instructions as WM_COPYDATA, and feeds quotes by appending lines to
 * the velroria client's feed file. Assertions read the form's private controls and fields by
 * reflection, mostly on the UI thread through Invoke, and poll with a timeout because the form
 * handles instructions and feed lines asynchronously. Run waits for an instruction to appear in
 * the log before its effect is checked. Dispose exits the form if it still runs and deletes the
 * feed file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The settings are the process's environment, and each test runs a form of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELLELIX.Tests
{
    /// <summary>
    /// Form1 under Xvfb, driven by Ensign's instructions as WM_COPYDATA delivered to its WndProc,
    /// with quotes written to the feed file of the real-time stand-in.
    /// </summary>
    public class FormTests : IDisposable
    {
        private readonly string _feed = Path.GetTempFileName();
        private readonly Thread _ui;
        private readonly Form1 _form;

        public FormTests()
        {
            // Set before the form starts; the client reads VELRORIA_FEED only when a subscription
            // starts its feed thread.
            Environment.SetEnvironmentVariable("VELRORIA_FEED", _feed);
            _form = Ensign.Program.Start(out _ui);
        }

        public void Dispose()
        {
            // A test may already have closed the form with E,, and Invoke on a closed form would
            // throw, so E, is sent only while the UI thread lives.
            if (_ui.IsAlive)
            {
                Send("E,");
            }
            // The ten-second limit keeps a form that won't close from hanging the run.
            _ui.Join(10000);
            File.Delete(_feed);
        }

        private void Send(string instruction)
        {
            Ensign.Program.Send(_form, instruction);
        }

        private void Feed(string line)
        {
            // The newline matters because the client takes a line only once its end has been
            // written.
            File.AppendAllText(_feed, line + "\n");
        }

        private T On<T>(Func<T> read)
        {
            // Invoke runs read on the UI thread, which owns the controls, and returns its result
            // as an object.
            return (T)_form.Invoke(read);
        }

        private T Field<T>(string name)
        {
            // The name must match a Form1 field exactly, or GetField returns null and GetValue
            // throws.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private string Text(string control)
        {
            return On(() => Field<Control>(control).Text);
        }

        private string[] Listed()
        {
            return On(() => Field<ListBox>("lbEnsign").Items.Cast<string>().ToArray());
        }

        private string Subscribed()
        {
            // Read off the UI thread, because the Symbols getter only returns the stored comma
            // list.
            return Field<velroria.Client>("_client").Symbols;
        }

        private static void Until(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart (about ten seconds), then asserts once more so a
            // timeout fails the test.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Waits until the form has run the instruction, which it logs first.
        /// </summary>
        private void Run(string instruction)
        {
            // Only log text added after this point counts, so an identical earlier instruction
            // can't end the wait.
            int logged = Text("edtLog").Length;
            Send(instruction);
            // For a payload of several lines, only its first line is looked for.
            Until(() => Text("edtLog").Substring(logged).Contains(instruction.Split('\r', '\n')[0]));
        }

        [Fact]
        public void ListSubscribesItsSymbolsAndRelaysTheirQuotesOnly()
        {
            // The list shows the symbols upper-cased, while the subscription drops the QQ prefix
            // and ends with a comma.
            Run("L,QQIBM,qqmsft");

            Assert.Equal(new[] { "QQIBM", "QQMSFT" }, Listed());
            Assert.Equal("IBM,MSFT,", Subscribed());

            // The chained assignment checks both boxes, inside On so that it runs on the UI
            // thread.
            On(() => Field<CheckBox>("cbTestIt").Checked = Field<CheckBox>("cbShowData").Checked = true);
            On(() => Field<TextBox>("edtSymbol").Text = "IBM");
            // AAPL is not subscribed, so the client raises no quote for it and nothing of it may
            // reach the log.
            Feed("Q,AAPL,record=2,subrecord=7,exchange=N,last=240.5,lastsize=10,volume=900");
            // The asserted fragments map to this line's fields: last to C=, lastsize to T=, volume
            // to V=, tradesession to F=.
            Feed("Q,IBM,record=2,subrecord=7,exchange=N,tradesession=T,last=151.25,lastsize=100,volume=5000,timestamp=2026-01-07 10:30:00");

            Until(() => Text("edtPrice") == "151.25");
            string log = Text("edtLog");
            Assert.Contains("S=QQIBM\r\nX=2,7,", log);
            Assert.Contains("C=151.25\r\nT=100\r\nV=5000\r\n", log);
            Assert.Contains("F=T\r\n", log);
            Assert.Contains("IBM:151.25\r\n", log);
            Assert.DoesNotContain("AAPL", log);
        }

        [Fact]
        public void SymbolAddsOnlyAfterListRemoveOnlyLogsDisconnectEndsSubscription()
        {
            // S before any L adds nothing to the list.
            Run("S,QQAAPL");
            Assert.Empty(Listed());

            Run("L,QQIBM");
            Run("S,QQAAPL");
            Assert.Equal(new[] { "QQAAPL", "QQIBM" }, Listed());
            Assert.Equal("AAPL,IBM,", Subscribed());

            // s, only logs the symbol, leaving the subscription as it was.
            Run("s,QQIBM");
            Assert.Contains("s,QQIBM\r\nQQIBM\r\n", Text("edtLog"));
            Assert.Equal("AAPL,IBM,", Subscribed());

            // An empty list makes the client drop its feed, ending the feed thread's loop.
            Run("D,");
            Assert.Equal("", Subscribed());
        }

        [Fact]
        public void ConnectFillsTheFieldsButGivesAnInvalidUserNoConnection()
        {
            Run("C,0,demo,secret,12345,1");

            Assert.Equal("demo", Text("edtUsername"));
            Assert.Equal("secret", Text("edtPassword"));
            Assert.Equal("12345", Text("edtAccount"));
            Assert.Equal("1", Text("edtReconnect"));
            Until(() => Text("edtLog").Contains("Invalid Ensign user"));
            // Connection is static, so this holds only while no earlier test in the process has
            // set a username.
            Assert.Null(velroria.Connection.Username);
        }

        [Fact]
        public void TickThatThrowsLeavesTheQueuesRunning()
        {
            // Connect with too few fields throws out of the tick, run here as the timer runs it.
            On(() =>
            {
                // Enqueued straight into the queue and handled by calling the tick method through
                // reflection, which wraps the thrown exception in TargetInvocationException;
                // Assert.Throws returns it, giving On a value to return.
                Field<System.Collections.Queue>("instructions").Enqueue("C,0,demo");
                return Assert.Throws<TargetInvocationException>(() =>
                    typeof(Form1).GetMethod("OnQTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { null, EventArgs.Empty }));
            });

            // The form still takes instructions after the failed tick.
            Run("L,QQIBM");
            Assert.Equal(new[] { "QQIBM" }, Listed());
        }

        [Fact]
        public void ExitWithAutoExitClosesWithoutThePrompt()
        {
            // Send rather than Run, because the form closes and its log can no longer be polled.
            Send("E,");

            // True only if the UI thread ended within ten seconds; Dispose then finds it dead and
            // sends nothing.
            Assert.True(_ui.Join(10000));
            Assert.True(_form.IsDisposed);
        }

        [Fact]
        public void PayloadOfSeveralLinesRunsEachAndFeedReachesPulseAndLog()
        {
            Run("L,QQIBM\r\nS,QQMSFT\r\nl,");
            // Run waited only for the first line; the S line adds the second symbol.
            Until(() => Listed().Length == 2);

            Feed("T,2026-01-07 10:30:01");
            Feed("M,feed message");

            // The pulse box shows the feed's timestamp in the current culture's full date-time
            // pattern.
            Until(() => Text("edtPulse") == new DateTime(2026, 1, 7, 10, 30, 1).ToString("F"));
            Until(() => Text("edtLog").Contains("feed message"));
        }

        [Fact]
        public void ChartRequestFromInvalidUserQueuesNoChartData()
        {
            string trades = Path.GetTempFileName();
            // Serve also points both server settings at this server for the rest of the process.
            HttpListener server = ChartTests.Serve(trades, "IBM,2026-01-05 09:30:00,100.25,100\n");
            try
            {
                // 2026-01-05 and 2026-01-06, at midnight UTC.
                Run("R,IBM,D,1767571200,1767657600");

                Until(() => Text("edtLog").Contains("Invalid Ensign user"));
                // A second's grace for any chart work to begin before checking that nothing was
                // sent or queued.
                Thread.Sleep(1000);
                Assert.DoesNotContain("Sending Chart Data", Text("edtLog"));
                Assert.Empty(Field<System.Collections.Queue>("data"));
            }
            finally
            {
                server.Stop();
                File.Delete(trades);
            }
        }
    }
}
