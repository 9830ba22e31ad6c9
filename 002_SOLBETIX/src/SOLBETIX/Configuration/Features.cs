/*
 * Gates the custom-game feature on a fixed status: CustomGameIsReady is true only while
 * _customGame is FullyTestedAndApproved.
 */
namespace SOLBETIX.Configuration {
    public static class Features {
        enum FeatureStatus { Experimental, FullyTestedAndApproved };

        static readonly FeatureStatus _customGame = FeatureStatus.FullyTestedAndApproved;

        public static bool CustomGameIsReady => _customGame == FeatureStatus.FullyTestedAndApproved;
    }
}
