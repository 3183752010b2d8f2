// Stand-in for the market-data vendor's real-time client (namespace velroria), which can't be had
// here. In place of the vendor's server it reads a feed file, named by the environment setting
// VELRORIA_FEED: from its start once a subscription begins, then following the lines appended to
// it, on the client's own thread. One line an event:
//   Q,SYMBOL,name=value,...   merges the named fields (Quote's or its Session's) into the symbol's
//                             quote; raises NewQuote when the symbol is subscribed
//   T,2026-12-14 10:30:00     raises NewTimestamp
//   M,text                    raises NewMessage
//   B,text                    raises NewBookQuote with the text's bytes as Source
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace velroria
{
    /// <summary>
    /// Real-time client: raises an event for each quote of the subscribed symbols, and for each
    /// timestamp, book quote and message of the feed.
    /// </summary>
    public class Client
    {
        public delegate void NewQuoteEventHandler(object sender, NewQuoteEventArgs e);
        public delegate void NewTimestampEventHandler(object sender, NewTimestampEventArgs e);
        public delegate void NewBookQuoteEventHandler(object sender, NewBookQuoteEventArgs e);
        public delegate void NewMessageEventHandler(object sender, NewMessageEventArgs e);

        public class NewQuoteEventArgs : EventArgs
        {
            public NewQuoteEventArgs(Quote quote) { Quote = quote; }
            public Quote Quote { get; private set; }
        }

        public class NewTimestampEventArgs : EventArgs
        {
            public NewTimestampEventArgs(DateTime timestamp) { Timestamp = timestamp; }
            public DateTime Timestamp { get; private set; }
        }

        public class NewBookQuoteEventArgs : EventArgs
        {
            public NewBookQuoteEventArgs(BookQuote bookQuote) { BookQuote = bookQuote; }
            public BookQuote BookQuote { get; private set; }
        }

        public class NewMessageEventArgs : EventArgs
        {
            public NewMessageEventArgs(string message) { Message = message; }
            public string Message { get; private set; }
        }

        public event NewQuoteEventHandler NewQuote;
        public event NewTimestampEventHandler NewTimestamp;
        public event NewBookQuoteEventHandler NewBookQuote;
        public event NewMessageEventHandler NewMessage;

        private readonly object _lock = new object();
        private string _list = "";
        private HashSet<string> _subscribed = new HashSet<string>();
        private Dictionary<string, Quote> _quotes = new Dictionary<string, Quote>();
        /// <summary>
        /// The running subscription; its thread follows the feed while this is the same object.
        /// </summary>
        private volatile object _feed;

        /// <summary>
        /// Comma list of the subscribed symbols. Setting it replaces the subscription; "" ends it.
        /// </summary>
        public string Symbols
        {
            get { return _list; }
            set
            {
                lock (_lock)
                {
                    _list = value;
                    _subscribed = new HashSet<string>();
                    foreach (string symbol in value.Split(','))
                    {
                        if (symbol.Trim().Length > 0) _subscribed.Add(symbol.Trim());
                    }
                    if (_subscribed.Count == 0)
                    {
                        _feed = null;
                    }
                    else if (_feed == null)
                    {
                        object feed = new object();
                        _feed = feed;
                        Thread thread = new Thread(() => Follow(feed));
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the feed from its start and waits for more lines, until the subscription ends.
        /// </summary>
        private void Follow(object feed)
        {
            string path = Environment.GetEnvironmentVariable("VELRORIA_FEED");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Trace.TraceError("No feed: VELRORIA_FEED names no file");
                return;
            }
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (StreamReader reader = new StreamReader(stream))
            {
                string pending = "";
                while (_feed == feed)
                {
                    string text = reader.ReadToEnd();
                    if (text.Length == 0)
                    {
                        Thread.Sleep(50);
                        continue;
                    }
                    // A line is taken only once its end has been written.
                    pending += text;
                    int end;
                    while ((end = pending.IndexOf('\n')) >= 0 && _feed == feed)
                    {
                        OnLine(pending.Substring(0, end).Trim());
                        pending = pending.Substring(end + 1);
                    }
                }
            }
        }

        private void OnLine(string line)
        {
            string[] parts = line.Split(new char[] { ',' }, 2);
            if (parts.Length < 2) return;
            try
            {
                switch (parts[0])
                {
                    case "Q":
                        OnQuote(parts[1].Split(','));
                        break;
                    case "T":
                        if (NewTimestamp != null) NewTimestamp(this, new NewTimestampEventArgs(DateTime.Parse(parts[1], CultureInfo.InvariantCulture)));
                        break;
                    case "M":
                        if (NewMessage != null) NewMessage(this, new NewMessageEventArgs(parts[1]));
                        break;
                    case "B":
                        if (NewBookQuote != null) NewBookQuote(this, new NewBookQuoteEventArgs(new BookQuote(Encoding.ASCII.GetBytes(parts[1]))));
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("Bad feed line: {0} ({1})", line, e.Message);
            }
        }

        private void OnQuote(string[] fields)
        {
            string symbol = fields[0].Trim();
            Quote quote;
            if (!_quotes.TryGetValue(symbol, out quote))
            {
                quote = new Quote(symbol);
                _quotes.Add(symbol, quote);
            }
            for (int i = 1; i < fields.Length; i++)
            {
                string[] field = fields[i].Split(new char[] { '=' }, 2);
                quote.Set(field[0].Trim(), field[1].Trim());
            }
            bool subscribed;
            lock (_lock)
            {
                subscribed = _subscribed.Contains(symbol);
            }
            if (subscribed && NewQuote != null) NewQuote(this, new NewQuoteEventArgs(quote));
        }
    }
}
