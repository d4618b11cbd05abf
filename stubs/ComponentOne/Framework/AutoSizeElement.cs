// Stands in for ComponentOne's C1.Framework.AutoSizeElement: which sides of a control follow its content.
namespace C1.Framework
{
    public enum AutoSizeElement
    {
        None = 0,
        Width = 1,
        Height = 2,
        Vertical = Height,
        Both = Width | Height
    }
}
