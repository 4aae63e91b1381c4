/*
 * Stand-in for the store behind the billing plug-ins (Google Play in-app billing, Amazon in-app
 * purchasing). The store of this machine answers unpaid: billing is supported and the inventory
 * lists each product asked for, but no purchase request is paid and nothing is owned. Only the
 * tests (Game.Tests, through InternalsVisibleTo) can set the internal field paid: then purchase
 * requests succeed and the products bought are owned for the rest of the run.
 * The plug-ins raise their events on a later frame, as the real ones do, from their manager object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal static class Billing
{
	internal static bool paid;
	internal static List<string> owned = new List<string>();

	/// <summary>
	/// Runs raise on the next frame, on the manager object T (found, or created and kept across
	/// scenes).
	/// </summary>
	internal static void Later<T>(Action raise) where T : MonoBehaviour
	{
		T manager = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		if (manager == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			manager = go.AddComponent<T>();
		}
		manager.StartCoroutine(NextFrame(raise));
	}

	static IEnumerator NextFrame(Action raise)
	{
		yield return null;
		raise();
	}

	/// <summary>
	/// Takes a purchase request: true, and the product owned, only when the store is paid.
	/// </summary>
	internal static bool Purchase(string productId)
	{
		if (!paid)
			return false;
		if (!owned.Contains(productId))
			owned.Add(productId);
		return true;
	}
}
