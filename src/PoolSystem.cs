/*
 * Keeps an array of chunk instances for one chunk type, split by pointer: entries below pointer
 * are handed out, and entries from pointer on are free and inactive. Instantiate activates the
 * entry at pointer and records its slot in poolIndex. Recycle swaps a returned chunk with the last
 * handed-out entry and moves pointer back, so both parts stay contiguous. A full pool grows by
 * poolIncreaseStep new instances.
 */
using UnityEngine;
using System;

[Serializable]
public class PoolSystem
{
    public ScenarioChunksTypes chunkType;

    public GameObject chunkPrefab;

    public int poolSize;

    public int poolIncreaseStep;

    public ChunksInstantiator instantiator { get; set; }

    private int pointer;
    private ScenarioChunk[] poolItems;

    public void CreatePool()
    {
        poolItems = new ScenarioChunk[poolSize];
        for(int i = 0; i < poolItems.Length; i++)
        {
            //Create new prefab Instance
            GameObject obj = GameObject.Instantiate(chunkPrefab);
            obj.SetActive(false);
            obj.transform.SetParent(instantiator.transform);

            //Cache ScenarioChunk result on array index 
            poolItems[i] = obj.GetComponent<ScenarioChunk>();
        }
    }


    public ScenarioChunk Instantiate()
    {
        if(pointer == poolItems.Length)
        {
            IncreasePool();
        }

        ScenarioChunk result = poolItems[pointer];
        result.poolIndex = pointer;
        pointer++;

        result.gameObject.SetActive(true);
        return result;
    }

    /// <summary>
    /// For example, with pointer at 3 and A, B, C in slots 0 to 2, recycling A moves C to slot 0
    /// with poolIndex 0, puts A in slot 2 and leaves pointer at 2.
    /// </summary>
    public void Recycle(ScenarioChunk obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(instantiator.transform);

        //Change index to the chunk in my last position before recicling
        poolItems[pointer - 1].poolIndex = obj.poolIndex;

        //Change Reference And Recicle 
        poolItems[obj.poolIndex] = poolItems[pointer - 1];

        poolItems[pointer - 1] = obj;

        pointer--;
    }

    private void IncreasePool()
    {
        Array.Resize(ref poolItems, poolItems.Length + poolIncreaseStep);

        for (int i = poolItems.Length - poolIncreaseStep; i < poolItems.Length; i++)
        {
            //Create new prefab Instance
            GameObject obj = GameObject.Instantiate(chunkPrefab);
            obj.SetActive(false);

            //Cache ScenarioChunk result on array index 
            poolItems[i] = obj.GetComponent<ScenarioChunk>();
        }
    }

    public void RecyclePool()
    {
        // Walking down from the top makes each Recycle swap an item with itself until the pool is
        // empty.
        for(int i = pointer - 1; i >= 0; i--)
        {
            Recycle(poolItems[i]);
        }
    }
}
