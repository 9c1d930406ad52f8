/*
 * Produces seeded fractal Perlin noise for terrain height, contamination and resource maps. For
 * each map, a Calculate* pass first samples InitialGeneratePoint over a square grid and stores the
 * raw minimum and maximum in the public fields. The matching GeneratePoint* method later builds
 * the same raw octave sum and rescales it with Mathf.InverseLerp against those fields. So the
 * Calculate* pass must run first, with the same seed and noise parameters. All the noise methods
 * reseed System.Random from the seed on every call, so a given seed and coordinate always yield
 * the same value.
 */
using System;
using UnityEngine;

public class HeightsGenerator : MonoBehaviour
{
    /// <summary>
    /// Number of noise layers summed; it also sizes the offsets arrays, and with 0 octaves the raw
    /// sum is 0.
    /// </summary>
    public int octaves;
    /// <summary>
    /// Amplitude multiplier per octave; values below 1 make each later octave weaker.
    /// </summary>
    public float persistance;
    /// <summary>
    /// Frequency multiplier per octave; values above 1 make each later octave finer.
    /// </summary>
    public float lacunarity;
    public float scale;
    /// <summary>
    /// Raw noise range found by CalculateMaxHeight; GeneratePoint maps this range onto 0..1.
    /// </summary>
    public float maxHeight;
    public float minHeight;
    /// <summary>
    /// Raw range found by CalculateMaxHeightForContamination and used by
    /// GeneratePointForContamination.
    /// </summary>
    public float maxHeightForContamination;
    public float minHeightForContamination;
    /// <summary>
    /// Raw range found by CalculateMaxHeightForResource and used by GeneratePointForResource.
    /// </summary>
    public float maxHeightForResource;
    public float minHeightForResource;

    public GameManager manager;

    /// <summary>
    /// Returns the terrain height at coord in 0..1 by mapping the raw octave sum from [minHeight,
    /// maxHeight] through InverseLerp, which clamps values outside that range.
    /// </summary>
    public float GeneratePoint(Vector2 coord, int seed)
    {
        // Reseeding on each call gives every coordinate the same per-octave random shift for a
        // given seed, which keeps the noise deterministic across calls.
        System.Random rnd = new System.Random(seed);
        Vector2[] offsets = new Vector2[octaves];
        float amplitude = 1;
        float frequency = 1;
        amplitude = 1;
        frequency = 1;
        float noise = 0;
        for (int i = 0; i < octaves; i++)
        {
            // The offset already includes coord, and the sampling loop below adds coord again, so
            // sampling is at 2*coord plus a seeded shift. The Calculate* passes share this, so
            // normalisation stays consistent.
            float offsetX = rnd.Next(-100000, 100000) + coord.x;
            float offsetY = rnd.Next(-100000, 100000) + coord.y;
            offsets[i] = new Vector2(offsetX, offsetY);
            // Because amplitude is also multiplied here, the first octave is weighted by
            // persistance^octaves rather than 1; octaves 3 and persistance 0.5 give weights 0.125,
            // 0.0625 and 0.03125, and InitialGeneratePoint does the same, so the stored ranges
            // match.
            amplitude *= persistance;
        }
        for (int i = 0; i < octaves; i++)
        {
            // Dividing by scale stretches the noise, and frequency grows by lacunarity each
            // octave, so octave i samples at lacunarity^i times the base rate.
            float x = (coord.x + offsets[i].x) / scale * frequency;
            float z = (coord.y + offsets[i].y) / scale * frequency;
            float noiseValue = Mathf.PerlinNoise(x, z);
            noise += noiseValue * amplitude;
            amplitude *= persistance;
            frequency *= lacunarity;
        }
        // Example: minHeight 0.4, maxHeight 0.8 and raw 0.6 give 0.5, while a raw value under 0.4
        // gives 0.
        noise = Mathf.InverseLerp(minHeight, maxHeight, noise);

        return noise;
    }

    /// <summary>
    /// Builds the same octave sum as GeneratePoint, normalises it against the contamination range,
    /// then applies a cutoff at threshold.
    /// </summary>
    public float GeneratePointForContamination(Vector2 coord, int seed, float threshold)
    {
        System.Random rnd = new System.Random(seed);
        Vector2[] offsets = new Vector2[octaves];
        float amplitude = 1;
        float frequency = 1;
        amplitude = 1;
        frequency = 1;
        float noise = 0;
        for (int i = 0; i < octaves; i++)
        {
            float offsetX = rnd.Next(-100000, 100000) + coord.x;
            float offsetY = rnd.Next(-100000, 100000) + coord.y;
            offsets[i] = new Vector2(offsetX, offsetY);
            amplitude *= persistance;
        }
        for (int i = 0; i < octaves; i++)
        {
            float x = (coord.x + offsets[i].x) / scale * frequency;
            float z = (coord.y + offsets[i].y) / scale * frequency;
            float noiseValue = Mathf.PerlinNoise(x, z);
            noise += noiseValue * amplitude;
            amplitude *= persistance;
            frequency *= lacunarity;
        }
        noise = Mathf.InverseLerp(minHeightForContamination, maxHeightForContamination, noise);
        // Values below threshold become 0 and the rest are stretched to fill 0..1; threshold 0.6
        // with a normalised 0.8 gives InverseLerp(0.6, 1, 0.8) = 0.5.
        if (noise < threshold)
        {
            noise = 0;
        }
        else
        {
            noise = Mathf.InverseLerp(threshold, 1, noise);
        }
        return noise;
    }
    /// <summary>
    /// Takes persistance, lacunarity and scale from the caller but octaves from the field; these
    /// must equal what CalculateMaxHeightForResource used for the normalisation to line up.
    /// </summary>
    public float GeneratePointForResource(Vector2 coord, int seed, float resourcePersistance, float resourceLacunarity, float resourceScale)
    {
        System.Random rnd = new System.Random(seed);
        Vector2[] offsets = new Vector2[octaves];
        float amplitude = 1;
        float frequency = 1;
        amplitude = 1;
        frequency = 1;
        float noise = 0;
        for (int i = 0; i < octaves; i++)
        {
            float offsetX = rnd.Next(-100000, 100000) + coord.x;
            float offsetY = rnd.Next(-100000, 100000) + coord.y;
            offsets[i] = new Vector2(offsetX, offsetY);
            amplitude *= resourcePersistance;
        }
        for (int i = 0; i < octaves; i++)
        {
            float x = (coord.x + offsets[i].x) / resourceScale * frequency;
            float z = (coord.y + offsets[i].y) / resourceScale * frequency;
            float noiseValue = Mathf.PerlinNoise(x, z);
            noise += noiseValue * amplitude;
            amplitude *= resourcePersistance;
            frequency *= resourceLacunarity;
        }
        noise = Mathf.InverseLerp(minHeightForResource, maxHeightForResource, noise);

        return noise;
    }

