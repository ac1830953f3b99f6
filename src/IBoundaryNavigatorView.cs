namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    /// <summary>
    /// The view that BoundaryNavigatorPresenter drives; BoundaryNavigatorView implements it.
    /// </summary>
    public interface IBoundaryNavigatorView
    {
    }
}
