using System.Collections;
using System.Resources;

namespace Common
{
	/// <summary>
	/// This class should handle the managment of the string resources.
	/// </summary>
	public abstract class CAbstractResourcer
	{
		/* *********
		 * MEMBERS *
		 * ********* */

		protected string m_strFileName;

		/* ************
		 * OPERATIONS *
		 * ************ */
		/// <summary>
		/// This functions should generate .resources file for the program.
		/// </summary>
		public abstract void Generate();

		/// <summary>
		/// Ctor for a string resourcer. The '.resource' file given in parameter is read
		/// each time a resource is requested.
		/// </summary>
		/// <param name="strFileName">.resource file to be parsed.</param>
		public CAbstractResourcer( string strFileName )
		{
			// Only the path is kept. Every lookup reopens the file and scans it from the start, so
			// each call costs a full pass over the file.
			m_strFileName = strFileName;
		}

		/// <summary>
		/// This function should read a string specified by strKey from the string resources.
		/// </summary>
		/// <param name="strKey">Resource name</param>
		/// <returns>Requested string</returns>
		public string GetString( string strKey )
		{
			// This is returned when no key matches, so a missing key looks the same as a key
			// stored with this value.
			string strResource = "";

			// Open resource file.
			ResourceReader resRead = new ResourceReader( m_strFileName );
			IDictionaryEnumerator Enumeratordata = resRead.GetEnumerator();

			// Enumerate through the resource string.
			while( Enumeratordata.MoveNext() )
			{
				// Keys are compared ordinally and case-sensitively, and the first match in file
				// order wins.
				if( strKey == (string)Enumeratordata.Key )
				{
					// The cast throws InvalidCastException if the entry under this key is not a
					// string.
					strResource = (string)Enumeratordata.Value;
					resRead.Close();

					return strResource;
				}
			}
			resRead.Close();

			return strResource;
		}

		/// <summary>
		/// This function should read an integer specified by strKey from the integer resources.
		/// </summary>
		/// <param name="strKey">Resource name</param>
		/// <returns>Requested integer number</returns>
		public int GetInteger( string strKey )
		{
			int iResource = 0;

			// Open resource file.
			ResourceReader resRead = new ResourceReader( m_strFileName );
			IDictionaryEnumerator Enumeratordata = resRead.GetEnumerator();

			// Enumerate through the resource string.
			while( Enumeratordata.MoveNext() )
			{
				if( strKey == (string)Enumeratordata.Key )
				{
					// Unboxing needs the stored value to be exactly an int. A long or a string
					// under this key throws InvalidCastException.
					iResource = (int)Enumeratordata.Value;
					resRead.Close();

					return iResource;
				}
			}
			resRead.Close();

			return iResource;
		}

	}
}
