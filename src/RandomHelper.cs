using System;
using UnityEngine;

public sealed class RandomHelper
{
    public static readonly Randomizer X = new Randomizer();

    public static readonly Randomizer Y = new Randomizer();

    public static readonly Randomizer Z = new Randomizer();
}

public sealed class Randomizer
{
    private System.Random random = new System.Random();

    public void Seed(int seed)
    {
        random = new System.Random(seed);
    }

    public int Range(int min, int max)
    {
        return random.Next(min, max);
    }

    public float Range(float min, float max)
    {
        return (min + (float)random.NextDouble() * (max - min));
    }
}
