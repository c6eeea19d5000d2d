/*
 * Gives typed get and set calls over one DataLibrary named "PlayerPreferences", loaded once by the
 * static constructor. Autosave writes it to disk after each set. Getters return 0, 0.0, an empty
 * string or false for missing keys.
 */
using JsonFx.Json;
using UnityEngine;

public static class DataLibraryPreferences
{
	static DataLibraryPreferences()
	{
		library = new DataLibrary<object>( "PlayerPreferences", 0, true );
		library.Load();
	}

	private static DataLibrary<object> library;
	
	public static bool HasKey( string key )
	{
		return library.ContainsKey( key );
	}
	
	public static void SetInt( string key, int value )
	{
		library[key] = value;
	}

	public static void SetFloat( string key, float value )
	{
		library[key] = value;
	}

	public static void SetString( string key, string value )
	{
		library[key] = value;
	}

	public static void SetBool( string key, bool value )
	{
		library[key] = value;
	}
	
	public static int GetInt( string key )
	{
		if( !library.ContainsKey( key ) ) { return 0; }
		// The stored value is unboxed, so a key saved with another type, such as a float read
		// here, throws InvalidCastException.
		return (int)library[key];
	}
	
	public static float GetFloat( string key )
	{
		if( !library.ContainsKey( key ) ) { return 0.0f; }
		return (float)library[key];
	}
	
	public static string GetString( string key )
	{
		if( !library.ContainsKey( key ) ) { return string.Empty; }
		return (string)library[key];
	}
	
	public static bool GetBool( string key )
	{
		if( !library.ContainsKey( key ) ) { return false; }
		return (bool)library[key];
	}
}
