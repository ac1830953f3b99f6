using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    /// <summary>
    /// The module's start: the shell builds it in its work item and calls Load, which opens the
    /// navigator in the shell's "DockManagerWorkspace".
    /// </summary>
    public class BoundaryNavigatorModuleInit : ModuleInit
    {
        private WorkItem _workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        public override void Load()
        {
            // Added to the work item, so the view's presenter is created and its event
            // subscriptions are wired.
            BoundaryNavigatorView view = _workItem.Items.AddNew<BoundaryNavigatorView>();

            _workItem.Workspaces["DockManagerWorkspace"].Show(view);
        }
    }
}
