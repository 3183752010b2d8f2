/*
 * Wraps a new Tick, passing it to the base arguments and keeping it typed for the Tick property.
 */
namespace velroria.Historical.Client
{
    public class NewTickEventArgs : NewRecordEventArgs
    {
        protected Tick _tick;

        public NewTickEventArgs(Tick tick) : base(tick)
        {
            _tick = tick;
        }

        public Tick Tick { get { return _tick; } }
    }
}
