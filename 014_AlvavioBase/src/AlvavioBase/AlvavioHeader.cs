/*
 * Holds project metadata and a table of contents whose entries are kept both in an ordered list
 * and in a dictionary keyed by file name. TOCAdd, the TOC setter and NewTOC update both together,
 * and TOCGetByName reads the dictionary.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

namespace AlvavioBase
{
	public class AlvavioHeader
	{
		public string AESPassword = "";
		public string ProjectID = "";
		public string AlvavioFormatVersion="1";
		public string ProjectVersion;
		public int ProjectRevison = 0;
		public string ProjectName = "";
		public string ProjectAuthor = "";
		public string AuthorContacts = "";
		public string LicenseInfo = "";
		public bool RequiresAccessCode = false;

		private List<AlvavioTocItem> _toc = new List<AlvavioTocItem>();
		/// <summary>
		/// Index by exact FileName; entries added straight to the list returned by TOC are missing
		/// here, so TOCGetByName misses them while FindByName still finds them.
		/// </summary>
		private Dictionary<string, AlvavioTocItem> _tocDictionary = new Dictionary<string, AlvavioTocItem>();

		public void TOCAdd(AlvavioTocItem item)
		{
			_toc.Add(item);
			// A duplicate FileName makes Dictionary.Add throw ArgumentException.
			_tocDictionary.Add(item.FileName,item);
		}
		public int TOCCount()
		{
			return _toc.Count;
		}
		public bool TOCContains(string itemName)
		{
			return _tocDictionary.ContainsKey(itemName);
		}

		public List<AlvavioTocItem> TOC
		{
			get{return _toc;}
			set
			{
				_toc=value;
				_tocDictionary = new Dictionary<string, AlvavioTocItem>();
				if (value != null)
					foreach (AlvavioTocItem item in value)
						_tocDictionary[item.FileName] = item;
			}
		}

		public List<AlvavioTocItem> TOCToList()
		{
			return new List<AlvavioTocItem>(_toc);
		}

		public AlvavioTocItem TOCGetByIndex(int index)
		{
			return _toc[index];
		}

		public AlvavioTocItem TOCGetByName(string itemName)
		{
			try {
				return _tocDictionary[itemName];

			} catch {
				try
				{
					// Fallback: "level1" finds an entry stored as "level1.xnb".
					return _tocDictionary[itemName+".xnb"];
				} catch{}

				throw new AlvavioFileNotFoundInTOCException("TOC file not found", itemName);
			}
		}



		/// <summary>
		/// Reset TOC
		/// </summary>
		public void NewTOC()
		{
			_toc = new List<AlvavioTocItem>();
			_tocDictionary = new Dictionary<string, AlvavioTocItem>();
		}






		/// <summary>
		/// Find file in the TOC
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public AlvavioTocItem FindByName(string name)
		{
			// Linear scan that ignores case under the current culture, has no ".xnb" fallback and
			// returns null instead of throwing.
			for (int x = 0; x < TOC.Count; x++)
			{
				if (name.Equals(TOC[x].FileName, StringComparison.CurrentCultureIgnoreCase))
					return TOC[x];
			}

			return null;
		}

	}


}
