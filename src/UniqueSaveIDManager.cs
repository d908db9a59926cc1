/*
 * Maps objects to save IDs in both directions. The static methods find the manager through
 * Serialization.GetUniqueSaveIDManager and ask it, returning -1 or null when the object or the
 * manager is missing. IDs come from one counter per manager, so they follow the order in which
 * objects are first asked about.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives each GameObject a save ID on first asking, so saves can refer to objects by number.
/// IDs start at 1; -1 means none.
/// </summary>
public class UniqueSaveIDManager : MonoBehaviour
{
	// Keyed by reference: the engine's equality makes every destroyed object equal to null.
	private Dictionary<GameObject, int> mv_saveIDs = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
	/// <summary>
	/// Reverse map for GetGameObjectByID. Entries for destroyed objects stay in both maps.
	/// </summary>
	private Dictionary<int, GameObject> mv_objectsByID = new Dictionary<int, GameObject>();
	/// <summary>
	/// Only grows, so an ID is never reused within one manager; a new manager starts again at 1.
	/// </summary>
	private int mv_nextSaveID = 1;

	// --------------------------------------------------------------------------------------------------------
	public static int GetUniqueSaveID(GameObject obj)
	{
		// Uses the engine's null check, so a destroyed object also gets -1.
		if(obj == null)
		{
			return(-1);
		}

		UniqueSaveIDManager idManager = Serialization.GetUniqueSaveIDManager();

		if(idManager == null)
		{
			return(-1);
		}

		return(idManager.GetOrAssignSaveID(obj));
	}

	// --------------------------------------------------------------------------------------------------------
	public static int GetUniequeSaveIDFromMonoBehavior(MonoBehaviour behaviour)
	{
		if(behaviour == null)
		{
			return(-1);
		}

		return(GetUniqueSaveID(behaviour.gameObject));
	}

	// --------------------------------------------------------------------------------------------------------
	public static GameObject GetGameObjectByID(int id)
	{
		UniqueSaveIDManager idManager = Serialization.GetUniqueSaveIDManager();

		if(idManager == null)
		{
			return(null);
		}

		return(idManager.FindGameObject(id));
	}

	// --------------------------------------------------------------------------------------------------------
	private int GetOrAssignSaveID(GameObject obj)
	{
		int saveID;

		// The first request assigns the ID: asking for A, then B, then A again gives 1, 2, 1.
		if(!mv_saveIDs.TryGetValue(obj, out saveID))
		{
			saveID = mv_nextSaveID;
			mv_nextSaveID++;
			mv_saveIDs[obj] = saveID;
			mv_objectsByID[saveID] = obj;
		}

		return(saveID);
	}

	// --------------------------------------------------------------------------------------------------------
	private GameObject FindGameObject(int id)
	{
		GameObject obj;

		// The null check drops destroyed objects, which stay mapped. Unknown IDs, such as -1, give
		// null as well.
		if(mv_objectsByID.TryGetValue(id, out obj) && obj != null)
		{
			return(obj);
		}

		return(null);
	}
}
