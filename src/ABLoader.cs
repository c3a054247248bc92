/*
 * Keeps a static map from bundle name to AssetBundle. The async prepare builds a WWW for the file
 * under AssetBundles, polls it once per frame until it is done, then registers the bundle through
 * SetAsset and calls acDone. The sync prepare only returns the WWW, so the caller must pass it to
 * SetAsset itself. Load, Unload and UnloadAll work only on names already registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset bundles by name: a bundle is prepared (loaded), kept while its assets are cut, then
/// unloaded. Bundles are read from the AssetBundles folder beside the program.
/// </summary>
public class ABLoader
{
	/// <summary>
	/// The indexer in SetAsset overwrites, so preparing a name again replaces its entry without
	/// unloading the earlier bundle.
	/// </summary>
	static Dictionary<string, AssetBundle> s_dicAsset = new Dictionary<string, AssetBundle>();

	public static bool IsReady()
	{
		return true;
	}

	public static bool IsHaveAsset(string strName)
	{
		return s_dicAsset.ContainsKey(strName);
	}

	public static WWW PrepareAssetBundleFromFileCompressSync(string strName)
	{
		WWW w = new WWW("file://" + System.IO.Path.Combine(AppContext.BaseDirectory, "AssetBundles", strName));
		w.assetBundle = new AssetBundle { name = strName };
		return w;
	}

	public static IEnumerator PrepareAssetBundleFromFileCompress(string strName, Action acDone, Action acFail)
	{
		WWW w = PrepareAssetBundleFromFileCompressSync(strName);
		while (!w.isDone)
			yield return new WaitForEndOfFrame();
		// Until this runs, Load for this name returns null.
		SetAsset(strName, w);
		if (acDone != null) acDone();
	}

	public static void SetAsset(string strName, WWW w)
	{
		s_dicAsset[strName] = w.assetBundle;
	}

	public static UnityEngine.Object Load(string strBundle, string strName, Type t)
	{
		AssetBundle ab;
		if (!s_dicAsset.TryGetValue(strBundle, out ab))
			return null;
		return ab.LoadAsset(strName, t);
	}

	public static void Unload(string strName, bool bAll)
	{
		AssetBundle ab;
		if (s_dicAsset.TryGetValue(strName, out ab))
		{
			ab.Unload(bAll);
			s_dicAsset.Remove(strName);
		}
	}

	public static void UnloadAll(bool bAll)
	{
		// Entries are cleared after the loop, because removing them inside the foreach would
		// throw.
		foreach (AssetBundle ab in s_dicAsset.Values)
			ab.Unload(bAll);
		s_dicAsset.Clear();
	}
}
