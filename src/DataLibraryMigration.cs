using UnityEngine;
using System;
using System.Collections.Generic;

// This class is used to define migration behavior between versions of the data library.
// Subclass this for every step of a multi-step migration, then pass in new migration
// when creating a DataLibrary, or call AddMigration() on an existin DataLibrary.
// The migration will be run once data is loaded if the migration's MigrationFromVersion()
// value is one below the DataLibrary's version.
public abstract class DataLibraryMigration
{
	public class MigrationException : Exception {
		public MigrationException() {}
	}
	
	protected DataLibraryMigration() {}
	
	public abstract int MigrationFromVersion();
	
	/// <summary>
	/// The migrations table is passed along so the older library can migrate itself too.
	/// </summary>
	internal abstract bool Migrate( string libraryName, Dictionary<int, DataLibraryMigration> migrations );
};

/// <summary>
/// A single step that converts each stored OldClass object into NewClass and saves it as the next
/// version.
/// </summary>
public abstract class DataLibraryMigration<OldClass, NewClass> : DataLibraryMigration
{
	protected DataLibraryMigration() : base() {}
	
	public abstract NewClass ConvertData( OldClass oldData );
	
	internal override bool Migrate( string libraryName, Dictionary<int, DataLibraryMigration> migrations )
	{
		// Load the current data
		DataLibrary<OldClass> oldLib = new DataLibrary<OldClass>( libraryName, MigrationFromVersion(), false );
		// Set before Load so an older file can be migrated up to MigrationFromVersion first.
		oldLib.migrations = migrations;
		if( !oldLib.Load() ) return false; // A failed earlier step must not be written over as an empty library.
		Debug.Log("Migrating " + oldLib.data.Count + " objects...");
		
		// Writes the data as exactly one version above the source.
		return oldLib.MigrateLibraryData<NewClass>( MigrationFromVersion() + 1, ConvertData );
	}
};
