/*
 * Runs RequestChart.GetChart against DataServer and checks the exact text it queues: an R= header
 * naming the ensign symbol and interval, one r= line per bar or tick stamped in seconds since
 * 1970, and a closing z=. Each test instance writes the trades to a fresh temp file, starts
 * DataServer on a free loopback port and points both server settings at it. Dispose stops the
 * server and deletes the file. The settings are process environment variables, so the tests rely
 * on the assembly-wide DisableTestParallelization in FormTests.cs.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BarChart;
using Xunit;

namespace PELLELIX.Tests
{
    /// <summary>
    /// RequestChart.GetChart, as Form1.GetChart calls it, against the DataServer stand-in.
    /// </summary>
    public class ChartTests : IDisposable
    {
        /// <summary>
        /// Eight IBM trades plus one MSFT, which no IBM request may pick up; Monday Jan 5, Tuesday
        /// Jan 6, Tuesday Jan 13 and Monday Feb 2 make daily, weekly and monthly grouping differ,
        /// and the July trade falls in central daylight time.
        /// </summary>
        private const string Trades =
            "IBM,2026-01-05 09:30:00,100.25,100\n" +
            "IBM,2026-01-05 09:30:30,100.75,200\n" +
            "MSFT,2026-01-05 09:30:45,400.00,50\n" +
            "IBM,2026-01-05 09:31:10,99.50,300\n" +
            "IBM,2026-01-06 10:00:00,101.00,400\n" +
            "IBM,2026-01-06 10:05:00,102.50,100\n" +
            "IBM,2026-01-13 09:45:00,103.25,500\n" +
            "IBM,2026-02-02 09:30:00,104.00,600\n" +
            "IBM,2026-07-06 09:30:00,110.00,700\n";

        private readonly string _trades = Path.GetTempFileName();
        private readonly HttpListener _server;

        public ChartTests()
        {
            _server = Serve(_trades, Trades);
        }

        public void Dispose()
        {
            // Stop makes GetContext throw in DataServer's loop, whose catch swallows it before
            // IsListening turns false and the thread ends.
            _server.Stop();
            File.Delete(_trades);
        }

        /// <summary>
        /// Writes the trades, starts the stand-in on a free port and points both settings at it.
        /// </summary>
        internal static HttpListener Serve(string file, string trades)
        {
            // DataServer rereads this file on every request, so a test may overwrite it later, as
            // the 2000-tick test does.
            File.WriteAllText(file, trades);
            int port = FreePort();
            HttpListener server = DataServer.Program.Start(port, file);
            Point("http://127.0.0.1:" + port);
            return server;
        }

        /// <summary>
        /// Both settings get the same address because DataServer answers the history paths and the
        /// historical client's paths alike.
        /// </summary>
        private static void Point(string server)
        {
            Environment.SetEnvironmentVariable("PELLELIX_DATA_SERVER", server);
            Environment.SetEnvironmentVariable("VELRORIA_HISTORICAL_SERVER", server);
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port; stopping the listener at once releases it
            // for HttpListener to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static long Utc(DateTime time)
        {
            // Reads the time as UTC whatever its Kind: midnight 2026-01-05 gives 1767571200, and
            // 06:00 that day gives 1767592800.
            return (long)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static string Chart(string interval, DateTime start, DateTime stop)
        {
            // The expected headers show sEnsign (QQIBM), not sSymbol, as the name after R=.
            RequestChart rc = new RequestChart();
            rc.sUsername = "demo";
            rc.sPassword = "secret";
            rc.sSymbol = "IBM";
            rc.sInterval = interval;
            rc.dtStartDateTime = start;
            rc.dtStopDateTime = stop;
            rc.sEnsign = "QQIBM";
            Queue data = new Queue();
            // GetChart fills the queue with text pieces; joining them in order gives one string to
            // compare.
            rc.GetChart(ref data);
            return string.Concat(data.ToArray());
        }

        [Fact]
        public void DailyWeeklyAndMonthlyBarsComeFromTheTradesAtMidnightCentralTime()
        {
            // Bars sit at midnight central time, 06:00 UTC in January; the Jan 5 bar from
            // 100.25×100, 100.75×200 and 99.50×300 is open 100.25, high 100.75, low 99.50, close
            // 99.50, volume 600, with MSFT left out.
            Assert.Equal("R=QQIBM,D\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 6, 0, 0)) + ",100.25,100.75,99.50,99.50,600\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 6, 6, 0, 0)) + ",101.00,102.50,101.00,102.50,500\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 13, 6, 0, 0)) + ",103.25,103.25,103.25,103.25,500\r\n" +
                "z=\r\n", Chart("D", new DateTime(2026, 1, 5), new DateTime(2026, 1, 13)));

            // Weeks start Monday: Jan 5 and 6 fold into one bar of volume 600+500=1100, while
            // Tuesday Jan 13 is filed under Monday Jan 12.
            Assert.Equal("R=QQIBM,W\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 6, 0, 0)) + ",100.25,102.50,99.50,102.50,1100\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 12, 6, 0, 0)) + ",103.25,103.25,103.25,103.25,500\r\n" +
                "r=" + Utc(new DateTime(2026, 2, 2, 6, 0, 0)) + ",104.00,104.00,104.00,104.00,600\r\n" +
                "z=\r\n", Chart("W", new DateTime(2026, 1, 1), new DateTime(2026, 2, 28)));

            // January sums 600+500+500=1600 and closes at Jan 13's 103.25; the July trade lies
            // past the stop date.
            Assert.Equal("R=QQIBM,M\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 1, 6, 0, 0)) + ",100.25,103.25,99.50,103.25,1600\r\n" +
                "r=" + Utc(new DateTime(2026, 2, 1, 6, 0, 0)) + ",104.00,104.00,104.00,104.00,600\r\n" +
                "z=\r\n", Chart("M", new DateTime(2026, 1, 1), new DateTime(2026, 2, 28)));

            // Central daylight time, on a machine in any zone.
            Assert.Equal("R=QQIBM,D\r\n" +
                "r=" + Utc(new DateTime(2026, 7, 6, 5, 0, 0)) + ",110.00,110.00,110.00,110.00,700\r\n" +
                "z=\r\n", Chart("D", new DateTime(2026, 7, 6), new DateTime(2026, 7, 6)));
        }

        [Fact]
        public void HistoryLineWithABadDateIsSkippedNotTheLinesAfterIt()
        {
            // The stand-in writes no such line, so this server answers the one request with it.
            int port = FreePort();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Only the first request to arrive gets an answer; its middle line's date can't be
            // parsed, and the expected output keeps the lines on either side.
            server.BeginGetContext(result =>
            {
                HttpListenerResponse response = server.EndGetContext(result).Response;
                byte[] bytes = Encoding.ASCII.GetBytes("IBM,01/05/2026,1,2,0.5,1.5,10\r\nIBM,00/00/0000,0,0,0,0,0\r\nIBM,01/06/2026,2,3,1,2,20\r\n");
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }, null);
            Point("http://127.0.0.1:" + port);
            try
            {
                Assert.Equal("R=QQIBM,D\r\n" +
                    "r=" + Utc(new DateTime(2026, 1, 5, 6, 0, 0)) + ",1,2,0.5,1.5,10\r\n" +
                    "r=" + Utc(new DateTime(2026, 1, 6, 6, 0, 0)) + ",2,3,1,2,20\r\n" +
                    "z=\r\n", Chart("D", new DateTime(2026, 1, 5), new DateTime(2026, 1, 6)));
            }
            finally
            {
                // Stopping in finally frees the port even when the assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void MinuteBarsAndTicksComeInTimeOrderMovedBackOneHour()
        {
            // Minute bars group by minute: 09:30:00 and 09:30:30 make one bar from 100.25 to
            // 100.75 with volume 100+200=300, and 09:31:10 makes a bar of its own.
            DateTime start = new DateTime(2026, 1, 5, 9, 0, 0);
            DateTime stop = new DateTime(2026, 1, 5, 16, 0, 0);

            // Normalized one hour back, then six hours on to UTC: five hours after the trade.
            Assert.Equal("R=QQIBM,1\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 14, 30, 0)) + ",100.25,100.75,100.25,100.75,300\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 14, 31, 0)) + ",99.5,99.5,99.5,99.5,300\r\n" +
                "z=\r\n", Chart("1", start, stop));

            // Each tick is a line of price and size with the same five-hour shift, so 09:30:30
            // becomes 14:30:30 UTC.
            Assert.Equal("R=QQIBM,T\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 14, 30, 0)) + ",100.25,100\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 14, 30, 30)) + ",100.75,200\r\n" +
                "r=" + Utc(new DateTime(2026, 1, 5, 14, 31, 10)) + ",99.5,300\r\n" +
                "z=\r\n", Chart("T", start, stop));
        }

        [Fact]
        public void TicksPast2000ComeInChunksEachEndedByItsMarker()
        {
            // i runs from 0 to 2000, giving 2001 trades one second apart from 10:00:00 to
            // 10:33:20, one more than a 2000-tick chunk.
            StringBuilder trades = new StringBuilder();
            for (int i = 0; i <= 2000; i++)
            {
                trades.AppendFormat("IBM,2026-01-07 10:{0:00}:{1:00},100.00,1\n", i / 60, i % 60);
            }
            File.WriteAllText(_trades, trades.ToString());

            // Index 0 is the header, 1 to 2000 the first chunk, 2001 its Z= marker, 2002 the last
            // tick, 2003 the closing z= and 2004 the empty string after the final CRLF: 2005 in
            // all.
            string[] lines = Chart("T", new DateTime(2026, 1, 7), new DateTime(2026, 1, 8)).Split(new[] { "\r\n" }, StringSplitOptions.None);

            Assert.Equal(2005, lines.Length);
            Assert.Equal("Z=", lines[2001]);
            Assert.Equal("z=", lines[2003]);
        }

        [Theory]
        [InlineData("D")]
        [InlineData("T")]
        public void ServerThatDoesNotAnswerEndsTheChartWithNoBars(string interval)
        {
            // FreePort has released this port, so nothing listens there and the request fails; the
            // reply is still a header and z= with no bars.
            Point("http://127.0.0.1:" + FreePort());

            Assert.Equal("R=QQIBM," + interval + "\r\nz=\r\n", Chart(interval, new DateTime(2026, 1, 5), new DateTime(2026, 1, 6)));
        }
    }
}
