/*
 * Keeps a list of allowed versions, each a name with major, minor and two service-pack numbers, in
 * one collection shared through a static field. Callers reach it only through GetInstance: with
 * false it is created on first use and then reused, with true the old instance is emptied and
 * replaced by a new empty one. Entries are added and read back by index, with no checking or
 * ordering.
 */
using System.Collections;

namespace BackgroundWinNS
{
	/// <summary>
	/// Summary description for CAllowedVersion.
	/// </summary>
	public class CAllowedVersion
	{
		private string m_Name = string.Empty;
		private int    m_Major;
		private int    m_Minor;
		private int    m_SPMajor;
		private int	   m_SPMinor;

		/// <summary>
		/// Values are stored exactly as given, with no range check.
		/// </summary>
		public CAllowedVersion(string Name
							  ,int Major
							  ,int Minor
							  ,int SPMajor
							  ,int SPMinor) 
		{
			m_Name = Name;
			m_Major = Major;
			m_Minor = Minor;
			m_SPMajor = SPMajor;
			m_SPMinor = SPMinor;
		}

		public string Name 
		{
			get 
			{
				return m_Name;
			}
		}

		public int Major 
		{
			get 
			{
				return m_Major;
			}
		}

		public int Minor 
		{
			get 
			{
				return m_Minor;
			}
		}

		public int SPMajor 
		{
			get 
			{
				return m_SPMajor;
			}
		}

		public int SPMinor 
		{
			get 
			{
				return m_SPMinor;
			}
		}
	}

	/// <summary>
	/// Summary description for CAllowedVersionsCollection.
	/// </summary>
	public class CAllowedVersionsCollection : CollectionBase
	{
		/// <summary>
		/// Shared by every caller of GetInstance; stays null until the first call.
		/// </summary>
		private static CAllowedVersionsCollection m_Instance;

		private CAllowedVersionsCollection()
		{		
		}

		public static CAllowedVersionsCollection GetInstance()
		{
			return GetInstance (false);
		}
		
		public static CAllowedVersionsCollection GetInstance(bool ForceCreateNew)
		{
			if (ForceCreateNew)
			{
				if (m_Instance != null)
				{
					// Emptied so that any caller still holding the old reference sees no entries.
					m_Instance.Clear();				
				}
				m_Instance = new CAllowedVersionsCollection ();
			}
			else if (m_Instance == null)
			{
				m_Instance = new CAllowedVersionsCollection ();
			}
			return m_Instance;
		}

		public void Add(CAllowedVersion AllowedVer)
		{
			List.Add(AllowedVer);
		}

        public CAllowedVersion this[int index]
        {
            get
            {
				// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the
				// underlying list.
				return (CAllowedVersion)List[index];
            }
        }
	}
}
