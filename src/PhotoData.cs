using System;
using UnityEngine;

[Serializable]
public class PhotoData : Data
{
    public Texture2D Texture;
    public int Kills;
    public int Score;

    public PhotoData()
    {
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("Texture: {0}, Kills: {1}, Score: {2}",
                                        Texture, Kills, Score);
    }
}
