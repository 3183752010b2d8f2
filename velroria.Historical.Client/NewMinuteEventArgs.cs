/*
 * Wraps a new Minute, passing it to the base arguments and keeping it typed for the Minute
 * property.
 */
namespace velroria.Historical.Client
{
    public class NewMinuteEventArgs : NewRecordEventArgs
    {
        protected Minute _minute;

        public NewMinuteEventArgs(Minute minute) : base(minute)
        {
            _minute = minute;
        }

        public Minute Minute { get { return _minute; } }
    }
}
