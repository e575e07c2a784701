/*
 * Frees memory on request: after a three-second delay it unloads unused Unity assets, waits for
 * that to finish, then forces a garbage collection.
 */
using System.Collections;

using UnityEngine;

public class MemoryService : Service<MemoryService>
{
	bool isFreeingMemory;

	public void FreeMemory()
	{
		// Requests that arrive while a run is pending are dropped, not queued.
		if(isFreeingMemory)
			return;

		isFreeingMemory = true;

		StartCoroutine(freeMemory());
	}

	protected IEnumerator freeMemory()
	{
		yield return new WaitForSeconds(3);

		AsyncOperation op = Resources.UnloadUnusedAssets();
		while(op.isDone == false)
		{
			yield return null;
		}

		System.GC.Collect();

		isFreeingMemory = false;
	}
}
