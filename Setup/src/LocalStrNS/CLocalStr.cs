using System;
using System.Resources;

namespace LocalStrNS
{
	/// <summary>
	/// none of this is very efficient because 'GetRCStr' keeps creating the "rsrc" object over and over each time it is called instead of creating it once,
	/// however, because the calls to this module are so infrequent converting the calls from "static" method calls to MemberFunction calls all over the
	/// place would have been too much work.  Therefore, I am just leaving it as it is.
	/// </summary>
	public sealed class CLocalStr
	{
		private const string DEF_NAMESPACE = "SetupNS";
		private const string DEF_STR_RC_FILENAME = "CSetupStrings";

		private CLocalStr()
		{
			// no instantiation needed for simple static methods below
		}

		public static string GetRCStr(string RCName)
		{
			return GetRCStr(RCName, DEF_NAMESPACE + "." + DEF_STR_RC_FILENAME);
		}
		public static string GetRCStr(string RCName, string NameSpaceDotFileName)
		{
			// Any failure, such as a missing resource or culture assembly, yields an empty string
			// rather than an exception, so callers never get null.
			string RetStr = String.Empty;
			try
			{
				// The ResourceManager is built on every call; base name defaults to
				// "SetupNS.CSetupStrings" in this assembly.
				ResourceManager rsrc = new ResourceManager(NameSpaceDotFileName, typeof(CLocalStr).Assembly);
				RetStr = rsrc.GetString(RCName);
				if (RetStr == null)
				{
					RetStr = "";
				}
			}
			catch
			{
			}
			return RetStr;
		}

		public static void SubstituteStrByIndex(ref string StartStr, string SearchStr, string ReplaceStr, int OccuranceIdx)
		{
			try
			{
				// A null or empty argument, or an occurrence index below 1, leaves StartStr
				// unchanged; the index is 1-based.
				if (!String.IsNullOrEmpty(StartStr) && !String.IsNullOrEmpty(SearchStr) && !String.IsNullOrEmpty(ReplaceStr) && (OccuranceIdx > 0))
				{
					string WhiteSpaceChar = " ";
					char[] WhiteSpaceCharArray = WhiteSpaceChar.ToCharArray();
					string[] StrArr = StartStr.Split(WhiteSpaceCharArray);
					int Idx = 0;
					// Occurrences are counted over space-separated words, so a search string split
					// across a space never matches and a tab or newline stays inside its word.
					for (int Ctr = 0; Ctr < Convert.ToInt32(StrArr.Length); Ctr++)
					{
						if (StrArr[Ctr].IndexOf(SearchStr) != -1)
						{
							// by definition "Occurance[Idx]" are those words that "Contain" 'Search' -- not words that "Exactly Match" 'Search'
							if (Idx == (OccuranceIdx - 1))
							{
								// Every match inside the chosen word is replaced, not just the
								// first, and the loop stops so at most one word changes.
								StrArr[Ctr] = StrArr[Ctr].Replace(SearchStr, ReplaceStr);
								break;
							}
							Idx++;
						}
					}
					// reconstruct StartStr and be sure to retain any paragraph hard carriage returns (ie-- CrLf)
					System.Text.StringBuilder ModifiedStr = new System.Text.StringBuilder();
					for (int Ctr = 0; Ctr < StrArr.Length; Ctr++)
					{
						ModifiedStr.Append(StrArr[Ctr]);
						ModifiedStr.Append(WhiteSpaceChar);
					}
					// Rebuilding joins words with single spaces, so runs of spaces collapse and
					// leading or trailing spaces are trimmed even when nothing was replaced.
					StartStr = ModifiedStr.ToString().Trim(WhiteSpaceCharArray);
				}
			}
			catch
			{
				// do nothing at this time
			}
		}
	} // class
} // NameSpace
