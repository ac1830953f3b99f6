// Stand-in for the shell's infrastructure interface: the presenter base, the generic event
// arguments, the database actions and the project tree's root node.
using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Infrastructure.Interface
{
    public class Presenter<TView>
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public TView View { get; set; }

        public virtual void OnViewReady()
        {
        }
    }

    public class EventArgs<TData> : System.EventArgs
    {
        public EventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; }
    }
}

namespace LANNOLOR.Amelia.Infrastructure.Interface.Enum
{
    public enum DbAction { SetValue, Update, Insert, Synchronize, Delete, Clear }
}

namespace LANNOLOR.Amelia.Infrastructure.Interface.Interface
{
    /// <summary>The root of the shell's project tree, sent with "topic://Shell/ProjectOpened".</summary>
    public interface IRootBackNode
    {
    }
}