    /// <summary>
    /// Scans x and y from -mapSize to mapSize-1, which is (2*mapSize)^2 samples (mapSize 50 gives
    /// 10000), and records the lowest and highest raw sums.
    /// </summary>
    public void CalculateMaxHeight(int seed, int mapSize)
    {
        // The values 1 and 0 are starting sentinels that the first samples replace; with mapSize 0
        // the loops do not run and the sentinels stay.
        minHeight = 1;
        maxHeight = 0;
        for (int i = -mapSize; i < mapSize; i++)
        {
            for (int j = -mapSize; j < mapSize; j++)
            {
                float point = InitialGeneratePoint(new Vector2(i, j), seed, persistance, lacunarity, scale);
                if (point > maxHeight)
                {
                    maxHeight = point;
                }
                if (point < minHeight)
                {
                    minHeight = point;
                }
            }
        }
    }
    /// <summary>
    /// Works like CalculateMaxHeight, but samples within halfDistanceToShip of the ship are damped
    /// before the range is recorded.
    /// </summary>
    public void CalculateMaxHeightForContamination(int seed, int mapSize, Vector3 shipPosition, float halfDistanceToShip)
    {
        minHeightForContamination = 1;
        maxHeightForContamination = 0;
        for (int i = -mapSize; i < mapSize; i++)
        {
            for (int j = -mapSize; j < mapSize; j++)
            {
                Vector2 currentPoint = new Vector2(i, j);
                float distanceToShip;
                // The grid's j value is used as y, with z 0, when measuring distance to the ship.
                distanceToShip = (shipPosition - new Vector3(currentPoint.x, currentPoint.y, 0)).magnitude;
                float point = 0;
                if (distanceToShip < halfDistanceToShip)
                {
                    // The factor grows linearly with distance: halfDistanceToShip 10 and distance
                    // 6 give (6 - 1.45) / 10 = 0.455. Closer than 1.45 the factor is negative,
                    // which can push minHeightForContamination below 0.
                    point = InitialGeneratePoint(currentPoint, seed, persistance, lacunarity, scale) * ((distanceToShip - 1.45f) / halfDistanceToShip);
                }
                else
                {
                    point = InitialGeneratePoint(currentPoint, seed, persistance, lacunarity, scale);
                }
                if (point > maxHeightForContamination)
                {
                    maxHeightForContamination = point;
                }
                if (point < minHeightForContamination)
                {
                    minHeightForContamination = point;
                }
            }
        }
    }
    /// <summary>
    /// Records the raw range of resource noise over the same grid, using the resource parameters.
    /// </summary>
    public void CalculateMaxHeightForResource(int seed, int mapSize, float resourcePersistance, float resourceLacunarity, float resourceScale, Vector3 shipPosition, float halfDistanceToShip)
    {
        minHeightForResource = 1;
        maxHeightForResource = 0;
        for (int i = -mapSize; i < mapSize; i++)
        {
            for (int j = -mapSize; j < mapSize; j++)
            {
                Vector2 currentPoint = new Vector2(i, j);
                float point = InitialGeneratePoint(currentPoint, seed, resourcePersistance, resourceLacunarity, resourceScale);
                if (point > maxHeightForResource)
                {
                    maxHeightForResource = point;
                }
                if (point < minHeightForResource)
                {
                    minHeightForResource = point;
                }
            }
        }
    }
    /// <summary>
    /// Returns the raw octave sum with no rescaling, for the Calculate* passes; its offset and
    /// amplitude steps mirror the GeneratePoint* methods, so the recorded ranges match their raw
    /// values.
    /// </summary>
    public float InitialGeneratePoint(Vector2 coord, int seed, float pointPersistance, float pointLacunarity, float pointScale)
    {
        System.Random rnd = new System.Random(seed);
        Vector2[] offsets = new Vector2[octaves];
        float amplitude = 1;
        float frequency = 1;
        amplitude = 1;
        frequency = 1;
        float noise = 0;
        for (int i = 0; i < octaves; i++)
        {
            float offsetX = rnd.Next(-100000, 100000) + coord.x;
            float offsetY = rnd.Next(-100000, 100000) + coord.y;
            offsets[i] = new Vector2(offsetX, offsetY);
            amplitude *= pointPersistance;
        }
        for (int i = 0; i < octaves; i++)
        {
            float x = (coord.x + offsets[i].x) / pointScale * frequency;
            float z = (coord.y + offsets[i].y) / pointScale * frequency;
            float noiseValue = Mathf.PerlinNoise(x, z);
            noise += noiseValue * amplitude;
            amplitude *= pointPersistance;
            frequency *= pointLacunarity;
        }
        return noise;
    }
}
