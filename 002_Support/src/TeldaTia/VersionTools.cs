using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Support;

namespace TeldaTia {
    /// <summary>
    /// Compares versions part by part: digit runs compare as numbers, and letter runs compare by
    /// suffix rank or by ordinal order.
    /// </summary>
    public static class VersionTools {
        /// <summary>
        /// A higher value is a later release stage; a word not in this table gets rank -1.
        /// </summary>
        private static readonly Hashtable SuffixRanks = new Hashtable {
            {ResourceStrings.DecodeString(1354), 0},
            {ResourceStrings.DecodeString(1365), 1},
            {ResourceStrings.DecodeString(1374), 2},
            {ResourceStrings.DecodeString(1385), 3},
            {ResourceStrings.DecodeString(1396), 4},
            {ResourceStrings.DecodeString(1411), 5},
            {ResourceStrings.DecodeString(1420), 6},
            {ResourceStrings.DecodeString(1427), 7},
            {ResourceStrings.DecodeString(1438), 8},
            {ResourceStrings.DecodeString(1447), 9},
            {ResourceStrings.DecodeString(1458), 10},
            {ResourceStrings.DecodeString(1471), 11},
            {ResourceStrings.DecodeString(1476), 12},
            {ResourceStrings.DecodeString(1481), 13},
            {ResourceStrings.DecodeString(1486), 14},
            {ResourceStrings.DecodeString(1501), 15},
            {ResourceStrings.DecodeString(1506), 16},
            {ResourceStrings.DecodeString(1513), 17},
            {ResourceStrings.DecodeString(1524), 18},
            {ResourceStrings.DecodeString(1531), 19},
            {ResourceStrings.DecodeString(1546), 20},
            {ResourceStrings.DecodeString(1553), 21},
            {ResourceStrings.DecodeString(1560), 22},
            {ResourceStrings.DecodeString(1567), 23},
            {ResourceStrings.DecodeString(1346), 24}};

        /// <summary>
        /// Null sorts below any other value, and two nulls give -1, not 0.
        /// </summary>
        public static int Compare(string versionA, string versionB) {
            if (versionA == null)
                return -1;
            if (versionB == null)
                return 1;

            // Both sides are lowercased and rewritten the same way before any part is read.
            versionA = Regex.Replace(versionA.ToLowerInvariant(), ResourceStrings.DecodeString(1303), ResourceStrings.DecodeString(1346));
            versionB = Regex.Replace(versionB.ToLowerInvariant(), ResourceStrings.DecodeString(1303), ResourceStrings.DecodeString(1346));

            int positionA = 0;
            int positionB = 0;
            bool isLetterA = true;
            bool isLetterB = true;
            while (true) {
                int startA = positionA;
                int startB = positionB;

                string partA = NextPart(versionA, ref positionA, ref isLetterA);
                string partB =
                    NextPart(versionB, ref positionB, ref isLetterB);
                // When one side has a number here and the other has a word or nothing, the other
                // side gets a separator part and is rewound, so its word is read again next round.
                if (!isLetterB && partB != null && (partA == null || isLetterA)) {
                    partA = ResourceStrings.DecodeString(1351);
                    positionA = startA;
                } else if (!isLetterA && partA != null && (partB == null || isLetterB)) {
                    partB = ResourceStrings.DecodeString(1351);
                    positionB = startB;
                }
                var rankA = isLetterA ? GetRank(partA) : -1;
                var rankB = isLetterB ? GetRank(partB) : -1;

                if (partA == null && partB == null) {
                    return 0;
                }
                if (partA == null) {
                    // A leftover ranked suffix on B, such as a pre-release tag, makes the shorter
                    // A the higher version; any other leftover part makes A lower.
                    return rankB != -1 ? 1 : -1;
                }
                if (partB == null) {
                    return rankA != -1 ? -1 : 1;
                }

                // At the same position a number always beats a word.
                if (char.IsDigit(partA[0]) != char.IsDigit(partB[0])) {
                    return char.IsDigit(partA[0]) ? 1 : -1;
                }

                if (char.IsDigit(partA[0])) {
                    int numberComparison = CompareNumbers(partA, partB);
                    if (numberComparison != 0) {
                        return numberComparison;
                    }
                } else {
                    // Two unranked words that are equal do not decide the result; comparison moves
                    // to the next part.
                    if (rankA == -1 && rankB == -1) {
                        int comparison = string.Compare(partA, partB, StringComparison.Ordinal);
                        if (comparison != 0) {
                            return comparison;
                        }
                        continue;
                    }

                    // An unranked word sorts above any ranked suffix.
                    if (rankA == -1) {
                        return 1;
                    }

                    if (rankB == -1) {
                        return -1;
                    }

                    if (rankA > rankB) {
                        return 1;
                    }

                    if (rankB > rankA) {
                        return -1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the next run of letters or digits, skipping whitespace, and returns null at the
        /// end. After a word, the first other character is consumed and returned as a separator
        /// part.
        /// </summary>
        private static string NextPart(string version, ref int position, ref bool isLetter) {
            int partType = -1, start = position;
            while (version.Length != position) {
                if (partType == -1) {
                    if (char.IsLetter(version[position])) {
                        start = position;
                        partType = 1;
                    } else if (char.IsDigit(version[position])) {
                        start = position;
                        partType = 2;
                    } else if (isLetter && !char.IsWhiteSpace(version[position])) {
                        ++position;
                        isLetter = false;
                        return ResourceStrings.DecodeString(1351);
                    }
                } else if (partType == 1 && !char.IsLetter(version[position]) ||
                           partType == 2 && !char.IsDigit(version[position])) {
                    break;
                }

                ++position;
            }

            // isLetter carries into the next call and controls whether punctuation produces a
            // separator part.
            isLetter = partType == 1;
            return partType == 1 || partType == 2
                       ? version.Substring(start, position - start)
                       : null;
        }

        private static int GetRank(object suffix) {
            object rank = SuffixRanks[suffix];
            return rank != null ? (int) rank : -1;
        }

        /// <summary>
        /// Leading zeros are stripped, then the longer string wins, so numbers of any length
        /// compare without overflow. For "010" and "9", "10" has two digits and gives 1.
        /// </summary>
        private static int CompareNumbers(string numberA, string numberB) {
            int lastZero = -1;

            for (int i = 0; i < numberA.Length; ++i) {
                if (numberA[i] != '0')
                    break;

                lastZero = i;
            }

            if (lastZero != -1) {
                numberA = numberA.Substring(lastZero + 1,
                                            numberA.Length - (lastZero + 1));
            }

            lastZero = -1;
            for (int j = 0; j < numberB.Length; ++j) {
                if (numberB[j] != '0')
                    break;

                lastZero = j;
            }

            if (lastZero != -1) {
                numberB = numberB.Substring(lastZero + 1,
                                            numberB.Length - (lastZero + 1));
            }

            if (numberA.Length > numberB.Length) {
                return 1;
            }

            if (numberA.Length < numberB.Length) {
                return -1;
            }

            return string.Compare(numberA, numberB, StringComparison.Ordinal);
        }
    }
}
