using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One static store per distinct K,V pair of types, so e.g. string to Texture2D and string to
/// string never share entries.
/// </summary>
public static class ContentManager<K,V> 
{
	private static Dictionary<K,V> Data = new Dictionary<K, V>();

	/// <summary>
	/// Set the specified a_key and a_value.
	/// </summary>
	/// <param name="a_key">A key.</param>
	/// <param name="a_value">A value.</param>
	public static void Set ( K a_key, V a_value )
	{
		// Insert or overwrite; the indexer alone would do the same.
		if ( Data.ContainsKey ( a_key ) )
		{
			Data[ a_key ] = a_value;
		}
		else
		{
			Data.Add ( a_key, a_value );
		}
	}

	/// <summary>
	/// Get the specified a_key.
	/// </summary>
	/// <param name="a_key">A key.</param>
	public static V Get ( K a_key )
	{
		// A missing key returns default(V), null for reference types, indistinguishable from a
		// stored null.
		V a_value = default(V);
		Data.TryGetValue( a_key, out a_value );
		return a_value;
	}

	/// <summary>
	/// Determines whether this instance contains the object a_key.
	/// </summary>
	/// <returns><c>true</c> if this instance contains the object a_key; otherwise, <c>false</c>.</returns>
	/// <param name="a_key">A key.</param>
	public static bool ContainsKey( K a_key )
	{
		// A null key throws ArgumentNullException for reference types.
		return ( Data.ContainsKey ( a_key ) );
	}

	/// <value>The data dictionary.</value>
	public static Dictionary<K,V>DataDictionary { get { return Data; } }

	/// <value>The number of element in storage.</value>
	public static int Count { get { return Data.Count; } }
}
