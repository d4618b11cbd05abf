// Stand-in for the ComponentOne C1Input enums (VisualStyle, FormatTypeEnum, DropDownControlButtonFlags).
using System;

namespace C1.Win.C1Input
{
    public enum VisualStyle { System, Office2007Blue, Office2010Blue }

    public enum FormatTypeEnum { GeneralString, Integer, DecimalFloat, GeneralDate, TimeSpan }

    [Flags]
    public enum DropDownControlButtonFlags { None = 0, UpDown = 1 }
}

namespace C1.Win.C1Input.Decorators
{
    // Placeholder: the parts only name this namespace in a using directive.
    internal class NamespacePlaceholder { }
}
