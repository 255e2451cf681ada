/*
 * Holds a static output path and a release flag for editor-side asset bundle builds.
 */
using UnityEditor;
using UnityEngine;

namespace AssetBundles
{
	public class BundlesBuilder
	{
		private static string _outputPath;
		private static bool _isRelease ;
	}
    
}
