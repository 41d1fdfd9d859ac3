/*
 * Tracks files in a string set by trimmed name only, so same-named files from different folders
 * share one entry.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal static partial class ControlExtensions
{
	internal static void AddFileName( this HashSet<string> set, FileInfo fi )
	{
		var impliedKey = fi.Name.Trim();
		set.Add( impliedKey );
	}

	internal static void RemoveFileName( this HashSet<string> set, FileInfo fi )
	{
		var impliedKey = fi.Name.Trim();
		set.Remove( impliedKey );
	}
}
