/*
 * Owns one PoolSystem per chunk type and sends each chunk request and return to the pool found by
 * the chunk type's enum value. CreatePools must run before any Instantiate.
 */
using UnityEngine;
using System;

public class ChunksInstantiator : Service<ChunksInstantiator>
{
    [SerializeField]
    private PoolSystem[] pools;

    #region Unity Methods
    void Awake()
    {
        // After sorting, pools[(int)type] finds the right pool only if there is one pool per type
        // and the types are numbered from 0 with no gaps.
        Array.Sort(pools, (p1, p2) =>
        {
            return p1.chunkType.CompareTo(p2.chunkType);
        });
    }
    #endregion

    #region Methods
    public void CreatePools()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            // The pool parents its instances under this object, so it must get this reference
            // before CreatePool runs.
            pools[i].instantiator = this;
            pools[i].CreatePool();
        }
    }


    public void RecycleAllObjects()
    {
        for(int i = 0; i < pools.Length; i++)
        {
            pools[i].RecyclePool();
        }
    }

    public ScenarioChunk Instantiate(ScenarioChunksTypes chunkType)
    {
        return pools[(int)chunkType].Instantiate();
    }

    public void Recycle(ScenarioChunk chunk)
    {
        pools[(int)chunk.chunkType].Recycle(chunk);
    }
    #endregion
}
