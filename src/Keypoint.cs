using UnityEngine;

/// <summary>
/// One loading-screen keyframe. An absolute keyframe moves, scales and fades over time; position
/// (-1,-1,-1) and scale or alpha -1 mean unchanged. Any other keyframe is a stop.
/// </summary>
public class Keypoint
{
    public float time;
    public float scale;
    public float alpha;
    public Vector3 position;
    public int width;
    public int height;
    public bool isAbsolute;
    public int orderIndex;
    public float rotation;

    public Keypoint(float time, float scale, float alpha, Vector3 position, int width, int height, bool isAbsolute, int orderIndex, float rotation)
    {
        this.time = time;
        this.scale = scale;
        this.alpha = alpha;
        this.position = position;
        this.width = width;
        this.height = height;
        this.isAbsolute = isAbsolute;
        this.orderIndex = orderIndex;
        this.rotation = rotation;
    }
}
