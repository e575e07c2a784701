using UnityEngine;
using System;

public class ConstantOrderTiledScenario : TiledScenario
{
    //Array with all the chunks created from the start
    private ScenarioChunksTypes[] chunks;

    #region Overriden Methods
    public override void CreateScenario(ScenarioChunksTypes firstChunk)
    {
        base.CreateScenario();

        //Start with an empty list with the start size
        chunks = new ScenarioChunksTypes[startSize];

        //Create the first chunk by passing the first chunk type
        ScenarioChunk tempChunk = InstantiateChunk(firstChunk, true);
        //then set its index (0) and add its type to chunks
        tempChunk.chunkIndex = 0;
        // The first chunk type is fixed per layer; only the rest are random.
        chunks[0] = firstChunk;

        //Create the rest of the preconfigured chunks
        for (int i = 1; i < startSize; i++)
        {
            ScenarioChunksTypes chunkType = GetNewRandomChunk();
            tempChunk = InstantiateChunk(chunkType, true);
            tempChunk.chunkIndex = i;
            chunks[i] = chunkType;
        }
    }

    public override void CreateScenario()
    {
        base.CreateScenario();

        //Just create the preconfigured chunks
        chunks = new ScenarioChunksTypes[startSize];
        for (int i = 0; i < startSize; i++)
        {
            ScenarioChunksTypes chunkType = GetNewRandomChunk();
            ScenarioChunk tempChunk = InstantiateChunk(chunkType, true);
            tempChunk.chunkIndex = i;
            chunks[i] = chunkType;
        }
    }

    

    public override void CreateChunkOnTop(ScenarioChunk chunkToRemove)
    {
        base.CreateChunkOnTop(chunkToRemove);

        // Past the recorded list the next chunk is new and random and gets appended; otherwise the
        // type already recorded at that index is reused, so revisiting gives the same layout.
        if (chunkToRemove.chunkIndex + startSize >= chunks.Length)
        {
            ScenarioChunksTypes chunkType = GetNewRandomChunk();
            ScenarioChunk tempChunk = InstantiateChunk(chunkType, true);
            // Assigned before the resize, so the new index equals the old length, which becomes
            // the last slot.
            tempChunk.chunkIndex = chunks.Length;

            Array.Resize(ref chunks, chunks.Length + 1);
            chunks[chunks.Length - 1] = chunkType;
        }
        else
        {

            ScenarioChunk tempChunk = InstantiateChunk(chunks[chunkToRemove.chunkIndex + startSize], true);
            tempChunk.chunkIndex = chunkToRemove.chunkIndex + startSize;
        }

    }

    public override void CreateChunkOnBottom(ScenarioChunk chunkToRemove)
    {
        base.CreateChunkOnBottom(chunkToRemove);


        // Chunks below index zero do not exist, so nothing is added before the first chunk.
        if (chunkToRemove.chunkIndex - startSize >= 0)
        {
            ScenarioChunk tempChunk = InstantiateChunk(chunks[chunkToRemove.chunkIndex - startSize], false);
            tempChunk.chunkIndex = chunkToRemove.chunkIndex - startSize;
        }

    }
    #endregion Overriden Methods
}
