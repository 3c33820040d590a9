/*
 * Declares options naming fuzzy string metrics plus a case flag, and tolerance levels from Strong
 * to Manual.
 */
namespace Dorsavan.Global
{
    public enum FuzzyStringComparisonOptions
    {
        UseHammingDistance,
        UseJaccardDistance,
        UseJaroDistance,
        UseJaroWinklerDistance,
        UseLevenshteinDistance,
        UseLongestCommonSubsequence,
        UseLongestCommonSubstring,
        UseNormalizedLevenshteinDistance,
        UseOverlapCoefficient,
        UseRatcliffObershelpSimilarity,
        UseSorensenDiceDistance,
        UseTanimotoCoefficient,
        /// <summary>
        /// Values are sequential (CaseSensitive is 12), not powers of two, so OR-ing options does
        /// not give distinct flags.
        /// </summary>
        CaseSensitive
    }
    public enum FuzzyStringComparisonTolerance
    {
        Strong,
        Normal,
        Weak,
        Manual
    }
}
