using System;

namespace AlvavioBase
{
	/// <summary>
	/// Some usefull static methods
	/// </summary>
	public class Tools
	{
		protected const int MIN_INT_SEED = 1000000;



		/// <summary>
		/// Cosmeticaly format serial code to numbers and chars divided with '-'
		/// </summary>
		/// <param name="serial">Base32 Hex serial code</param>
		/// <returns></returns>
		protected static string CosmetiseSerial(string serial)
		{
			// Splits the serial into groups of four joined by '-'. A last group of one or two
			// characters joins the group before it: 9 characters give "ABCD-EFGHI", 11 give
			// "ABCD-EFGH-IJK".
			int iLngt = serial.Length;
			string sResult = "";
			int iCtP = 0;

			while (iLngt > 4)
			{
				sResult += serial.Substring(iCtP, 4);
				sResult += "-";
				iCtP += 4;
				iLngt -= 4;
			}

			if (iLngt == 0)
			{
				if (sResult.Length != 0)
					sResult = sResult.Substring(0, sResult.Length - 1);
			}
			else if (iLngt == 1 || iLngt == 2)
			{
				if (sResult.Length != 0)
					sResult = sResult.Substring(0, sResult.Length - 1);

				sResult += serial.Substring(iCtP);
			}
			else
				sResult += serial.Substring(iCtP);

			return sResult;
		}

		/// <summary>
		/// Remove the '-' dividers from a cosmeticaly formatted serial code
		/// </summary>
		/// <param name="serial">Base32 Hex serial code</param>
		/// <returns></returns>
		protected static string DecosmetiseSerial(string serial)
		{
			return serial.Replace("-", "");
		}

		/// <summary>
		/// Check if serial is valid
		/// </summary>
		/// <param name="serial">Serial code to check</param>
		/// <param name="projectId">Project ID that serial is generated for</param>
		/// <param name="projectVersion">Project version that serial is generated for</param>
		/// <returns>True when serial is valid</returns>
		public static bool Check(string serial, string projectId, string projectVersion)
		{
			// Reveal seed
			string sSerialDc = DecosmetiseSerial(serial);
			// The last character holds the seed length, so the serial is seed, then hash, then
			// length. An empty serial throws here.
			int iPosHexa = B32.ToInt(sSerialDc.Substring(sSerialDc.Length - 1));
			string sseed = sSerialDc.Substring(0, iPosHexa);

			// Count hash from seed and project
			int iSeed = B32.ToInt(sseed);
			int iProject = B32.ToInt(CosmetiseSerial(projectId));
			int iHash;
			// If the sum would pass Int32.MaxValue, only the excess is kept: a project of
			// MaxValue-10 and a seed of 15 give 5.
			if (Int32.MaxValue - iProject < iSeed)
				iHash = iProject - Int32.MaxValue + iSeed;
			else
				iHash = iProject + iSeed;
			string sHash = B32.FromInt(iHash);

			// Compare hash and result

			return (sseed + sHash + B32.FromInt(sseed.Length) == sSerialDc);
		}

	}
}
