/*
 * Parameterless void callback signature in the view UI namespace.
 */
namespace view.ui
{
    public delegate void onArenaCallback();
}
