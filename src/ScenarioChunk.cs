using UnityEngine;

public class ScenarioChunk : MonoBehaviour
{
    public ScenarioChunksTypes chunkType;

    [HideInInspector]
    public int chunkIndex;

    [HideInInspector]
    public int poolIndex;

    private Transform[] children;

    [HideInInspector]
    public TiledScenario scenario;
    [HideInInspector]
    public Vector3 chunkSize;

    #region Unity Methods

    private void Awake()
    {
        children = new Transform[transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i);
        }

        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        // Assumes at least one renderer; the combined bounds give the width used for tiling.
        Bounds bounds = renderers[0].bounds;

        for (int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
        chunkSize = bounds.size;
    }

    void OnEnable()
    {
        // Children may have been turned off during play, so reuse always starts with all of them
        // shown.
        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //Update's position of the Chunk and stores it on a temporal variable
        float currentPosition = transform.localPosition.x;

        //In case is child of something, add the parent position to it
        if (transform.parent != null)
            currentPosition += transform.parent.localPosition.x;

        //Distance of the chunk to the player
        float distToPlayer = currentPosition - Service<Player>.Instance.transform.localPosition.x;

        //If distance is bigger than the limit to destroy chunk, instantiate a new chunk
        if(distToPlayer < -scenario.distanceToDestroyChunk)
        {
            // A chunk far behind the player is recycled and a new one is added at the far end.
            scenario.CreateChunkOnTop(this);
        }
        //If distance is bigger than the limit to destroy chunk, create chunk on bottom
        else if (distToPlayer > scenario.distanceToDestroyChunk)
        {
            // A chunk far ahead of the player is swapped for one behind it; the base class only
            // does this when an earlier chunk exists.
            scenario.CreateChunkOnBottom(this);
        }
    }
    #endregion Unity Methods
}
