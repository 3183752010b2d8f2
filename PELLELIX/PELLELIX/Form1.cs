/*
 * Relays market quotes from a velroria.Client to another process's window through WM_COPYDATA, and
 * takes text instructions back from that process by the same message. Client event handlers,
 * WndProc and chart threads put their work into Queue objects under each queue's SyncRoot lock. A
 * 150 ms UI timer, OnQTimer, drains those queues, updates symbols, logs and sends the results. A
 * one-second timer shows the clock and runs CheckSymbols. The executable's file name, kept in
 * sName, decides which window SendIt targets. Instructions are single-letter commands that
 * connect, add symbols, request charts or close the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace PELLELIX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Upper-cased executable name without its extension, or "TDS" when a debugger is attached;
        /// SendIt sends only when this is "TDS" or "TBDS".
        /// </summary>
        private String sName;
        /// <summary>
        /// SendIt looks the handle up by window title on every call; IntPtr.Zero means no such
        /// window was found.
        /// </summary>
        private IntPtr hEnsign = IntPtr.Zero;
        private IntPtr hTBytes = IntPtr.Zero;
        private SyviRel.Symbols symbols = new SyviRel.Symbols();
        /// <summary>
        /// Created in Form1_Load and set to null in Form1_FormClosed.
        /// </summary>
        private velroria.Client _client;
        private System.Windows.Forms.Timer qtimer = new Timer();
        private System.Windows.Forms.Timer timer = new Timer();
        /// <summary>
        /// Raw strings received by WndProc, later split into commands by OnInstruction.
        /// </summary>
        private Queue instructions = new Queue();
        /// <summary>
        /// SyviRel.Symbol objects built by PacketizeQuote, each passed to symbols.Update on the
        /// next queue tick.
        /// </summary>
        private Queue queue = new Queue();
        /// <summary>
        /// Strings of the form "symbol:last", enqueued beside each quote.
        /// </summary>
        private Queue log = new Queue();
        /// <summary>
        /// Formatted timestamps; only the last one drained in a tick stays in edtPulse.
        /// </summary>
        private Queue pulse = new Queue();
        /// <summary>
        /// Chart text filled by rc.GetChart on a worker thread and sent one entry at a time.
        /// </summary>
        private Queue data = new Queue();
        /// <summary>
        /// CheckSymbols compares these two across ticks and subscribes only once the added count
        /// has stopped changing.
        /// </summary>
        private int iSymbolsAdded = 0;
        private int iSymbolsCount = 0;
        /// <summary>
        /// When false, the next FormClosing skips the confirmation prompt; FormClosing sets it back
        /// to true every time.
        /// </summary>
        private bool bConfirmExit = true;
        /// <summary>
        /// Queue statistics shown in edtQueue: current length, largest length seen, and running sum
        /// of the length at each tick.
        /// </summary>
        private int iQueueNow = 0;
        private int iQueueMax = 0;
        private int iQueueTot = 0;
        /// <summary>
        /// Set by an 'L' list and cleared on connect; until an 'L' list arrives, AddSymbol ignores
        /// single symbols.
        /// </summary>
        private bool bListReceived = false;

        #region Constructors

        public Form1()
        {
            InitializeComponent();
            // Runs before the timers start, so sName and the title are in place before any tick
            // can reach SendIt.
            GetVersionAndPath();

            timer.Interval = 1000;
            timer.Tick += new EventHandler(OnTimer);
            timer.Enabled = true;
            qtimer.Interval = 150;
            qtimer.Tick += new EventHandler(OnQTimer);
            qtimer.Enabled = true;
            if (!Debugger.IsAttached)
            {
                WindowState = FormWindowState.Minimized;
            }

        }

        #endregion

        #region Start/Stop
        /// <summary>
        /// The timer stays off during the work, so a slow tick cannot overlap the next one.
        /// </summary>
        void OnTimer(object sender, EventArgs eArgs)
        {
            timer.Enabled = false;
            SetTime();
            CheckSymbols();
            timer.Enabled = true;
        }

        /// <summary>
        /// Returns the larger value; when the two are equal it returns i2, which is the same
        /// number.
        /// </summary>
        int MyMaxInt(int i1, int i2)
        {
            if (i1 > i2) return i1;
            else return i2;
        }

        /// <summary>
        /// Drains the queues in a fixed order each tick: quotes, log lines, instructions, chart
        /// data, then pulse. The timer is off for the whole tick and is re-enabled in finally.
        /// </summary>
        void OnQTimer(object sender, EventArgs eArgs)
        {
            qtimer.Enabled = false;
            try
            {
                String s = "";

                // The queue lock is released before the log lock is taken. PacketizeQuote takes
                // queue and then log, so both code paths lock in the same order.
                lock (queue.SyncRoot)
                {
                    iQueueNow = queue.Count;
                    iQueueMax = MyMaxInt(iQueueNow, iQueueMax);
                    // Queue lengths of 3, 0 and 5 over three ticks give a Total of 8.
                    iQueueTot += iQueueNow;
                    if (iQueueTot < 0) iQueueTot = 0;

                    try
                    {
                        // {0,3} right-aligns in three characters; {0:0,0} groups digits and shows
                        // at least two of them, so 12345 gives "12,345" and 5 gives "05".
                        s = s + "Queue: " + string.Format("{0,3}", iQueueNow);
                        s = s + "  Max: " + string.Format("{0:0,0}", iQueueMax);
                        s = s + "  Total: " + string.Format("{0:0,0}", iQueueTot);
                    }
                    catch
                    {
                        s = "ERROR";
                        throw;
                    }

                    String r = "";
                    String test = "";
                    SyviRel.Symbol _symbol;
                    // All Update results are joined and go out in a single SendIt. The symbol
                    // typed in edtSymbol is also logged when cbTestIt is checked.
                    while (queue.Count != 0)
                    {
                        _symbol = (SyviRel.Symbol)queue.Dequeue();
                        if (_symbol.sSymbol == edtSymbol.Text)
                        {
                            test = symbols.Update(_symbol);
                            if (cbTestIt.Checked) LogIt(test);
                            r = r + test;
                        }
                        else
                        {
                            r = r + symbols.Update(_symbol);
                        }
                    }
                    // Nothing is sent when every Update returned an empty string.
                    if (r.Length > 0) SendIt(r);
                }

                lock (log.SyncRoot)
                {
                    String sl;
                    String[] sa;
                    while (log.Count != 0)
                    {
                        sl = (String)log.Dequeue();
                        // sa[0] is the symbol and sa[1] the last price, split at the colon that
                        // PacketizeQuote inserted.
                        sa = sl.Split(':');
                        if (edtSymbol.Text == sa[0])
                        {
                            edtSymbol.Text = sa[0];
                            edtPrice.Text = sa[1];
                        }
                        if(cbShowData.Checked) LogIt(sl);
                    }
                }

                // The lock is held while commands run, so WndProc waits to enqueue until this loop
                // ends.
                lock (instructions.SyncRoot)
                {
                    String sl;
                    while (instructions.Count != 0)
                    {
                        sl = (String)instructions.Dequeue();
                        OnInstruction(sl);
                    }
                }

                lock (data.SyncRoot)
                {
                    while (data.Count != 0)
                    {
                        // Logged before the dequeue, so the count includes the entry about to be
                        // sent.
                        LogIt("Sending Chart Data: " + data.Count);
                        String sl = (String)data.Dequeue();
                        if (sl.Length > 0)
                        {
                            if(cbShowRefresh.Checked) LogIt(sl);
                            SendIt(sl);
                        }
                    }
                }

                lock (pulse.SyncRoot)
                {
                    String sl;
                    while (pulse.Count != 0)
                    {
                        sl = (String)pulse.Dequeue();
                        if (sl.Length > 0)
                        {
                            edtPulse.Text = sl;
                        }
                    }
                }

                edtQueue.Text = s;
            }
            finally
            {
                // A tick that throws, e.g. on a short instruction, still leaves the queues running
                qtimer.Enabled = true;
            }

        }

        #endregion

        #region Process TDS/TBDS
        /// <summary>
        /// Copies the string to the target window with a synchronous SendMessage. Nothing is sent
        /// when sName is neither "TDS" nor "TBDS", or when no window has the title looked up.
        /// </summary>
        private void SendIt(String s)
        {
            // Copydata Structure is the ID and the String
            NativeMethods.CopyDataStruct cds = new NativeMethods.CopyDataStruct();
            cds.ID = "1";
            cds.sData = s;
            // One more than the string length, e.g. "abc" gives 4.
            cds.iLength = cds.sData.Length + 1;

            if (sName == "TDS")
            {
                hEnsign = NativeMethods.FindWindow(null, "Ensign");
                if (!hEnsign.Equals(IntPtr.Zero))
                {
                    NativeMethods.SendMessage(hEnsign, NativeMethods.WM_COPYDATA, 0, ref cds);
                }
            }
            else if (sName == "TBDS")
            {
                hTBytes = NativeMethods.FindWindow(null, "TBytes");
                if (!hTBytes.Equals(IntPtr.Zero))
                {
                    NativeMethods.SendMessage(hTBytes, NativeMethods.WM_COPYDATA, 0, ref cds);
                }
            }
            else return;

        }

        /// <summary>
        /// Receiving from TDS/TBDS
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Every WM_COPYDATA payload is queued for OnQTimer rather than handled here. All
            // messages, including this one, still go on to base.WndProc.
            NativeMethods.CopyDataStruct cds;

            switch (m.Msg) 
            {
                case NativeMethods.WM_COPYDATA:
                    cds = (NativeMethods.CopyDataStruct)m.GetLParam(typeof(NativeMethods.CopyDataStruct));
                    lock (instructions.SyncRoot)
                    {
                        instructions.Enqueue(cds.sData);
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        private void edtLog_DoubleClick(object sender, EventArgs e)
        {
            edtLog.Text = "";
        }

        /// <summary>
        /// sTime is a count of seconds since the Unix epoch, and the offset is fixed whatever the
        /// date. For example, "3600" lands one hour after the epoch, which becomes five hours
        /// before it. Non-numeric text makes Convert.ToInt64 throw.
        /// </summary>
        private DateTime GetCentralDateTimeFromUTCString(String sTime)
        {
            // Central time is taken as UTC minus 6 hours

            DateTime t = new DateTime(1970, 1, 1);

            // Get the UTC long
            long lTime;
            lTime = Convert.ToInt64(sTime);
            t = t.AddSeconds(lTime);

            // Make it Central
            t = t.AddHours(-6.0);

            return t;
        }

        /// <summary>
        /// Runs on the thread started by RequestChart. obj has the form
        /// "symbol,interval,start,stop", with start and stop in epoch seconds, e.g. "XYZ,5,0,60".
        /// rc.GetChart fills the shared data queue, and OnQTimer sends that queue.
        /// </summary>
        private void GetChart(object obj)
        {
            // The controls are read, and IsValidUser logs, on the UI thread
            if ((bool)Invoke(new Func<bool>(IsValidUser)))
            {
                String s = (String)obj;
                String[] ts;
                ts = s.Split(',');

                BarChart.RequestChart rc = new BarChart.RequestChart();
                // The text boxes are read through Invoke because this method is not on the UI
                // thread.
                rc.sUsername = (String)Invoke(new Func<String>(() => edtUsername.Text));
                rc.sPassword = (String)Invoke(new Func<String>(() => edtPassword.Text));
                rc.sSymbol = ts[0];
                rc.sInterval = ts[1];
                rc.dtStartDateTime = GetCentralDateTimeFromUTCString(ts[2]);
                rc.dtStopDateTime = GetCentralDateTimeFromUTCString(ts[3]);
                rc.sEnsign = symbols.GetEnsignSymbol(rc.sSymbol);
                rc.GetChart(ref data);
            }
        }

        /// <summary>
        /// Gives each 'R' instruction its own thread, so a chart download does not stall the queue
        /// timer.
        /// </summary>
        private void RequestChart(String sLine)
        {
            System.Threading.Thread t;
            t = new System.Threading.Thread(GetChart);
            t.Start(sLine);                
        }


        #endregion

        #region Process VelroRia

        /// <summary>
        /// Reached only from CheckSymbols and sends the full list, never a difference.
        /// </summary>
        private void SubscribeSymbols()
        {
            // Ensign symbols are different from VelroRia symbols
            _client.Symbols = symbols.GetSymbolList();
        }

        /// <summary>
        /// Splits on CR and LF and logs each non-blank line. The first character is the command,
        /// and the text after the first two characters is its argument, so "S XYZ" runs
        /// AddSymbol("XYZ"). Unknown letters and 'l' do nothing.
        /// </summary>
        private void OnInstruction(object obj)
        {
            String sLine = (String)obj;
            String[] sLines = sLine.Split('\r', '\n');

            char c;
            foreach (String s in sLines)
            {
                if (s.Trim() != "")
                {
                    LogIt(s);

                    c = s[0];
                    // The first two characters are dropped: the command letter and one separator.
                    sLine = s.Remove(0, 2);

                    switch (c)
                    {
                        case 'C':
                            MyConnect(sLine);
                            break;
                        case 'E':
                            MyCloseProgram();
                            break;
                        case 'D':
                            MyDisconnect();
                            break;
                        case 'L':
                            AddSymbolList(sLine);
                            break;
                        case 'S':
                            AddSymbol(sLine);
                            break;
                        case 'R':
                            RequestChart(sLine);
                            break;
                        case 'l':
                            break;
                        case 's':
                            RemoveSymbol(sLine);
                            break;
                    }
                }
            }
        }

        private void MyCloseProgram()
        {
            // With cbAutoExit unchecked the form stays open, but the flag remains false until the
            // next close attempt.
            bConfirmExit = false;
            if (cbAutoExit.Checked) Close();
        }

        /// <summary>
        /// Fields are comma separated: index 0 is skipped, then username, password, account and
        /// reconnect, e.g. "x,ENabc,pw,acct,1". Too few fields throw after the earlier boxes are
        /// already filled.
        /// </summary>
        private void MyConnect(String sLine)
        {
            bListReceived = false;
            String[] sa;
            sa = sLine.Split(',');
            try
            {
                edtUsername.Text = sa[1];
                edtPassword.Text = sa[2];
                edtAccount.Text = sa[3];
                edtReconnect.Text = sa[4];
                MyConnect();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Credentials reach the static velroria.Connection only when the username passes
        /// IsValidUser. Otherwise nothing changes.
        /// </summary>
        private void MyConnect()
        {
            if (IsValidUser())
            {
                velroria.Connection.Username = edtUsername.Text;
                velroria.Connection.Password = edtPassword.Text;
                velroria.Connection.Properties["timestampcorrectionenabled"] = false;
            }
        }

        private void MyResetWindow()
        {
        }

        private void MyPing()
        {
        }

        /// <summary>
        /// Clears the subscription string but keeps the client object.
        /// </summary>
        private void MyDisconnect()
        {
            _client.Symbols = "";
        }

        /// <summary>
        /// Upper-cases and trims each entry, and skips entries shorter than two characters or
        /// already in lbEnsign. For example, " xyz, a ,XYZ" adds XYZ once and drops "A". The whole
        /// list is resubscribed even when nothing new was added.
        /// </summary>
        private void AddSymbolList(String sEnsignList)
        {
            bListReceived = true;
            String[] sa;
            sa = sEnsignList.Split(',');
            String sSymbol;
            foreach (String s in sa)
            {
                sSymbol = s.ToUpper().Trim();
                if (sSymbol.Length >= 2 && lbEnsign.Items.IndexOf(sSymbol) < 0)
                {
                    lbEnsign.Items.Add(sSymbol);
                    symbols.Add(sSymbol, sName);
                }
            }
            _client.Symbols = symbols.GetSymbolList();
        }

        /// <summary>
        /// Unlike AddSymbolList, this neither trims nor upper-cases. The list box gets the symbol
        /// only when symbols.Add accepts it.
        /// </summary>
        private void AddSymbol(String sEnsign)
        {
            if (!bListReceived) return;

            if (lbEnsign.Items.IndexOf(sEnsign) < 0)
            {
                if (symbols.Add(sEnsign, sName))
                {
                    lbEnsign.Items.Add(sEnsign);
                }
                // Always and only resubscribe to all of them.
                _client.Symbols = symbols.GetSymbolList();
            }
        }

        private void RemoveSymbol(String sLine)
        {
            LogIt(sLine);
        }

        /// <summary>
        /// Writes nothing when cbLogIt is unchecked or the text is empty. The log is cleared once
        /// it passes 100,000 lines, and any exception is swallowed. Callers off the UI thread reach
        /// this method through BeginInvoke.
        /// </summary>
        private void LogIt(String s)
        {
            try
            {
                if (cbLogIt.Checked && s.Length > 0)
                {
                    edtLog.AppendText(s + "\r\n");
                    if (edtLog.Lines.Length > 100000)
                    {
                        edtLog.Text = "";
                    }
                }
            }
            catch
            {
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            _client = new velroria.Client();
            // Four client events are wired: NewQuote feeds the queues, NewTimestamp feeds the
            // pulse queue, NewMessage goes to the log, and NewBookQuote only traces.
            _client.NewTimestamp += new velroria.Client.NewTimestampEventHandler(_client_NewTimestamp);
            _client.NewQuote += new velroria.Client.NewQuoteEventHandler(_client_NewQuote);
            _client.NewBookQuote += new velroria.Client.NewBookQuoteEventHandler(_client_NewBookQuote);
            _client.NewMessage += new velroria.Client.NewMessageEventHandler(_client_NewMessage);
        }

        void _client_NewQuote(object sender, velroria.Client.NewQuoteEventArgs e)
        {
            PacketizeQuote(e.Quote);
        }

        void _client_NewBookQuote(object sender, velroria.Client.NewBookQuoteEventArgs e)
        {
            Trace.TraceInformation("New book quote received. Source: {0}", Encoding.ASCII.GetString(e.BookQuote.Source));
        }

        void _client_NewTimestamp(object sender, velroria.Client.NewTimestampEventArgs e)
        {
            Trace.TraceInformation("New timestamp: {0}", e.Timestamp);
            String s = e.Timestamp.ToString("F");
            lock (pulse.SyncRoot)
            {
                pulse.Enqueue(s);
            }
        }

        void _client_NewMessage(object sender, velroria.Client.NewMessageEventArgs e)
        {
            // Posts to the UI thread without waiting, because LogIt touches controls.
            BeginInvoke(new Action<String>(LogIt), e.Message.ToString());
        }

        #endregion

        #region Security

        /// <summary>
        /// True when the upper-cased username starts with EN or TB, so "enxyz" passes and "E" fails
        /// the length check. The result is logged either way.
        /// </summary>
        private bool IsValidUser()
        {
            bool b = false;
            String s = edtUsername.Text.ToUpper();

            if (s.Length >= 2 && s[0] == 'E' && s[1] == 'N') // is EN*** or TB***
            {
                b = true;
            }
            if (s.Length >= 2 && s[0] == 'T' && s[1] == 'B')
            {
                b = true;
            }

            if (b) LogIt("Valid Ensign user");
            else LogIt("Invalid Ensign user");

            return b;
        }

        #endregion

        #region Misc
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_client != null)
            {
                // The subscription is emptied before the reference is dropped.
                _client.Symbols = "";
                _client = null;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// For example, "tbds.exe" gives sName "TBDS". The version shown is the executable's last
        /// write time, and the icon file is looked up by a relative path.
        /// </summary>
        private void GetVersionAndPath()
        {
            String sPath = Application.ExecutablePath;
            sName = Path.GetFileNameWithoutExtension(sPath).ToUpper();
            if (System.Diagnostics.Debugger.IsAttached)
            {
                sName = "TDS";
                Text = "TDS";
            }
            edtPath.Text = sPath;
            if (File.Exists(sPath))
            {
                DateTime d = File.GetLastWriteTime(sPath);
                edtVersion.Text = d.ToString("F");
                if (sName != "") this.Text = sName;

                if (sName == "TDS" || sName == "TBDS")
                {
                    if (File.Exists("TB.ICO"))
                    {
                        Icon = new Icon("TB.ICO");
                    }
                }
            }
        }

        private void SetTime()
        {
            DateTime d = DateTime.Now;
            String s = d.ToString("F");
            edtTime.Text = s;
        }

        /// <summary>
        /// Debounces subscriptions. Added counts of 3 then 3 subscribe on the second tick, and 3,
        /// 5, 5 subscribe on the third; zero does nothing.
        /// </summary>
        private void CheckSymbols()
        {
            if (iSymbolsAdded == 0)
            {
                return;
            }
            if (iSymbolsAdded == iSymbolsCount)
            {
                SubscribeSymbols();
                iSymbolsAdded = 0;
                iSymbolsCount = 0;
                return;
            }
            iSymbolsCount = iSymbolsAdded;
        }

        #endregion

        private void lbEnsign_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lbEnsign.Items.Count == 0 || lbEnsign.SelectedItem == null) return;
            try
            {
                String sSymbol;
                sSymbol = lbEnsign.SelectedItem.ToString();
                // Shows the text returned by symbols.IsValid for the double-clicked entry.
                MessageBox.Show(symbols.IsValid(sSymbol));
            }
            catch
            {
                throw;
            }
        }

        private void button1_Click_2(object sender, EventArgs e)
        {

        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (bConfirmExit)
            {
                DialogResult dr = MessageBox.Show("Exit " + sName + "?", "Confirm", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            // Reset even when the close is cancelled, so a later manual close prompts again.
            bConfirmExit = true;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Quotes

        /// <summary>
        /// Copies the "combined" session and quote fields into a SyviRel.Symbol, mostly as strings,
        /// and forces the change for $TICX to "0". It then queues the symbol and a log line under
        /// nested locks, queue then log. Any exception is traced and the quote is dropped.
        /// </summary>
        private void PacketizeQuote(velroria.Quote quote)
        {
            try
            {
                velroria.Session session = quote != null ? quote.Sessions["combined"] : null;
                SyviRel.Symbol _symbol = new SyviRel.Symbol(quote.Symbol);

                _symbol.sOpen1 = session.Open1.ToString();
                _symbol.sOpen2 = session.Open2.ToString();
                _symbol.sClose1 = session.Close1.ToString();
                _symbol.sClose2 = session.Close2.ToString();
                _symbol.sHigh = session.High.ToString();
                _symbol.sLow = session.Low.ToString();
                _symbol.sLast = session.Last.ToString();
                _symbol.sAsk = quote.Ask.ToString();
                _symbol.sBid = quote.Bid.ToString();
                _symbol.sChange = session.Change.ToString();
                _symbol.sBidSize = quote.BidSize.ToString();
                _symbol.sAskSize = quote.AskSize.ToString();
                _symbol.sVolume = session.Volume.ToString();
                _symbol.sTickVol = session.LastSize.ToString();

                _symbol.dtTickTime = quote.Timestamp;
                _symbol.cRecord = quote.Record;
                _symbol.cSubRecord = quote.Subrecord;
                _symbol.cExchange = quote.Exchange;
                _symbol.cElement = quote.Element;
                _symbol.sSession = session.TradeSession;
                if (_symbol.sSymbol == "$TICX")
                {
                    _symbol.sChange = "0";
                }
                _symbol.SetStockFlag();
                _symbol.SetIndexFlag();                

                _symbol.uiVolume = session.Volume;

                lock (queue.SyncRoot)
                {
                    queue.Enqueue(_symbol);
                    lock (log.SyncRoot)
                    {
                        log.Enqueue(_symbol.sSymbol + ":" + _symbol.sLast);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error in NewQuote: {0}", ex.Message);
            }
        }
#endregion

        /// <summary>
        /// Runs from a hidden button. Compares three fixed DateTime values and logs "Less" when the
        /// left one is earlier. The default DateTime is the minimum, so only the second comparison
        /// logs.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            DateTime dtEdit = new DateTime(2009, 6, 3, 5, 0, 0);
            DateTime dtError = new DateTime();
            DateTime dtTest2 = new DateTime(2009, 6, 3, 4, 45, 0);

            int i;
            i = dtEdit.CompareTo(dtError);
            if (i < 0) LogIt("Less");
            i = dtTest2.CompareTo(dtEdit);
            if (i < 0) LogIt("Less");
            i = dtEdit.CompareTo(dtTest2);
            if (i < 0) LogIt("Less");

        }
    }
}
