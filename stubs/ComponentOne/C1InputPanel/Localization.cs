// Stands in for ComponentOne's C1.Win.C1InputPanel.Localization namespace, which a caller imports but uses nothing from.
namespace C1.Win.C1InputPanel.Localization { internal static class Strings { } }
