// Stand-in for ComponentOne: placeholder so the namespace exists (the callers import it but use none of its types).
namespace C1.Win.FlexReport.Printing { internal class NamespacePlaceholder { } }
