// Stand-in for the data-access library's notification sink (ClassAdi.AdiEventHandler). AdiDB calls
// it when the server file's current well, run or pass changes, and when the server goes down or
// comes back.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiEventHandler
    {
        public delegate void OnServerDownHandler();

        public delegate void OnServerReconnectHandler();

        public event OnServerDownHandler ServerDownEvent;

        public event OnServerReconnectHandler ServerReconnectEvent;

        public virtual void OnWellIdChanged()
        {
        }

        public virtual void OnRunChanged()
        {
        }

        public virtual void OnCurrentPassChanged()
        {
        }

        internal void RaiseServerDown()
        {
            OnServerDownHandler handler = ServerDownEvent;
            if (handler != null)
                handler();
        }

        internal void RaiseServerReconnect()
        {
            OnServerReconnectHandler handler = ServerReconnectEvent;
            if (handler != null)
                handler();
        }

        public void Dispose()
        {
            ServerDownEvent = null;
            ServerReconnectEvent = null;
        }
    }
}
