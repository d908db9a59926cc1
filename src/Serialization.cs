using UnityEngine;

public static class Serialization
{
	// The issue with this class is that sometimes references aren't initialized in time when we need them for Serialization, so we have to go get them from the Unique Save ID system.
	public static void RestoreVariableFromID<T>(int saveID, ref T variableToRestore)
	{
		// If ID not -1, and the component wasn't already assigned, reassign it!
		if(saveID != -1)
		{
			GameObject ownerGameObject = UniqueSaveIDManager.GetGameObjectByID(saveID);
			
			if(ownerGameObject != null)
			{
				// GetComponent<T> is still null or default if the object exists but lacks a T.
				variableToRestore = ownerGameObject.GetComponent<T>();
				return;
			}
			else
			{
				Debug.Log("Serialization.SetComponentVariableFromID: Error, could not restore player's variable " + variableToRestore + " from the stored ID: " + saveID);
				
				variableToRestore = default(T);
				return;
			}
		}
		else
		{
			variableToRestore = default(T);
			return;
		}
	}

	public static void RestoreGameObjectFromID(int saveID, ref GameObject variableToRestore)
	{
		// If ID not -1, and the component wasn't already assigned, reassign it!
		if(saveID != -1)
		{
			GameObject ownerGameObject = UniqueSaveIDManager.GetGameObjectByID(saveID);
			
			if(ownerGameObject != null)
			{
				variableToRestore = ownerGameObject;
				return;
			}
			else
			{
				Debug.Log("PlayerCore.RestoreFromSave: Error, could not restore player's variable " + variableToRestore + " from the stored ID: " + saveID);
				
				variableToRestore = null;
				return;
			}
		}
		else
		{
			variableToRestore = null;
			return;
		}
	}

	public static UniqueSaveIDManager GetUniqueSaveIDManager()
	{
		UniqueSaveIDManager idManager = null;
		
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		
		if(centralSystems != null)
		{
			idManager = centralSystems.GetComponent<UniqueSaveIDManager>();
		}
		else
		{
			Debug.LogError("SaveLoadController.GetUniqueSaveIDManager: Error, no GameObject found with the 'CentralSystems' tag.");
			return(null);
		}
		
		if(idManager == null)
		{
			Debug.LogError("UniqueSaveIDEditor.GetUniqueSaveIDManager: Error, there is no UniqueSaveIDManager component attached to the CentralSystems GameObject in the scene!");
			return(null);
		}
		
		return(idManager);
	}
	
	/// <summary>
	/// Calls the function on the object first and then recursively on each descendant, depth first.
	/// childCount is read once, so children added during the walk are skipped.
	/// </summary>
	public static void WalkTransform(this GameObject gameObj, System.Action<GameObject> function)
	{
		function(gameObj);
		int childCount = gameObj.transform.childCount;
		
		for(int i = 0; i < childCount; ++i)
		{
			WalkTransform(gameObj.transform.GetChild(i).gameObject, function);
		}
	}
}
