/*
 * Lays out one background layer as a row of pooled chunks along x and picks random chunk types
 * from a set that widens with the score. The layer spans minPositionX to maxPositionX.
 * InstantiateChunk places a chunk after the end or before the start and adds its width;
 * CreateChunkOnTop and CreateChunkOnBottom recycle a chunk from the start or end and subtract its
 * width, and subclasses add the replacements. ResetPossibleChunks must run before
 * GetNewRandomChunk.
 */
using UnityEngine;
using System;


[Serializable]
public class ScenarioChunksTiers
{
    public int minScore;

    public ScenarioChunksTypes[] chunks;
}

public class TiledScenario : MonoBehaviour
{
    #region Inspector Fields

    [SerializeField]
    private bool hasParallax;

    [SerializeField]
    private float balloonSpeedRatio;

    [SerializeField]
    protected int startSize;

	public ScenarioChunksTiers[] tiers;

    #endregion

    #region Private Fields

    private Vector3 startPosition;

	protected int nextTier=0;

	private ScenarioChunksTypes[] possibleChunks;

    #endregion Private Fields

    #region Public Fields
    public float currentChunksWidth;

    protected float maxPositionX;
    protected float minPositionX;

    #endregion Public Fields

    #region Public Properties

    public float distanceToDestroyChunk
    {
        // For example, 100 units of chunks gives 55, a little over half the layer's width.
        get { return currentChunksWidth * 0.55f; }
    }
    #endregion Public Properties
    #region Unity Methods

    private void Awake()
    {
        startPosition = transform.localPosition;
    }
    #endregion Unity Methods

    #region Methods

    public void ResetPossibleChunks()
    {
        possibleChunks = new ScenarioChunksTypes[tiers [0].chunks.Length];
        tiers [0].chunks.CopyTo (possibleChunks, 0);

        // Tier 0 is already in possibleChunks, so the next tier to unlock is 1.
        nextTier = 1;
    }

    public virtual void CreateScenario(ScenarioChunksTypes firstChunk)
    {
        CreateScenario();
    }

    public virtual void CreateScenario()
    {
        // Resetting the extents makes the first chunk start at x 0.
        currentChunksWidth = 0;
        maxPositionX = 0;
        minPositionX = 0;
    }

    public virtual void CreateChunkOnTop(ScenarioChunk chunkToRemove)
    {
        // A chunk left behind at the start moves the start forward by its width.
        minPositionX += chunkToRemove.chunkSize.x;
        currentChunksWidth -= chunkToRemove.chunkSize.x;
        Service<ChunksInstantiator>.Instance.Recycle(chunkToRemove);
    }

    public virtual void CreateChunkOnBottom(ScenarioChunk chunkToRemove)
    {
        // Chunks within the first startSize indices are never recycled from this end.
        if (chunkToRemove.chunkIndex - startSize >= 0)
        {
            maxPositionX -= chunkToRemove.chunkSize.x;
            currentChunksWidth -= chunkToRemove.chunkSize.x;
            Service<ChunksInstantiator>.Instance.Recycle(chunkToRemove);
        }
    }

    protected ScenarioChunk InstantiateChunk(ScenarioChunksTypes type, bool onTop)
    {
        //Creates new Chunk
        ScenarioChunk newChunk = Service<ChunksInstantiator>.Instance.Instantiate(type);
        newChunk.transform.SetParent(transform);
        newChunk.scenario = this;
        // On top, with maxPositionX at 30 and a width of 10, the chunk goes at 30 and the end
        // moves to 40. Below, with minPositionX at 0, the chunk goes at -10, which becomes the new
        // start.
        if (onTop)
        {
            //Sets its new X axis position to the last chunk end
            newChunk.transform.position = new Vector3(maxPositionX, 0, 0);
            //Calculate the next position (in the last Chunk, this will be the end of the layer)
            maxPositionX += newChunk.chunkSize.x;
        }
        else
        {
            //Sets its new X axis position just before the first chunk start
            newChunk.transform.position = new Vector3(minPositionX - newChunk.chunkSize.x, 0, 0);
            //Move the start of the layer back by the chunk width
            minPositionX -= newChunk.chunkSize.x;
        }

        currentChunksWidth += newChunk.chunkSize.x;
        return newChunk;
    }

    protected ScenarioChunksTypes GetNewRandomChunk()
    {
		//Check tier
		if(nextTier<tiers.Length){

			int currentScore = Service<ScoreManager>.Instance.currentScore;

			// At most one tier unlocks per call. For example, at a score of 500 with minScores of
			// 0, 100 and 300, two calls add tiers 1 and 2.
			if(currentScore>=tiers[nextTier].minScore){

				Array.Resize(ref possibleChunks, possibleChunks.Length+tiers[nextTier].chunks.Length);

				tiers[nextTier].chunks.CopyTo(possibleChunks, possibleChunks.Length-tiers[nextTier].chunks.Length);

				nextTier++;
			}
		}
            
        // The pick is uniform over possibleChunks, so a type listed in several tiers is more
        // likely.
        return possibleChunks[UnityEngine.Random.Range(0, possibleChunks.Length)];
    }

    public void DestroyScenario()
    {
    }
    #endregion Methods
}
