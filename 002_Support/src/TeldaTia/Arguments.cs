using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using Support;

namespace TeldaTia
{
    public sealed class Arguments
    {
        // Variables
        private StringDictionary Parameters;

        // Constructor
        public Arguments(string Args)
        {
            Regex Spliter = new Regex(ResourceStrings.DecodeString(1102),
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            MatchCollection mCol = Spliter.Matches(Args);
            // The first match is always dropped, so the input needs at least one match; with none
            // the array size is negative and the constructor throws.
            string[] Args1 = new string[mCol.Count - 1];
            for (int i = 1; i < mCol.Count; i++)
            {
                Args1[i - 1] = mCol[i].Value.Trim();
            }

            LoadArgs(Args1);
        }
        public Arguments(string[] Args)
        {
            LoadArgs(Args);
        }
        private void LoadArgs(string[] Args)
        {
            Parameters = new StringDictionary();
            Regex Spliter = new Regex(ResourceStrings.DecodeString(989),
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            char[] TrimSeps = new char[] { '"', '\'' };

            string PreParam = null;
            Match Match;
            foreach (string Cmd in Args)
            {
                Match = Spliter.Match(Cmd);
                // A token that is not a switch becomes the value of the last switch seen,
                // overwriting it; tokens before any switch are ignored.
                if (!Match.Success)
                {
                    if (PreParam != null)
                    {
                        Parameters[PreParam] = Cmd.Trim(TrimSeps);
                    }
                }
                else
                {
                    PreParam = Match.Groups[ResourceStrings.DecodeString(1082)].Value;
                    // StringDictionary keys ignore case, and Add throws if the same switch appears
                    // twice.
                    Parameters.Add(PreParam, Match.Groups[ResourceStrings.DecodeString(1091)].Value.Trim(TrimSeps));
                }
            }
        }

        public string this[string Param]
        {
            // Returns null for a switch that was not given.
            get { return Parameters[Param]; }
        }
    }

}
