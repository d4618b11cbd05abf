// Stand-in for the ComponentOne C1Ribbon enums (VisualStyle, SizeGripAlignment).
namespace C1.Win.C1Ribbon
{
    public enum VisualStyle
    {
        Default,
        Custom,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2010Blue,
        Office2010Silver,
        Office2010Black,
        Windows7,
        Blue = Office2007Blue,
        Silver = Office2007Silver,
        Black = Office2007Black
    }

    public enum SizeGripAlignment { BottomRight }
}
