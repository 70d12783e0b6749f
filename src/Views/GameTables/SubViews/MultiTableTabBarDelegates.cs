/*
 * Three delegate types: one taking a table ID, one with no arguments, one taking a menu item
 * string.
 */
namespace ZenraVel.Views.GameTables.SubViews
{
    public delegate void TabCardCommandDelegate(int TableID);
    public delegate void MultiTabBarClose();
    public delegate void SliderControlMenuClickEvent(string MenuItem);
}
