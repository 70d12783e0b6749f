namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    // A popup's command for the table server: the command word, then its fields.
    public delegate void PopupCommandDelegate(string[] ObjCommand);
}
