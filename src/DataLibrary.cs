using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

// Base level class for serializing the libary properties.
// This can be subclassed to add more, but make
// sure Intermediate in the subclass of DataLibrary includes
// an instance of the new properties!
public class DataLibraryBase
{
	public string id;
	public int version;
			
	public DataLibraryBase() {}

	// This allows use to subclass and build off the default base class.
	public DataLibraryBase( DataLibraryBase source )
	{
		id = source.id;
		version = source.version;
	}
}

/// <summary>
/// Used fr saving and loading data on a disk. 
/// It does this by taking in a serializable class
/// and allows the user to save or load it by it's
/// name and key.  Strings are requird for this.  This
/// again can be saved in cache to save from doing
/// disk IO could help quite a bit on iphone.  This can
/// also be used to list various data.  Which we need for
/// saving things like inventory
/// </summary>
public class DataLibrary<T> : DataLibraryBase, IDictionary<string, T>
{
	public bool debugging = false;
	
	protected bool autoSave;
	protected bool isInitialized;
	protected string libraryName;
	
	//Store's the data
	internal Dictionary<string, T> data;
	internal Dictionary<int, DataLibraryMigration> migrations;
	
	public DataLibrary(){}
	
	public DataLibrary(string libraryName) : this(libraryName,0,false) {}
	
	public DataLibrary(string libraryName, int version) : this(libraryName, version, false) {}

	public DataLibrary(string libraryName, int version, bool autoSave)
	{
		this.LibraryName = libraryName;
		this.autoSave = autoSave;
		this.version = version;
		migrations = new Dictionary<int, DataLibraryMigration>();
	}
	
	
	
	protected string Filename
	{
		get { return GetFilename(libraryName); }
	}
	
	public string LibraryName
	{
		get
		{
			return libraryName;
		}
		
		// Changing the name drops the loaded data, and Load must run again before writes are
		// accepted.
		set
		{
			// Clear any loaded data too.
			this.libraryName = value;
			data = new Dictionary<string, T>();
			isInitialized = false;
		}
	}
	
	public bool IsInitialized
	{
		get { return isInitialized; }
	}
	
	public bool Autosave
	{
		get { return autoSave; }
		set { autoSave = value; }
	}
	
	#region DICTIONARY IMPLEMENTATION
	public T this[int key]
	{
		get { return this[key.ToString()]; }
		set { this[key.ToString()] = value; }
	}
	
	public T this[string key]
	{
		get {
			T value;
			if (data.TryGetValue(key, out value)){
				return value;
			}else {
				throw new KeyNotFoundException( "Key '" + key + "' not in library '" + libraryName + "'" );
			}
		}
		// Writes are dropped with a logged error until Load succeeds.
		set {
			if(CheckInitialized()){
				data[key] = value;
				PerformAutosave();
			}
		}
	}
	
	public int Count {
		get { return data.Count; }
	}
	
	public bool IsReadOnly {
		get { return false; }
	}
	
	public ICollection<string> Keys {
		get { return data.Keys; }
	}
	
	public ICollection<T> Values {
		get { return data.Values; }
	}
	
	/// <summary>
	/// Add, Remove and Clear skip the initialized check and autosave, so these changes reach disk
	/// only on a later Save.
	/// </summary>
	public void Add(string key, T value)
	{
		data.Add(key, value);
	}
	
	public void Add(KeyValuePair<string, T> item)
	{
		data.Add(item.Key, item.Value);
	}
	
	public bool ContainsKey(string key)
	{
		return data.ContainsKey(key);
	} 
	
	public bool Remove(string key)
	{
		return data.Remove(key);
	}
	
	public bool Remove(KeyValuePair<string, T> item)
	{
		return data.Remove(item.Key);
	}
	
	public void Clear()
	{
		data.Clear();
	}
	
	public bool Contains(KeyValuePair<string, T> item)
	{
		if( !data.ContainsKey(item.Key) ) {
			return false;
		}
		
		// Might need to play with the comparison here some more...
		return data[item.Key].Equals( item.Value );
	}

	public bool TryGetValue(string key, out T value)
	{
		return data.TryGetValue( key, out value );
	}
	
	public override int GetHashCode()
	{
		return data.GetHashCode();
	}
	
	IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string,T>>.GetEnumerator()
	{
		return data.GetEnumerator();
	}
	
	public IEnumerator GetEnumerator()
	{
		return data.GetEnumerator();
	}
	
	public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
	{
		((ICollection<KeyValuePair<string, T>>)data).CopyTo(array, arrayIndex);
	}
	#endregion
	
	protected string GetFilename( string libraryName )
	{
		// The file name is the library name plus ".tbdl".
		return libraryName + ".tbdl";
	}
	
	protected void PerformAutosave()
	{
		if(autoSave){ Save(); }
	}
	
	public override string ToString()
	{
		return JsonWriter.Serialize(this);
	}

	public void Save()
	{
		if( libraryName == null )
		{
			Debug.LogError("Cannot save DataLibrary, libraryName is null!");
			return;
		}

		if(!CheckInitialized()){ return; }
		
		WriteToDisk( Filename );
	}
	
