// Stand-in for the vendor's historical data servers, which can't be had here: the chart history
// server (/isv/data.htx: daily, weekly and monthly bars as comma lines) and the historical client's
// server (/historical/querytick.ashx and /historical/queryminute.ashx: trades and minute bars as
// JSON). It answers on 127.0.0.1 from a trades file, one trade a line:
//   symbol,yyyy-MM-dd HH:mm:ss,price,size
// Every figure comes from the trades asked for; an unknown symbol gives an empty answer.
// Usage: mono DataServer.exe PORT TRADES_FILE
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace DataServer
{
    public static class Program
    {
        private class Trade
        {
            public DateTime Time;
            public decimal Price;
            public long Size;
        }

        private class Bar
        {
            public DateTime Time;
            public decimal Open, High, Low, Close;
            public long Volume;
        }

        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("Answering on http://127.0.0.1:{0}/ from {1}", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering on 127.0.0.1 at the port, from the trades file, on a thread of its own.
        /// </summary>
        public static HttpListener Start(int port, string tradesFile)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Answer(listener.GetContext(), tradesFile);
                    }
                    catch (Exception)
                    {
                        // The listener was stopped, or the asker went away.
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string tradesFile)
        {
            NameValueCollection query = context.Request.QueryString;
            string body = "";
            try
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/isv/data.htx":
                        body = History(query, tradesFile);
                        break;
                    case "/historical/querytick.ashx":
                        body = new JavaScriptSerializer().Serialize(Trades(query, tradesFile).Select(t => new Dictionary<string, object>
                            { { "timestamp", t.Time.ToString("s", Invariant) }, { "price", t.Price }, { "size", t.Size } }));
                        break;
                    case "/historical/queryminute.ashx":
                        int interval = int.Parse(query["interval"]);
                        body = new JavaScriptSerializer().Serialize(Bars(Trades(query, tradesFile),
                            t => t.Date.AddMinutes(Math.Floor(t.TimeOfDay.TotalMinutes / interval) * interval)).Select(b => new Dictionary<string, object>
                            { { "timestamp", b.Time.ToString("s", Invariant) }, { "open", b.Open }, { "high", b.High }, { "low", b.Low }, { "close", b.Close }, { "volume", b.Volume } }));
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        break;
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 400;
                body = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Daily, weekly (from Monday) or monthly bars between startdate and enddate (MMddyy), one
        /// line each: symbol,MM/dd/yyyy,open,high,low,close,volume.
        /// </summary>
        private static string History(NameValueCollection query, string tradesFile)
        {
            DateTime start = DateTime.ParseExact(query["startdate"], "MMddyy", Invariant);
            DateTime end = DateTime.ParseExact(query["enddate"], "MMddyy", Invariant).AddDays(1).AddTicks(-1);
            Func<DateTime, DateTime> period;
            switch (query["data"])
            {
                case "weeklycontinue":
                    period = t => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7));
                    break;
                case "monthlycontinue":
                    period = t => new DateTime(t.Year, t.Month, 1);
                    break;
                default:
                    period = t => t.Date;
                    break;
            }
            StringBuilder lines = new StringBuilder();
            foreach (Bar bar in Bars(Read(tradesFile, query["symbol"], start, end), period))
            {
                lines.AppendFormat(Invariant, "{0},{1:MM/dd/yyyy},{2},{3},{4},{5},{6}\r\n",
                    query["symbol"], bar.Time, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
            }
            return lines.ToString();
        }

        /// <summary>
        /// The trades of the historical client's query: symbol, start and end (yyyyMMddHHmmss).
        /// </summary>
        private static List<Trade> Trades(NameValueCollection query, string tradesFile)
        {
            return Read(tradesFile, query["symbol"],
                DateTime.ParseExact(query["start"], "yyyyMMddHHmmss", Invariant),
                DateTime.ParseExact(query["end"], "yyyyMMddHHmmss", Invariant));
        }

        /// <summary>
        /// The symbol's trades from start to end, in time order.
        /// </summary>
        private static List<Trade> Read(string tradesFile, string symbol, DateTime start, DateTime end)
        {
            List<Trade> trades = new List<Trade>();
            foreach (string line in File.ReadAllLines(tradesFile))
            {
                string[] fields = line.Split(',');
                if (fields.Length < 4 || fields[0].Trim() != symbol) continue;
                Trade trade = new Trade();
                trade.Time = DateTime.ParseExact(fields[1].Trim(), "yyyy-MM-dd HH:mm:ss", Invariant);
                trade.Price = decimal.Parse(fields[2], Invariant);
                trade.Size = long.Parse(fields[3]);
                if (trade.Time >= start && trade.Time <= end) trades.Add(trade);
            }
            return trades.OrderBy(t => t.Time).ToList();
        }

        /// <summary>
        /// One bar for each period that has trades: open the first, close the last, volume the sum.
        /// </summary>
        private static IEnumerable<Bar> Bars(List<Trade> trades, Func<DateTime, DateTime> period)
        {
            return trades.GroupBy(t => period(t.Time)).Select(g => new Bar
            {
                Time = g.Key,
                Open = g.First().Price,
                High = g.Max(t => t.Price),
                Low = g.Min(t => t.Price),
                Close = g.Last().Price,
                Volume = g.Sum(t => t.Size)
            });
        }
    }
}
