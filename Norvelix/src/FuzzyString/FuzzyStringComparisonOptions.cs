/*
 * Tolerance levels and comparison metrics for fuzzy string matching, with CaseSensitive as one
 * more option.
 */
namespace FuzzyString
{
    public enum FuzzyStringComparisonTolerance
    {
        Strong = 0,
        Normal = 1,
        Weak = 2,
        Manual = 3
    }

    public enum FuzzyStringComparisonOptions
    {
        /// <summary>
        /// Values run 0 to 12 rather than being bit flags, so OR-ing two gives another member (1 |
        /// 2 is 3); several options have to be kept in a collection.
        /// </summary>
        UseHammingDistance = 0,
        UseJaccardDistance = 1,
        UseJaroDistance = 2,
        UseJaroWinklerDistance = 3,
        UseLevenshteinDistance = 4,
        UseLongestCommonSubsequence = 5,
        UseLongestCommonSubstring = 6,
        UseNormalizedLevenshteinDistance = 7,
        UseOverlapCoefficient = 8,
        UseRatcliffObershelpSimilarity = 9,
        UseSorensenDiceDistance = 10,
        UseTanimotoCoefficient = 11,
        CaseSensitive = 12
    }
}
