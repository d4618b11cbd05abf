// Stand-in for the ComponentOne C1Command enums (VisualStyle, TabStyleEnum, TabSizeModeEnum, DockingStyle, C1AnimationEnum).
namespace C1.Win.C1Command
{
    public enum VisualStyle { Custom, Office2007Blue, Office2010Blue, Office2010Silver, Office2010Black }

    public enum TabStyleEnum { Office2007, Office2010, TabbedTheme }

    public enum TabSizeModeEnum { Fit }

    public enum DockingStyle { Right }

    public enum C1AnimationEnum { Folder }
}
