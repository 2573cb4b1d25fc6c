/*
 * Reads and writes a Windows INI file through the Win32 private-profile calls, addressed by
 * section and key names. Every typed reader funnels into the string GetValue, which first confirms
 * that the section and key exist by listing them, then fetches the text and parses it; the
 * GetXValue wrappers turn a false result into an ApplicationException. Every typed writer formats
 * its value as text and funnels into the string SetValue. Doubles and floats are stored as their
 * raw bytes in hex plus a readable copy. The file name is the only shared state, set by the
 * constructor or SetFileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;

namespace Setup
{
	public class IniFileHelper
	{
		/// <summary>
		/// Path passed to every native call; the constructor rejects blanks but SetFileName does
		/// not, so the string reader, the string writer and the remove methods recheck it.
		/// </summary>
		private string _fileName;

		public IniFileHelper( string fileName )
		{
			if ( string.IsNullOrWhiteSpace( fileName ) )
				throw new ArgumentException( "Value cannot be null or whitespace.", "fileName" );

			_fileName = fileName;
		}

		public bool GetBooleanValue( string section, string key )
		{
			// Throws when the key is missing or its text is neither a bool word nor an integer, so
			// the default false is never returned for a miss.
			bool value = false;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a Boolean", key, section ) );
			return value;
		}
		public double GetDoubleValue( string section, string key )
		{
			double value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a double", key, section ) );
			return value;
		}
		public float GetFloatValue( string section, string key )
		{
			float value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a single", key, section ) );
			return value;
		}
		public short GetInt16Value( string section, string key )
		{
			short value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a short", key, section ) );
			return value;
		}
		public int GetInt32Value( string section, string key )
		{
			int value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a int", key, section ) );
			return value;
		}
		public long GetInt64Value( string section, string key )
		{
			long value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a long", key, section ) );
			return value;
		}
		/// <summary>
		/// Fills keys with the section's key names, replacing whatever the collection held; a
		/// missing section or empty file leaves it empty.
		/// </summary>
		public void GetKeys( string section, ICollection<string> keys )
		{
			if ( section == null )
				throw new ArgumentNullException( "section" );

			if ( keys == null )
				throw new ArgumentNullException( "keys" );

			keys.Clear();

			// Passing no key name asks GetPrivateProfileString for every key name in the section,
			// packed as null-separated strings. The 32767-character limit fits in the 65535-byte
			// block whether characters take one byte or two.
			IntPtr ptr = Marshal.AllocCoTaskMem( 65535 );
			int retVal = NativeMethods.GetPrivateProfileString( section, IntPtr.Zero, IntPtr.Zero, ptr, 32767, _fileName );

			string str = string.Empty;

			try
			{
				// The return value is the number of characters copied, so only that many are read,
				// and a zero count leaves str empty.
				if ( retVal > 0 )
				{
					str = Marshal.PtrToStringAuto( ptr, retVal );
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem( ptr );
			}

			// Splitting on the null separator with empty entries removed drops the terminating
			// nulls, e.g. "a\0b\0" gives a and b.
			var names = str.Split( "\0".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			foreach ( var name in names )
			{
				keys.Add( name );
			}
		}
		public void GetSections( ICollection<string> sections )
		{
			if ( sections == null )
				throw new ArgumentNullException( "sections" );

			sections.Clear();

			IntPtr ptr = Marshal.AllocCoTaskMem( 65535 );
			string str = string.Empty;

			// Passing no section name lists every section name instead, in the same null-separated
			// form as GetKeys.
			int retVal = NativeMethods.GetPrivateProfileString( IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ptr, 32767, _fileName );

			try
			{
				if ( retVal > 0 )
				{
					str = Marshal.PtrToStringAuto( ptr, retVal );
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem( ptr );
			}

			var names = str.Split( "\0".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			foreach ( var name in names )
			{
				sections.Add( name );
			}
		}
		public string GetStringValue( string section, string key )
		{
			string value = string.Empty;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\"", key, section ) );
			return value;
		}
		public ushort GetUInt16Value( string section, string key )
		{
			ushort value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a ushort", key, section ) );
			return value;
		}
		public uint GetUInt32Value( string section, string key )
		{
			uint value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a uint", key, section ) );
			return value;
		}
		public ulong GetUInt64Value( string section, string key )
		{
			ulong value = 0;
			if ( !GetValue( section, key, ref value ) )
				throw new ApplicationException( string.Format( "Unable to find \"{0}\" in \"{1}\" or unable to convert to a ulong", key, section ) );
			return value;
		}
		/// <summary>
		/// Accepts bool words such as "True" or "false" first, then any integer, where "0" is false
		/// and "5" is true; other text such as "yes" makes the method return false.
		/// </summary>
		public bool GetValue( string section, string key, ref bool value )
		{
			string strValue = string.Empty;
			if ( !GetValue( section, key, ref strValue ) )
				return false;

			if ( bool.TryParse( strValue, out value ) )
				return true;

			int intValue;
			if ( !int.TryParse( strValue, out intValue ) )
				return false;

			value = ( intValue != 0 );
			return true;
		}
		public bool GetValue( string section, string key, ref double value )
		{
			string strValue = string.Empty;
			if ( !GetValue( section, key, ref strValue ) )
				return false;

			// A single token is parsed as a plain number; otherwise the text is taken to be what
			// SetValue(double) writes, e.g. 1.5 as "00 00 00 00 00 00 F8 3F (1.5)". Its first
			// eight hex tokens rebuild the value and the readable copy is ignored.
			string[] bits = strValue.Split( new char[] { ' ' } );
			if ( bits.Length == 1 )
				return double.TryParse( strValue, out value );

			// Fewer tokens than the eight bytes of a double cannot hold the value, so the read
			// fails before any byte is converted.
			if ( bits.Length < Marshal.SizeOf( value ) )
				return false;

			byte[] bytes = new byte[Marshal.SizeOf( value )];
			for ( int n1 = 0; n1 <= bytes.Length - 1; n1++ )
			{
				// Convert.ToByte with base 16 throws FormatException on a non-hex token, so such
				// text throws here instead of returning false.
				bytes[n1] = Convert.ToByte( bits[n1], 16 );
			}

			value = BitConverter.ToDouble( bytes, 0 );
			return true;
		}
		/// <summary>
		/// When the key is missing, the short-circuit leaves value untouched; when it is present
		/// but unparsable, TryParse sets value to 0 and false is returned.
		/// </summary>
		public bool GetValue( string section, string key, ref int value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && int.TryParse( strValue, out value );
		}
		public bool GetValue( string section, string key, ref long value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && long.TryParse( strValue, out value );
		}
		public bool GetValue( string section, string key, ref short value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && short.TryParse( strValue, out value );
		}
		/// <summary>
		/// Same scheme as the double reader but with four bytes, e.g. 1.5f is stored as "00 00 C0
		/// 3F (1.5)".
		/// </summary>
		public bool GetValue( string section, string key, ref float value )
		{
			string strValue = string.Empty;
			if ( !GetValue( section, key, ref strValue ) )
				return false;

			string[] bits = strValue.Split( new char[] { ' ' } );
			if ( bits.Length == 1 )
				return float.TryParse( strValue, out value );

			if ( bits.Length < Marshal.SizeOf( value ) )
				return false;

			byte[] bytes = new byte[Marshal.SizeOf( value )];
			for ( int n1 = 0; n1 <= bytes.Length - 1; n1++ )
			{
				bytes[n1] = Convert.ToByte( bits[n1], 16 );
			}

			value = BitConverter.ToSingle( bytes, 0 );
			return true;
		}
		public bool GetValue( string section, string key, ref string value )
		{
			if ( section == null )
				throw new ArgumentNullException( "section" );

			if ( key == null )
				throw new ArgumentNullException( "key" );

			if ( string.IsNullOrEmpty( _fileName ) )
				throw new ApplicationException( "Filename must be specified before use" );

			// Both existence checks list the whole file's sections or the section's keys, so a
			// missing entry returns false instead of yielding default text.
			if ( !SectionExists( section ) )
				return false;

			if ( !KeyExists( section, key ) )
				return false;

			// The 512-character buffer caps the value, since GetPrivateProfileString truncates
			// longer text to fit. The incoming value serves as the default, and the result is
			// trimmed, so a stored " " reads back as empty.
			StringBuilder szValue = new StringBuilder( 512 );
			NativeMethods.GetPrivateProfileString( section, key, value ?? string.Empty, szValue, szValue.Capacity, _fileName );
			value = szValue.ToString().Trim();
			return true;
		}
		public bool GetValue( string section, string key, ref uint value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && uint.TryParse( strValue, out value );
		}
		public bool GetValue( string section, string key, ref ulong value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && ulong.TryParse( strValue, out value );
		}
		public bool GetValue( string section, string key, ref ushort value )
		{
			string strValue = string.Empty;
			return GetValue( section, key, ref strValue ) && ushort.TryParse( strValue, out value );
		}

		public bool KeyExists( string section, string key )
		{
			List<string> keys = new List<string>();
			GetKeys( section, keys );
			// Matching ignores case, so "Path" finds a key written as "PATH".
			return keys.Any( delegate ( string value ) { return value.Equals( key, StringComparison.OrdinalIgnoreCase ); } );
		}
		public bool RemoveKey( string section, string key )
		{
			if ( section == null )
				throw new ArgumentNullException( "section" );

			if ( key == null )
				throw new ArgumentNullException( "key" );

			if ( string.IsNullOrEmpty( _fileName ) )
				throw new ApplicationException( "Filename must be specified before use" );

			// A null value pointer makes WritePrivateProfileString delete the key; the result is
			// the Win32 success flag.
			return NativeMethods.WritePrivateProfileString( section, key, IntPtr.Zero, _fileName );
		}
		public bool RemoveSection( string section )
		{
			if ( section == null )
				throw new ArgumentNullException( "section" );

			if ( string.IsNullOrEmpty( _fileName ) )
				throw new ApplicationException( "Filename must be specified before use" );

			// A null key pointer deletes the whole section together with all its keys.
			return NativeMethods.WritePrivateProfileString( section, IntPtr.Zero, IntPtr.Zero, _fileName );
		}
		public bool SectionExists( string section )
		{
			List<string> sections = new List<string>();
			GetSections( sections );
			return sections.Any( delegate ( string value ) { return value.Equals( section, StringComparison.OrdinalIgnoreCase ); } );
		}
		/// <summary>
		/// Accepts any string, including null; later calls that check the name then throw
		/// ApplicationException.
		/// </summary>
		public void SetFileName( string fileName )
		{
			_fileName = fileName;
		}
		public bool SetValue( string section, string key, bool value )
		{
			return SetValue( section, key, value.ToString() );
		}
		/// <summary>
		/// Writes each of the value's bytes as two hex digits and a space, then the general-format
		/// value in parentheses, giving the text the double reader splits back apart.
		/// </summary>
		public bool SetValue( string section, string key, double value )
		{
			byte[] bytes = BitConverter.GetBytes( value );
			StringBuilder hex = new StringBuilder();
			foreach ( byte b in bytes )
			{
				hex.AppendFormat( "{0:X2} ", b );
			}

			hex.AppendFormat( "({0:g})", value );
			return SetValue( section, key, hex.ToString() );
		}
		public bool SetValue( string section, string key, int value )
		{
			// The "d" format writes plain decimal digits, e.g. -42, which the matching TryParse
			// reads back.
			return SetValue( section, key, value.ToString( "d" ) );
		}
		public bool SetValue( string section, string key, long value )
		{
			return SetValue( section, key, value.ToString( "d" ) );
		}
		public bool SetValue( string section, string key, short value )
		{
			return SetValue( section, key, value.ToString( "d" ) );
		}
		public bool SetValue( string section, string key, float value )
		{
			byte[] bytes = BitConverter.GetBytes( value );
			StringBuilder hex = new StringBuilder();
			foreach ( byte b in bytes )
			{
				hex.AppendFormat( "{0:X2} ", b );
			}

			hex.AppendFormat( "({0:g})", value );
			return SetValue( section, key, hex.ToString() );
		}
		public bool SetValue( string section, string key, string value )
		{
			if ( section == null )
				throw new ArgumentNullException( "section" );

			if ( key == null )
				throw new ArgumentNullException( "key" );

			if ( string.IsNullOrEmpty( _fileName ) )
				throw new ApplicationException( "Filename must be specified before use" );

			// Blank text is written as one space, which the string reader trims back to empty.
			if ( string.IsNullOrEmpty( value ) )
				value = " "; // if you remove the value, the whole entry is removed!

			return NativeMethods.WritePrivateProfileString( section, key, value, _fileName );
		}
		public bool SetValue( string section, string key, uint value )
		{
			return SetValue( section, key, value.ToString( "d" ) );
		}
		public bool SetValue( string section, string key, ushort value )
		{
			return SetValue( section, key, value.ToString( "d" ) );
		}
	} // class IniFileHelper
} // namespace Setup