	protected void WriteToDisk( string fileName )
	{
		// Create an intermediate class so we can save relevant info
		// and load/save that one instead of the library itself.
		var intermediate = new Intermediate(this);

		String result = JsonWriter.Serialize( intermediate );
		
		if(debugging)
			UnityEngine.Debug.Log("DataLibrary::WriteToDisk: Writing JSON: '" + result + "' to file: '" + fileName + "'");
		TBUtilities.WriteDataToFile( fileName, result );
	}
	
	// Returns -1 if the library cannot be deserialized
	private int GetLibraryVersion( string rawJSON )
	{
		var intermediate = JsonReader.Deserialize<DataLibraryBase>(rawJSON);
		if( intermediate == null )
		{
			Debug.LogError("GetLibraryVersion: Library '" + libraryName + "' cannot be read!");
			return -1;
		}
		
		return intermediate.version;
	}

	public bool Load(string libraryName)
	{
		LibraryName = libraryName;
		return Load();
	}

	public bool Load()
	{
		// Clearing first means a failed load leaves the library empty.
		data.Clear();
		
		if(debugging)
			Debug.Log("Loading DataLibrary: " + Filename );
		
		String rawJSON = TBUtilities.ReadDataFromFile(Filename);
		
		if( rawJSON.Equals( string.Empty ) )
		{
			isInitialized = true; // This is valid data, but is blank!
			return true;
		}
		
		// Check the version of the file. If it doesn't match, migrate the library to
		// the new version
		
		int currentVersion = GetLibraryVersion(rawJSON);
		if( currentVersion < version )
		{
			// Need migration
			// Pull migration from "number + 1"
			int requiredMigration = version - 1;
			if( migrations.ContainsKey( requiredMigration ) ) {
				Debug.Log("Begining migration of DataLibrary '" + libraryName + "' to version " + version);
				bool migrated = migrations[requiredMigration].Migrate( libraryName, migrations );
				if( migrated ) // Requred migration complete, run one more time to migrate the next step
				{
					// Reload Data
					rawJSON = TBUtilities.ReadDataFromFile(Filename);
					currentVersion = GetLibraryVersion(rawJSON);
					if(debugging) { Debug.Log( "Migrated DataLibrary '" + libraryName + "' to version " + currentVersion ); }
				}
				else
				{
					if(debugging) {
						Debug.LogError("DataLibrary migration from version " + currentVersion + " failed!");
					}
					return false;
				}
			}
			else {
				if(debugging) {
					Debug.LogError("No migration found for version '" + currentVersion + "' of library '" + libraryName + "'");
				}
				return false;
			}
		}
		
		var intermediate = JsonReader.Deserialize<Intermediate>(rawJSON);
		
		// A null result or a missing data field both end the load here.
		if(intermediate.data == null){
			Debug.LogError("Library '" + libraryName + "' cannot be deserialized!");
			if( debugging ) { Debug.LogError("Raw JSON: " + rawJSON); }
			return false;
		}

		id = intermediate.id;
		// The version stored in the file replaces the one the constructor set.
		version = intermediate.version;
		data = intermediate.data;
		
		isInitialized = true;
		return true;
	}
	
	public void AddMigration( DataLibraryMigration migration )
	{
		// A second migration for the same version replaces the first, with only an error logged.
		if( migrations.ContainsKey( migration.MigrationFromVersion() ) )
			Debug.LogError("Migration already defined for version " + migration.MigrationFromVersion() );
		
		migrations[migration.MigrationFromVersion()] = migration;
	}
	
	// NewClass must be serializable AND have the same properties as T, otherwise data loss!
	public delegate NewClass MigrationDelegate<OldClass, NewClass>( OldClass oldData );
	public bool MigrateLibraryData<NewClass>( int newVersion, MigrationDelegate<T, NewClass> conversionFunction )
	{
		// Already at or above the target version counts as a success with nothing written.
		if( version >= newVersion )
		{
			Debug.Log("DataLibrary is already at version " + version + ", no need to migrate to version " + newVersion );
			return true;
		}
		
		// create new library
		try {
			var newLib = new DataLibrary<NewClass>( libraryName, newVersion, false );
			foreach( KeyValuePair<string, T> item in data )
			{
				NewClass moved = conversionFunction( item.Value );
				newLib.data[item.Key] = moved;
			}
			
			// The new file replaces the old one under the same name.
			newLib.WriteToDisk( GetFilename(libraryName) );
			return true;
		}
		catch( DataLibraryMigration.MigrationException e )
		{
			Debug.LogError("Error during data migration! Message: " + e.Message);
		}
		catch
		{
			throw;
		}
		
		return false;
	}
	
	#region INTERNALS
	
	// Used to serialize the library, which needs to contain the version
	// as well as the data.
	internal class Intermediate : DataLibraryBase
	{
		public Dictionary<string, T> data;

		public Intermediate() : base() {}

		public Intermediate(DataLibrary<T> source) : base(source)
		{
			this.data = source.data;
		}
	}
	
	private bool CheckInitialized()
	{
		if( !isInitialized ) {
			Debug.LogError("Library '" + libraryName + "' is not initialized!");
		}
		return isInitialized;
	}
	#endregion
}
