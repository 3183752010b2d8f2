/*
 * Tests Symbols, which stores prefixed keys under their bare symbol and turns Symbol updates into
 * CR LF separated name=value text. The Trade and Snapshot helpers build record 2 updates,
 * subrecord 7 for a trade and 8 for bid and ask. The snapshot test shows that Update keeps earlier
 * values per symbol, so the order of calls within a test matters.
 */
using System;
using SyviRel;
using Xunit;

namespace PELLELIX.Tests
{
    public class SymbolsTests
    {
        /// <summary>
        /// Keys are trimmed and uppercased; under PELLELIX two characters are dropped, so XXIBM
        /// collides with IBM, and QQ or Q leave an empty key.
        /// </summary>
        [Fact]
        public void AddDropsTwoCharacterPrefixAndRefusesDuplicatesAndEmptyKeys()
        {
            Symbols symbols = new Symbols();

            Assert.True(symbols.Add(" qqibm ", "PELLELIX"));
            Assert.False(symbols.Add("XXIBM", "PELLELIX"));
            Assert.False(symbols.Add("QQ", "PELLELIX"));
            Assert.False(symbols.Add("Q", "PELLELIX"));
            Assert.True(symbols.Add("QQAAPL", "PELLELIX"));

            // An unknown symbol comes back unchanged.
            Assert.Equal("QQIBM", symbols.GetEnsignSymbol("IBM"));
            Assert.Equal("MSFT", symbols.GetEnsignSymbol("MSFT"));
            // AAPL is listed before IBM although it was added later, and the list ends with a
            // comma.
            Assert.Equal("AAPL,IBM,", symbols.GetSymbolList());
        }

        [Fact]
        public void AddUnderTbdsDropsOneCharacterPrefix()
        {
            Symbols symbols = new Symbols();

            Assert.True(symbols.Add("QIBM", "TBDS"));
            Assert.False(symbols.Add("XIBM", "TBDS"));
            Assert.False(symbols.Add("Q", "TBDS"));

            Assert.Equal("QIBM", symbols.GetEnsignSymbol("IBM"));
        }

        [Fact]
        public void IsValidOnlyAfterTheSymbolsFirstUpdate()
        {
            Symbols symbols = new Symbols();
            symbols.Add("QQIBM", "PELLELIX");

            // An added key is still invalid until its symbol has been updated once.
            Assert.Equal("Invalid Symbol", symbols.IsValid("QQIBM"));
            Assert.Equal("Invalid Symbol", symbols.IsValid("Q"));

            symbols.Update(Trade("IBM", "151.25", new DateTime(2026, 1, 5, 10, 0, 0)));

            Assert.Equal("Valid Symbol", symbols.IsValid("qqibm"));
            Assert.Equal("Invalid Symbol", symbols.IsValid("QQMSFT"));
        }

        [Fact]
        public void UpdateForTradeTickSendsLastSizeVolumeTimeAndTradeFlag()
        {
            Symbols symbols = new Symbols();
            symbols.Add("QQIBM", "PELLELIX");
            DateTime time = new DateTime(2026, 1, 5, 10, 30, 15);
            // The expected U value is the tick time plus one hour, counted in seconds from 1970.
            long utc = (long)(time.AddHours(1) - new DateTime(1970, 1, 1)).TotalSeconds;

            Assert.Equal("S=QQIBM\r\nX=2,7," + time + "\r\nC=151.25\r\nT=100\r\nV=5000\r\nU=" + utc + "\r\nF=T\r\n",
                symbols.Update(Trade("IBM", "151.25", time)));

            // A repeat trade at the same price still sends the price; a stock outside a trade session
            // sends no trade flag.
            Symbol outside = Trade("IBM", "151.25", time);
            // The expected text also leaves out V and U.
            outside.sSession = "Z";
            Assert.Equal("S=QQIBM\r\nX=2,7," + time + "\r\nC=151.25\r\nT=100\r\nF=\r\n", symbols.Update(outside));
            // A symbol never added produces empty text.
            Assert.Equal("", symbols.Update(Trade("MSFT", "480", time)));
        }

        [Fact]
        public void UpdateForBidAskSnapshotSendsChangesAndFlagsOnlyChangedSides()
        {
            Symbols symbols = new Symbols();
            symbols.Add("QQIBM", "PELLELIX");

            // The tick time is left unset, so X carries the default DateTime; the first snapshot
            // sends all four values with an empty flag.
            Assert.Equal("S=QQIBM\r\nX=2,8," + default(DateTime) + "\r\nB=151.20\r\nb=300\r\nA=151.30\r\na=200\r\nF=\r\n",
                symbols.Update(Snapshot("151.20", "151.30")));
            // Sizes are unchanged and left out; both prices changed, giving flag BA.
            Assert.Equal("S=QQIBM\r\nX=2,8," + default(DateTime) + "\r\nB=151.21\r\nA=151.31\r\nF=BA\r\n",
                symbols.Update(Snapshot("151.21", "151.31")));
        }

        /// <summary>
        /// Tick volume and volume are fixed at 100 and 5000, so the expected text can spell out T
        /// and V.
        /// </summary>
        private static Symbol Trade(string key, string last, DateTime time)
        {
            Symbol s = new Symbol(key);
            s.cRecord = '2';
            s.cSubRecord = '7';
            s.cExchange = 'N';
            s.sSession = "T";
            s.sLast = last;
            s.sTickVol = "100";
            s.sVolume = "5000";
            s.dtTickTime = time;
            s.SetStockFlag();
            return s;
        }

        /// <summary>
        /// Sizes stay fixed, so a second snapshot changes only the prices.
        /// </summary>
        private static Symbol Snapshot(string bid, string ask)
        {
            Symbol s = new Symbol("IBM");
            s.cRecord = '2';
            s.cSubRecord = '8';
            s.sBid = bid;
            s.sBidSize = "300";
            s.sAsk = ask;
            s.sAskSize = "200";
            return s;
        }
    }
}
