/*
 * Static helpers for random integers, signs, Z rotations, and points in or on circles and squares,
 * all built on UnityEngine.Random, plus a vector rounding helper. The rotation and point methods
 * write into shared static fields before returning them, and because Quaternion and Vector3 are
 * structs, callers get copies.
 */
using UnityEngine;

public class RandomGenerator
{
    private static Quaternion rotation;
    private static Vector3 randomPoint;
    public static int RandomInt(int min, int max)
    {
        // Rounds a float drawn from min - 0.5 to max + 0.5, so both ends are reachable, then
        // clamps; with 0 and 2, draws at -0.5 or 2.5 give 0 or 2.
        return Mathf.Clamp(Mathf.RoundToInt(Random.Range(min - 0.5f, max + 0.5f)), min, max);
    }

    public static Quaternion RandomZRotation()
    {
        float rndZ = Random.Range(0f, 360f);

        rotation.eulerAngles = new Vector3(0, 0, rndZ);

        return rotation;
    }
    public static Quaternion RandomZRotation(float min , float max)
    {
        float rndZ = Random.Range(min, max);

        rotation.eulerAngles = new Vector3(0, 0, rndZ);

        return rotation;
    }

    public static Vector3 RandomPointInCircle(float radius)
    {
        Vector2 point = Random.insideUnitCircle;

        randomPoint = new Vector3(point.x, point.y, 0) * radius;

        return randomPoint;
    }



    public static Vector3 RandomPointOnCircle(float radius)
    {
        Vector2 point = Random.insideUnitCircle;
        // Normalising a point from inside the unit circle moves it onto the rim, so the result has
        // length radius.
        randomPoint = new Vector3(point.x, point.y, 0).normalized * radius;

        return randomPoint;
    }


    public static Quaternion RandomRotation()
    {
        // Each Euler component falls between -360 and 360 degrees.
        rotation.eulerAngles = (Random.insideUnitSphere * 360);
        return rotation;
    }

    public static Vector3 RoundVector3(Vector3 input)
    {
        int x = Mathf.RoundToInt(input.x);
        int y = Mathf.RoundToInt(input.y);
        int z = Mathf.RoundToInt(input.z);

        return new Vector3(x, y, z);

    }

    public static Vector3 RandomPointInSquare(float sizeX, float sizeY)
    {
        // sizeX and sizeY are half-extents, so x spans -sizeX to sizeX.
        return new Vector3(Random.Range(-sizeX, sizeX), Random.Range(-sizeY, sizeY), 0);
    }

    public static int RandomPlusMinus() {

        int sign = 0;

        float roll = Random.Range(-1f, 1f);

        if (roll >= 0f)
        {
            sign = 1;
        }
        else 
        {
            sign = -1;
        }

        return sign;
    
    }


    /// <summary>
    /// Both axes are snapped to plus or minus side, so the result is always one of the square's
    /// four corners.
    /// </summary>
    public static Vector3 RandomPointOnSquare(float side)
    {
        Vector3 rndPos = new Vector3(Random.Range(-side, side), Random.Range(-side, side), 0);

        if (rndPos.x >= 0)
        {
            rndPos.x = side;
        }
        else
        {
            rndPos.x = -side;
        }

        if (rndPos.y >= 0)
        {
            rndPos.y = side;
        }
        else
        {
            rndPos.y = -side;
        }

        return rndPos;
    }
}
