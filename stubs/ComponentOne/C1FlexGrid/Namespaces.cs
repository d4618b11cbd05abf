// Stand-in for ComponentOne: the C1FlexGrid sub-namespaces that the parts name in using directives but take no type from.
namespace C1.Win.C1FlexGrid.Imaging { internal class NamespacePlaceholder { } }
namespace C1.Win.C1FlexGrid.ImportExport { internal class NamespacePlaceholder { } }
