using System;

namespace velroria.Historical.Client
{
    /// <summary>
    /// This class represents a lastupdate record which contains lastupdate information for a symbol.
    /// </summary>
    public class LastUpdate : ILastUpdate, IRecord, IFieldCollection, System.Collections.IEnumerable
    {

        /// <summary>
        /// Symbol, timestamp and day keep these defaults when an XML element is not named
        /// lastupdate, because Initialize then sets nothing and does not throw.
        /// </summary>
        private string _symbol = "";
        private DateTime _timestamp = DateTime.MinValue;
        private byte _day = 0;

        /// <summary>
        /// Creates a new LastUpdate record using comma separated string
        /// </summary>
        /// <param name="csl">Comma separated string sent back by server</param>
        public LastUpdate(string csl)
        {
            // Any parse failure, including a null string, is replaced by one generic exception, so
            // the inner cause is not passed on to the caller.
            try
            {
                Parse(csl, this);
            }
            catch
            {
                throw new Exception("Invalid comma separated string");
            }
        }

        /// <summary>
        /// Creates a new lastupdate record using xml element
        /// </summary>
        /// <param name="xmlLastUpdate">An xml element containing last update information</param>
        public LastUpdate(System.Xml.XmlElement xmlLastUpdate)
        {
            // As with the comma separated constructor, the inner exception is dropped and only a
            // generic message reaches the caller.
            try
            {
                Initialize(xmlLastUpdate, this);
            }
            catch
            {
                throw new Exception("Invalid XML last update element");
            }
        }

        /// <summary>
        /// Get symbol of the lastupdate record
        /// </summary>
        public string Symbol 
        {
            get 
            {
                return _symbol;
            }
            internal set
            {
                _symbol = value;
            }
        }

        /// <summary>
        /// Get timestamp of the lastupdate record
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
            internal set
            {
                _timestamp = value;
            }
        }

        /// <summary>
        /// Get trading day of this lastupdate record
        /// </summary>
        public byte Day
        {
            get
            {
                return _day;
            }
        }

        /// <summary>
        /// Get fields collection of this lastupdate record
        /// </summary>
        public velroria.Historical.Client.IFieldCollection Fields
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the enumerator for this object.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Yields symbol, timestamp and day in the same order as FieldNames, so callers can
            // pair names with values by position.
            return (
                new object[] {
                    _symbol,
                    _timestamp,
                    _day                    
                }).GetEnumerator();
        }

        /// <summary>
        /// Get lastupdate record field by its name
        /// </summary>
        /// <param name="field">Field name</param>
        public object this[string field]
        {
            get
            {
                object ret = null;

                // Field names are matched without regard to case, so "SYMBOL" and "symbol" both
                // work; a null name throws from ToLower before the switch is reached.
                switch (field.ToLower())
                {
                    case "symbol":
                        ret = _symbol;
                        break;
                    case "timestamp":
                        ret = _timestamp;
                        break;
                    case "day":
                        ret = _day;
                        break;
                    default:
                        throw new Exception("Invalid field name");
                }

                return ret;
            }
        }

        /// <summary>
        /// Get lastupdate record field at a specific index
        /// </summary>
        /// <param name="field">Field index</param>
        public object this[int field]
        {
            get
            {
                object ret = null;

                // Indexes start at 1, not 0: index 1 is Symbol and index 3 is Day, while 0 throws
                // like any other value outside 1 to 3.
                switch (field)
                {
                    case 1:
                        ret = _symbol;
                        break;
                    case 2:
                        ret = _timestamp;
                        break;
                    case 3:
                        ret = _day;
                        break;
                    default:
                        throw new Exception("Invalid field index");
                }

                return ret;
            }
        }

        /// <summary>
        /// Get list of field names for this lastupdate record
        /// </summary>
        public string[] FieldNames
        {
            get
            {
                return new string[] 
                {
                    "Symbol",
                    "Timestamp",
                    "Day"
                };
            }
        }

        /// <summary>
        /// Parse comma separated string sent by server into a LastUpdate record
        /// </summary>
        /// <param name="s">Comma separated string sent back by server</param>
        /// <param name="record">Record to be initialized (by address)</param>
        private void Parse(string s, LastUpdate record)
        {
            s = s.Trim();

            // Only the first three parts are used; a line with more than three fields still
            // parses, and the extra fields are ignored.
            string[] parts = s.Split(new char[] { ',' });

            if (parts.Length < 3)
            {
                // Sanity check
                throw new Exception("invalid comma separated string");
            }

            // Parse comma separated string
            record._symbol = parts[0];
            // DateTime.Parse follows the current thread culture; GetResponse switches that culture
            // to en-US while parsing, but lines parsed elsewhere use whatever culture is active.
            record._timestamp = DateTime.Parse(parts[1]);
            // The day must fit in a byte, from 0 to 255; a larger or non-numeric value throws, and
            // the constructor turns that into its generic exception.
            record._day = byte.Parse(parts[2]);
        }

        /// <summary>
        /// Initialize lastupdate record using xml element
        /// </summary>
        /// <param name="xmlRecord">Xml representation of a lastupdate record to initialize this object with</param>
        /// <param name="record">Record to be initialized (by address)</param>
        private void Initialize(System.Xml.XmlElement xmlRecord, LastUpdate record)
        {
            // The element name is compared without regard to case; an element with any other name
            // leaves the record at its defaults instead of failing.
            if (xmlRecord.Name.ToLower() == "lastupdate")
            {
                record._symbol = xmlRecord.GetAttribute("symbol");

                // A missing timestamp attribute gives an empty string, which makes DateTime.Parse
                // throw, so every XML record needs a timestamp.
                record.Timestamp = DateTime.Parse(xmlRecord.GetAttribute("timestamp"));

                // Unlike the comma separated path, a missing or bad day does not throw here;
                // TryParse sets the day to 0 instead.
                byte.TryParse(xmlRecord.GetAttribute("day"), out record._day);
            }
        }
    }
}
