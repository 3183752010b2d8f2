/*
 * Turns parsed market-feed records into text blocks that list only what changed, for a set of
 * registered symbols. Symbols keeps one stored Symbol per key in a SortedList. Add registers a
 * symbol, and Update takes a freshly parsed Symbol, copies its record codes into the stored one
 * and calls the stored object's Set* methods. Each Set* method saves a field and returns a
 * "key=value\r\n" line, usually only when the value changed. FeedTime adds a "U=" seconds line
 * whenever the tick time differs from the last one written. Update wraps the collected lines in
 * S=, X= and F= lines, or returns an empty string when no field line was produced.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SyviRel
{
  public class FeedTime
  {
    // Time check used for feed detail (SetTime).
    private static DateTime dtTickTime; 
    private static readonly DateTime dt1970 = new DateTime(1970, 1, 1);

    // Return the time line if time has changed.
    public string SetTime(Symbol s)
    {
      // A default DateTime (year 1) means the record carried no tick time, so no line is written.
      if (s.dtTickTime.Year <= 1)
        return "";
      // A time equal to the last one written, from any symbol, gives an empty string; the stored
      // time changes only when a line is produced.
      if (s.dtTickTime.CompareTo(SyviRel.FeedTime.dtTickTime) == 0)
        return "";
      SyviRel.FeedTime.dtTickTime = s.dtTickTime;
      return "U=" + GetUTCTime(SyviRel.FeedTime.dtTickTime).ToString() + "\r\n";
    }

    // Time conversion to seconds since 1970.
    private long GetUTCTime(DateTime dt)
    {
      long tt = 0;
      try
      {
        // Tick subtraction ignores DateTime.Kind, so this fixed hour is the only shift applied
        // before counting seconds from 1970-01-01.
        dt = dt.AddHours(1);
        // For example, 1970-01-02 00:00 becomes 86400 plus the 3600 added above.
        tt = (dt.Ticks - dt1970.Ticks) / TimeSpan.TicksPerSecond;
      }
      catch
      {
        tt = 0;
        throw;
      }
      return tt;

    }  // end of GetUTCTime

  }
  /// <summary>
  /// Holds one symbol's latest feed values as strings, plus record codes and flags. As the stored
  /// copy inside Symbols it is the baseline the Set* methods compare against; as an incoming record
  /// it is what Update reads from.
  /// </summary>
  public class Symbol
  {

    public string sSymbol;
    public string sEnsign;
    public string sExchange;

    public string sOpen1;
    public string sOpen2;
    public string sClose1;
    public string sClose2;
    public string sChange;

    public string sHigh;
    public string sLow;

    public string sLast;
    public string sBid;
    public string sAsk;

    public string sTickVol;
    public string sVolume;
    public string sAskSize;
    public string sBidSize;
    public string sOpenInt;
    public string sTime;

    public string sUpdates;
    public string sSession;

    /// <summary>
    /// Feed codes: Update switches on cRecord, cSubRecord and cElement, while SetStockFlag and
    /// SetTradeFlag switch on cExchange.
    /// </summary>
    public char cRecord;
    public char cSubRecord;
    public char cExchange;
    public char cElement;

    public bool bValid;
    public bool bIsStock;
    public bool bIsIndex;

    public bool bIsTrade;
    /// <summary>
    /// Zero until the first Update for this stored symbol. That first Update emits low, high, open
    /// and open interest without needing an update record, then sets this to 1.
    /// </summary>
    public int iUpdates;
    public DateTime dtTickTime;
    public FeedTime oFeedTime;

    /// <summary>
    /// Index volume total from the previous update; Update derives the tick volume as the
    /// difference from it.
    /// </summary>
    public uint uiPrevVol;
    public uint uiVolume;

    /// <summary>
    /// Last times a bid or ask line was written, used by Update to limit how often size-only
    /// refreshes are sent.
    /// </summary>
    public DateTime dtBidTime;
    public DateTime dtAskTime;

    public Symbol( string sSymbol)
    {
      Initialize();
      this.sSymbol = sSymbol;
    }
    public Symbol( string sSymbol, string sEnsign)
    {
      Initialize();
      this.sSymbol = sSymbol;
      this.sEnsign = sEnsign;
    }
    /// <summary>
    /// Sets every string to empty so that the Set* comparisons and the empty checks in Update start
    /// from a known baseline.
    /// </summary>
    private void Initialize()
    {
      this.sSymbol = "";
      this.sEnsign = "";
      this.sExchange = "";

      this.sOpen1 = "";
      this.sOpen2 = "";
      this.sClose1 = "";
      this.sClose2 = "";
      this.sChange = "";

      this.sHigh = "";
      this.sLow = "";
      this.sLast = "";
      this.sBid = "";
      this.sAsk = "";

      this.sTickVol = "";
      this.sVolume = "";
      this.sAskSize = "";
      this.sBidSize = "";
      this.sOpenInt = "";
      this.sUpdates = "";
      this.sSession = "";

      this.cRecord = ' ';
      this.cSubRecord = ' ';
      this.cExchange = ' ';
      this.cElement = ' ';

      this.bValid = false;
      this.bIsStock = false;
      this.bIsIndex = false;
      this.bIsTrade = false;

      this.uiPrevVol = 0;
      this.uiVolume = 0;
      this.iUpdates = 0;
      this.oFeedTime = new FeedTime();
    }

    /// <summary>
    /// Only ever sets the flag: a symbol beginning with '$' is marked as an index and nothing here
    /// clears it again; an empty symbol is left unchanged.
    /// </summary>
    public void SetIndexFlag()
    {
      if(sSymbol.Length == 0)return;
      if (sSymbol[0] == '$') bIsIndex = true;
    }
    /// <summary>
    /// Starts from false, so a symbol beginning with '$', or an exchange code not listed below,
    /// stays non-stock. For example 'Q' gives true and 'M' gives false; the codes giving true are
    /// A, a, D, F, f, I, N, n, Q, q and U.
    /// </summary>
    public void SetStockFlag()
    {
      bIsStock = false;
      if(sSymbol.IndexOf('$') == 0) return;
      switch(cExchange)
      {
        // skip index feeds.
        case '$':
          bIsStock = false;
          break;

          // stock feeds.
        case '0':
          bIsStock = false;
          break;

        case 'A':
          bIsStock = true;
          break;

        case 'a':
          bIsStock = true;
          break;

        case 'B':
          bIsStock = false;
          break;

        case 'C':
          bIsStock = false;
          break;

        case 'c':
          bIsStock = false;
          break;

        case 'D':
          bIsStock = true;
          break;

        case 'E':
          bIsStock = false;
          break;

        case 'F':
          bIsStock = true;
          break;

        case 'f':
          bIsStock = true;
          break;

        case 'G':
          bIsStock =  false;
          break;

        case 'I':
          bIsStock =  true;
          break;

        case 'J':
          bIsStock = false;
          break;

        case 'j':
          bIsStock = false;
          break;

        case 'K':
          bIsStock = false;
          break;

        case 'L':
          bIsStock = false;
          break;

        case 'M':
          bIsStock = false;
          break;

        case 'm':
          bIsStock = false;
          break;

        case 'N':
          bIsStock = true;
          break;

        case 'n':
          bIsStock = true;
          break;

        case 'O':
          bIsStock = false;
          break;

        case 'o':
          bIsStock = false;
          break;

        case 'P':
          bIsStock = false;
          break;

        case 'Q':
          bIsStock = true;
          break;

        case 'q':
          bIsStock = true;
          break;

        case 'U':
          bIsStock = true;
          break;

        case 'W':
          bIsStock = false;
          break;

        case 'Z':
          bIsStock = false;
          break;

      }

    }
    public string Test(string s)
    {
      return s + " Dana";
    }

    /// <summary>
    /// munge string into double value.
    /// </summary>
    public double GetDouble(string sValue)
    {
      double dValue = 0;
      try
      {
        dValue = Convert.ToDouble(sValue);
      }
      catch
      {
      }

      return dValue;
    }
    /// <summary>
    /// The setters share one pattern: an unchanged value returns an empty string, otherwise the
    /// field is stored and one tagged line is returned, here I=.
    /// </summary>
    public string SetOpenInterest(string sOpenInt)
    {
      if (this.sOpenInt == sOpenInt)return "";
      this.sOpenInt = sOpenInt;
      return "I=" + this.sOpenInt + "\r\n";
    }
    public string SetChange(string sChange)
    {
      if (this.sChange == sChange)return "";
      this.sChange = sChange;
      return "N=" + this.sChange + "\r\n";
    }
    public string SetVolume(string sVolume)
    {
      if (this.sVolume == sVolume)return "";
      this.sVolume = sVolume;
      return "V=" + this.sVolume + "\r\n";
    }
    public string SetOpen1(string sOpen1)
    {
      if (this.sOpen1 == sOpen1)return "";
      this.sOpen1 = sOpen1;
      return "O=" + this.sOpen1 + "\r\n";
    }
    public string SetHigh(string sHigh)
    {
      if (this.sHigh == sHigh) return "";
      this.sHigh = sHigh;
      return "H=" + this.sHigh + "\r\n";
    }
    /// <summary>
    /// bIsTrade becomes true only for exchange A, N or Q combined with one of the session codes
    /// listed in that exchange's branch. Any other exchange or session leaves it false. For example
    /// exchange 'Q' with session "Y" is a trade, while 'N' with "Y" is not.
    /// </summary>
    public void SetTradeFlag()
    {
      bIsTrade = false;
      if( this.cExchange == 'A' || this.cExchange == 'N')
      {
        // "@";   // START OF DAY
        if(this.sSession == "@")
        {
          bIsTrade = true;
          return;
        }
        //"E";   // EUROPEAN BLOCK (STARTED 3:30AM MIDNITE)
        if(this.sSession == "E")
        {
          bIsTrade = true;
          return;
        }
        //"F";   // FIRST PERIOD (STARTED MIDNITE)
        if(this.sSession == "F")
        {
          bIsTrade = true;
          return;
        }
        //"K";   // SIXTH PERIOD
        if(this.sSession == "K")
        {
          bIsTrade = true;
          return;
        }
        //"V";   // SECOND PERIOD
        if(this.sSession == "V")
        {
          bIsTrade = true;
          return;
        }
        //"X";   // FOURTH PERIOD
        if(this.sSession == "X")
        {
          bIsTrade = true;
          return;
        }
        //"5";   // CLOSING AUCTION COMPLETED
        if(this.sSession == "5")
        {
          bIsTrade = true;
          return;
        }
        //"6";   // OPENING AUCTION COMPLETED
        if(this.sSession == "6")
        {
          bIsTrade = true;
          return;
        }
        //"9";   // SPECIALISTS CLOSING TRADE
        if(this.sSession == "9")
        {
          bIsTrade = true;
          return;
        }
        //"T";   // THIRD PERIOD (SATARTED 9:30AM EST)
        if(this.sSession == "T")
        {
          bIsTrade = true;
          return;
        }

      }
      else if(this.cExchange == 'Q')
      {
        //"@";   // START OF DAY
        if(this.sSession == "@")
        {
          bIsTrade = true;
          return;
        }
        if(this.sSession == "A")
        {
          bIsTrade = true;
          return;
        }
        if(this.sSession == "B")
        {
          bIsTrade = true;
          return;
        }
        if(this.sSession == "D")
        {
          bIsTrade = true;
          return;
        }
        if(this.sSession == "O")
        {
          bIsTrade = true;
          return;
        }
        //"1";   // CLOSING TRADE
        if(this.sSession == "1")
        {
          bIsTrade = true;
          return;
        }
        //"6";   // OPENING CROSS COMPLETED
        if(this.sSession == "6")
        {
          bIsTrade = true;
          return;
        }
        //"5";   // CLOSING CROSS COMPLETED
        if(this.sSession == "5")
        {
          bIsTrade = true;
          return;
        }
        //"E";   // EUROPEAN BLOCK (STARTED 3:30AM MIDNITE)
        if(this.sSession == "E")
        {
          bIsTrade = true;
          return;
        }
        //"F";   // FIRST PERIOD (STARTED MIDNITE)
        if(this.sSession == "F")
        {
          bIsTrade = true;
          return;
        }
        //"K";   // SIXTH PERIOD
        if(this.sSession == "K")
        {
          bIsTrade = true;
          return;
        }
        //"S";   // SECOND PERIOD
        if(this.sSession == "S")
        {
          bIsTrade = true;
          return;
        }
        //"V";   // FOURTH PERIOD
        if(this.sSession == "V")
        {
          bIsTrade = true;
          return;
        }
        //"X";   // THIRD PERIOD (SATARTED 9:30AM EST)
        if(this.sSession == "X")
        {
          bIsTrade = true;
          return;
        }
        //"T";   // CALL/FIXING AUCTION
        if(this.sSession == "T")
        {
          bIsTrade = true;
          return;
        }
        //"Y";   // CONTINUOUS TRADING
        if(this.sSession == "Y")
        {
          bIsTrade = true;
          return;
        }
      }
    }
    /// <summary>
    /// With bUpdate true the C= line is written even when the price repeats, so each notifying
    /// record reports its last price.
    /// </summary>
    public string SetLast(string sLast, bool bUpdate)
    {
      if (!bUpdate && this.sLast == sLast)return "";
      this.sLast = sLast;
      return "C=" + this.sLast + "\r\n";
    }
    /// <summary>
    /// Has no change check: every call stores the value and emits a T= line.
    /// </summary>
    public string SetTickVolume(string sTickVol)
    {
      this.sTickVol = sTickVol;
      return "T=" + this.sTickVol + "\r\n";
    }
    public string SetExchange(string sExchange)
    {
      // The name "Unknown" leaves the stored exchange untouched and emits nothing; GetExchange
      // returns that name for code '0'.
      if(sExchange == "Unknown") return "";
      this.sExchange = sExchange;
      return "E=" + this.sExchange + "\r\n";
    }
    public string SetLow(string sLow)
    {
      if (this.sLow == sLow)return "";
      this.sLow = sLow;
      return "L=" + this.sLow + "\r\n";
    }
    public string SetBid(string sBid)
    {
      if (this.sBid == sBid)return "";
      this.sBid = sBid;
      return "B=" + this.sBid + "\r\n";
    }
    public string SetAsk(string sAsk)
    {
      if (this.sAsk == sAsk)return "";
      this.sAsk = sAsk;
      return "A=" + this.sAsk + "\r\n";
    }
    public string SetBidSize(string sBidSize)
    {
      if (this.sBidSize == sBidSize)return "";
      this.sBidSize = sBidSize;
      return "b=" + this.sBidSize + "\r\n";
    }
    public string SetAskSize(string sAskSize)
    {
      if (this.sAskSize == sAskSize)return "";
      this.sAskSize = sAskSize;
      return "a=" + this.sAskSize + "\r\n";
    }
  }


  /// <summary>
  /// Registry of stored Symbol objects, keyed by symbol text with its leading prefix characters
  /// removed. The SortedList keeps keys in order, so GetSymbolList reports them sorted.
  /// </summary>
  public class Symbols
  {
    SortedList sl = new SortedList();

    public Symbols() { }
    public string IsValid(string sEnsign)
    {
      // Input is upper-cased and trimmed, and its first two characters are dropped before the
      // lookup, so "XYABC" looks up "ABC".
      sEnsign = sEnsign.ToUpper().Trim();
      if (sEnsign.Length < 2) return "Invalid Symbol";
      string sKey = sEnsign.Remove(0, 2);
      int i = sl.IndexOfKey(sKey);
      if (i < 0) return "Invalid Symbol";

      Symbol s = (Symbol)sl.GetByIndex(i);
      // A registered key is reported valid only once Update has received a record for it and set
      // bValid.
      if (s.bValid) return "Valid Symbol";

      return "Invalid Symbol";
    }
    public bool Add(string sEnsign, string sName)
    {
      sEnsign = sEnsign.ToUpper().Trim();
      // For the name "TBDS" only one prefix character is dropped, so "XABC" becomes key "ABC"; any
      // other name drops two. In both paths an empty or already present key returns false and
      // leaves the stored Symbol as it was.
      if( sName == "TBDS")
      {
        if (sEnsign.Length < 1) return false;
        string sKey = sEnsign.Remove(0, 1);
      
        int i = sl.IndexOfKey(sKey);
        if (i >= 0) return false;
        if (sKey.Length == 0) return false;
        Symbol s = new Symbol(sKey, sEnsign);
        sl.Add(sKey, s);
        return true;

      }
      if (sEnsign.Length < 2) return false;
      string ssKey = sEnsign.Remove(0, 2);
      
      int ii = sl.IndexOfKey(ssKey);
      if (ii >= 0) return false;
      if (ssKey.Length == 0) return false;
      Symbol ss = new Symbol(ssKey, sEnsign);
      sl.Add(ssKey, ss);
      return true;

    }
    /// <summary>
    /// Looks up the stripped key and returns the full text it was registered with; an unknown key
    /// is returned unchanged.
    /// </summary>
    public string GetEnsignSymbol(string sSymbol)
    {
      int i = sl.IndexOfKey(sSymbol);
      if (i >= 0)
      {
        Symbol s = (Symbol)sl.GetByIndex(i);
        return s.sEnsign;
      }
      return sSymbol;
    }
    /// <summary>
    /// Joins the keys in sorted order, each followed by a comma, so two keys give "ABC,XYZ," and an
    /// empty registry gives an empty string.
    /// </summary>
    public string GetSymbolList()
    {
      string sSymbols = "";

      IList li = sl.GetKeyList();

      foreach (string i in li)
      {
        sSymbols += i + ",";
      }

      return sSymbols;
    }

    /// <summary>
    /// Maps a one-character exchange code to a display name; codes not listed give an empty string.
    /// </summary>
    private string GetExchange(char c)
    {
      string sExchange = "";

      switch (c)
      {
        case 'A':
          sExchange = "American Stock Exchange";
          break;

        case 'a':
          sExchange = "American Stock Exchange Bid/Ask";
          break;

        case 'B':
          sExchange = "Chicago Board of Trade";
          break;

        case 'C':
          sExchange = "Intercontinental Exchange - US (formally NYBOT)";
          break;

        case 'c':
          sExchange = "CME Special Products";
          break;

        case 'D':
          sExchange = "Nasdaq OTC BB";
          break;

        case 'E':
          sExchange = "Comex";
          break;

        case 'F':
          sExchange = "Mutual Funds";
          break;

        case 'G':
          sExchange = "Minneapolis Grain Exchange";
          break;

        case 'I':
          sExchange = "Indexes (excluding Dow and S&P)";
          break;

        case 'J':
          sExchange = "New York Mercantile Exchange (NYMEX)";
          break;

        case 'K':
          sExchange = "Kansas City Board of Trade";
          break;

        case 'L':
          sExchange = "Intercontinental Exchange - Europe";
          break;

        case 'M':
          sExchange = "Chicago Mercantile Exchange";
          break;

        case 'N':
          sExchange = "New York Stock Exchange";
          break;

        case 'O':
          sExchange = "Dow Jones Index Feed";
          break;

        case 'P':
          sExchange = "S&P Index Feed";
          break;

        case 'Q':
          sExchange = "NASDAQ National Market";
          break;

        case 'R':
          sExchange = "CBOE Futures Exchange (CFE)";
          break;

        case 'U':
          sExchange = "Nasdaq OTC PinkSheets";
          break;

        case 'W':
          sExchange = "Winnipeg Commodity Exchange";
          break;

        case 'Z':
          sExchange = "Futures Market Depth Feed";
          break;

        case '$':
          sExchange = "Forex";
          break;

        case 'f':
          sExchange = "Money Market Funds";
          break;

        case 'j':
          sExchange = "NYMEX Swaps";
          break;

        case 'm':
          sExchange = "Chicago Mercantile Exchange - Weather Futures";
          break;

        case 'n':
          sExchange = "New York Stock Exchange Bid/Ask";
          break;

        case 'o':
          sExchange = "Dow Jones Index Feed - Full Feed";
          break;

        case 'q':
          sExchange = "NASDAQ National Market Bid/Ask";
          break;
        case '0':
          sExchange = "Unknown";
          break;

      }

      return sExchange;
    }
    /// <summary>
    /// Merges an incoming parsed record s into the stored Symbol with the same key and returns a
    /// text block of what changed; unknown symbols return an empty string and are not added. The
    /// block is S=&lt;registered text&gt;, then X=&lt;record&gt;,&lt;sub-record&gt;,&lt;tick
    /// time&gt; with any ,b ,a or ,T markers, then the changed field lines, then F= with notify
    /// letters, each ending in \r\n.
    /// </summary>
    public string Update(Symbol s)
    {
      string sFeedProps = "S=";
      string sText = "";
      string sNotify = "F=";

      // The lookup uses the incoming record's symbol as is, so it must match the stripped key
      // exactly.
      int i = sl.IndexOfKey(s.sSymbol);
      if (i < 0) return sText;

      bool bUpdate = false;
      bool bNotify = false;
      Symbol ss = (Symbol)sl.GetByIndex(i);
      
      // Setting this is what lets IsValid answer "Valid Symbol".
      ss.bValid = true;  // valid symbol
      sFeedProps += ss.sEnsign;  // get ensign symbol from symbol
      ss.cElement = s.cElement;  
      ss.cExchange = s.cExchange;
      ss.cRecord = s.cRecord;
      ss.cSubRecord = s.cSubRecord;
      ss.bIsIndex = s.bIsIndex;
      string sRecord = "X=" +
        s.cRecord + "," + s.cSubRecord;

       sRecord += "," + 
          s.dtTickTime.ToString();

      // For "$TICX", a last price containing '-' sets the stored volume to "1" directly, without
      // producing a V= line.
      if(s.sSymbol == "$TICX")
      {
        if(s.sLast.IndexOf('-') >= 0)
        {
          ss.sVolume = "1";
        }
      }
      // bUpdate decides whether the generic field block further down runs. bNotify is passed to
      // SetLast and, in '%' records, gates the T letter. sText and sNotify collect output as each
      // branch runs.
      switch (s.cRecord)
      {
        case '2':
          switch (s.cSubRecord)
          {

            case '0':
              // Element '0' notifies T and may add the time line, while '1' and '2' add A and B.
              // Any other element still sets both flags but adds no letter.
              if (s.cElement == '0')
              {
                sNotify += "T";
                sText += s.oFeedTime.SetTime(s);
              }
              else if (s.cElement == '1')
              {
                sNotify += "A";
              }
              else if (s.cElement == '2')
              {
                sNotify += "B";
              }
              bUpdate = true;
              bNotify = true;
              break;

            case '1':
            case '2':
            case '3':
            case '4':
              bUpdate = true;
              break;

            case '5':
              bNotify = true;
              bUpdate = true;
              break;

            case 'Z':
              bUpdate = true;
              break;

            // tick trade
            case '7':
              bNotify = true;
              // bNotify is already true, so C= is written even for a repeated price, and T= is
              // always written as well.
              sText += ss.SetLast(s.sLast, bNotify);
              sText += ss.SetTickVolume(s.sTickVol);
              sText += ss.SetVolume(s.sVolume);
              sText += s.oFeedTime.SetTime(s);
             
              // Non-stock trades always notify T. Stock trades notify only when SetTradeFlag
              // accepts the session carried by the incoming record.
              if (s.bIsStock == false)
              {
                sNotify += "T";
              }
              else
              {
                s.SetTradeFlag();
                if (s.bIsTrade)
                {
                  sNotify += "T";
                }
              }

              break;


            // continual bid ask snapshot
            case '8':
            case 'E':
              bNotify = true;
              double dBid = s.GetDouble(s.sBid);
              double dAsk = s.GetDouble(s.sAsk);
              double dAskSize = s.GetDouble(s.sAskSize);
              double dBidSize = s.GetDouble(s.sBidSize);
              
              // A side is handled only when both its price and its size parse above zero. bUpdate
              // stays false here, so the generic block further down does not run for these
              // records.
              if (dBid > 0 && dBidSize > 0)
              {

                // B is notified only when an earlier bid exists and differs, so the first bid for
                // a symbol is stored without a notify letter.
                if (ss.sBid != "" && ss.sBid != s.sBid)
                {
                  sNotify += "B";
                }


                string sTxt = ss.SetBid(s.sBid);
                if (sTxt.Length > 0)
                {
                  sText += sTxt;

                  sText += ss.SetBidSize(s.sBidSize);
                  ss.dtBidTime = DateTime.Now;
                }
                else
                {
                  // With an unchanged bid, the size is re-sent at most about every third of a
                  // second, and the X= line gets a ,b marker. For example, a repeat 0.2 s after
                  // the last write sends nothing, while at 0.4 s b= is sent, but only if the size
                  // changed, since SetBidSize still compares.
                  TimeSpan ts = DateTime.Now - ss.dtBidTime;
                  if (ts.TotalSeconds > 0.333)
                  {
                    sRecord += ",b";
                    sText += ss.SetBidSize(s.sBidSize);
                    ss.dtBidTime = DateTime.Now;

                  }
                }


              }
              if (dAsk > 0 && dAskSize > 0)
              {
                if (ss.sAsk != "" && ss.sAsk != s.sAsk)
                {
                  sNotify += "A";
                }

                string sTxt = ss.SetAsk(s.sAsk);
                if (sTxt.Length > 0)
                {
                  sText += sTxt;

                  sText += ss.SetAskSize(s.sAskSize);
                  ss.dtAskTime = DateTime.Now;
                }
                else
                {
                  TimeSpan ts = DateTime.Now - ss.dtAskTime;
                  if (ts.TotalSeconds > 0.333)
                  {
                    sRecord += ",a";
                    ss.dtAskTime = DateTime.Now;
                    sText += ss.SetAskSize(s.sAskSize);
                  }

                }

              }
              break;

            // ticker trade with exg/trade cond [DQZ]
            case '6':
            // Sets both flags and always notifies T, so the generic block further down writes
            // whichever fields changed.
            case 'A':
              bUpdate = true;
              bNotify = true;
              sText += s.oFeedTime.SetTime(s);
              sNotify += "T";

              break;
          }
          break;
        // Sub-records in this branch change nothing beyond the codes already copied. bUpdate stays
        // false, yet the first-update and change lines further down can still be emitted.
        case '3':
          // These branches switch on ss.cSubRecord, which Update has already copied from s above.
          switch (ss.cSubRecord)
          {

            // volume
            case 'V':
              break;
              
            // zindex - intraday db update 
            case 'I':
              break;

            // breadth - advces, declnsc, unchged, uvolume, dvolume
            case 'B':
              break;

            // delayed sale - connid, condition, exg, trdcnd, side, ticktype
            case 'S':
              break;

            // no delay sale
            case 'T':
              break;

            // odd lot feed
            case 'U':
              break;

            // sales turnover
            case 'W':
              break;

            // delayed sales turnover
            case 'X':
              break;

          }
          break;
        case '%':
          switch (ss.cSubRecord)
          {
            case 'I':
              bUpdate = true;
              try
              {
                double dVolume;
                double dPriorVolume;
                if (s.sVolume == "")
                {
                  s.sVolume = "0";
                }
                if (ss.sVolume == "")
                {
                  ss.sVolume = "0";
                }

                dVolume = Convert.ToDouble(s.sVolume);
                dPriorVolume = Convert.ToDouble(ss.sVolume);
                // Notifies only when volume grows from a known nonzero value: prior 100 and new
                // 150 gives true, while prior 0 and new 150 gives false.
                bNotify = (dVolume > dPriorVolume) && (dVolume > 0) && (dPriorVolume > 0);
                // The else branch also runs for non-stock symbols when bNotify is false; it then
                // only recomputes the trade flag and adds nothing.
                if (s.bIsStock == false && bNotify != false)
                {
                  sText += s.oFeedTime.SetTime(s);
                  sNotify += "T";

                }
                else
                {
                  s.SetTradeFlag();
                  if (s.bIsTrade)
                  {
                    if (bNotify)
                    {
                      sText += s.oFeedTime.SetTime(s);
                      sNotify += "T";
                    }
                  }
                }
              }
              catch
              {
                throw;
              }
              // A second SetTime call after one that already wrote a line returns empty, because
              // the shared last time now equals this tick time. It adds the U= line only when none
              // was written above.
              sText += s.oFeedTime.SetTime(s);
              break;

            // Reset = true
            case 'R':
              if (ss.sVolume == "")
                ss.sVolume = "0";
              // An empty stored last takes the incoming one, so the first reset compares equal on
              // price and notifies only on a volume difference.
              if (ss.sLast == "")
                ss.sLast = s.sLast;

              // Any difference in last or volume adds the time line, notifies T and marks X= with
              // ,T. The new values are then written by the generic block, since bUpdate is set.
              if (ss.sLast != s.sLast || ss.sVolume != s.sVolume)
              {
                sText += s.oFeedTime.SetTime(s);
                bNotify = true;
                sNotify += "T";
                sRecord += ",T";
              }
              bUpdate = true;
              break;

          }
          break;

          // sales condition
        case 'S':
          break;
      }

      // For indexes the tick volume is derived from the running total: a previous 1000 and a new
      // 1250 set s.sTickVol to "250". Nothing is derived until a stored volume and a previous
      // total above zero exist, and the result is written out only when bUpdate is set.
      if (ss.bIsIndex) // show index volume
      {
        ss.uiVolume = s.uiVolume;

        if (ss.sVolume != "" && ss.uiPrevVol > 0)
        {
          uint u = s.uiVolume - ss.uiPrevVol;

          if (u > 0)
          {
            s.sTickVol = u.ToString();
          }
        }
        ss.uiPrevVol = s.uiVolume;
      }
      // On the first update only, low, high, open and open interest are emitted even when the
      // record type leaves bUpdate false.
      if (ss.iUpdates == 0)
      {

        if (s.sLow != "")
        {
          sText += ss.SetLow(s.sLow);
        }

        if (s.sHigh != "")
        {
          sText += ss.SetHigh(s.sHigh);
        }

        if (s.sOpen1 != "")
        {
          sText += ss.SetOpen1(s.sOpen1);
        }

        if (s.sOpenInt != "")
        {
          sText += ss.SetOpenInterest(s.sOpenInt);
        }
      }
      ss.iUpdates = 1;

      // Change is checked on every record, whatever the value of bUpdate.
      if (s.sChange != "")
      {
        sText += ss.SetChange(s.sChange);
      }

      // Generic merge: text fields are copied when non-empty and numeric ones when they parse
      // above zero, each emitting only if it differs from the stored value. SetLast receives
      // bNotify, so notifying records always write C=.
      if (bUpdate)
      {

        if (s.sLow != "")
        {
          sText += ss.SetLow(s.sLow);
        }

        if (s.sHigh != "")
        {
          sText += ss.SetHigh(s.sHigh);
        }

        if (s.sLast != "")
        {
          sText += ss.SetLast(s.sLast, bNotify);
        }

        if (s.sOpen1 != "")
        {
          sText += ss.SetOpen1(s.sOpen1);
        }

        // GetDouble is called on ss but parses the incoming text and reads no fields of ss.
        if (ss.GetDouble(s.sBid) > 0)
        {
          sText += ss.SetBid(s.sBid);
        }

        if (ss.GetDouble(s.sAsk) > 0)
        {
          sText += ss.SetAsk(s.sAsk);
        }

        if (ss.GetDouble(s.sVolume) > 0)
        {
          sText += ss.SetVolume(s.sVolume);
        }

        if (ss.GetDouble(s.sTickVol) > 0)
        {
          sText += ss.SetTickVolume(s.sTickVol);
        }

        if (ss.GetDouble(s.sBidSize) > 0)
        {
          sText += ss.SetBidSize(s.sBidSize);
        }

        if (ss.GetDouble(s.sAskSize) > 0)
        {
          sText += ss.SetAskSize(s.sAskSize);
        }

        if (ss.GetDouble(s.sOpenInt) > 0)
        {
          sText += ss.SetOpenInterest(s.sOpenInt);
        }
      }
      // Only field lines decide whether anything is returned. A record that changed no field
      // yields an empty string even if it gained X= markers or notify letters.
      if (sText.Length > 0)
      {
        sText = sFeedProps + "\r\n" + sRecord + "\r\n" + sText + sNotify + "\r\n";
        return sText;
      }

      return "";

    }
  }
}
