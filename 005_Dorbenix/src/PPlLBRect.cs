using UnityEngine;

/// <summary>
/// A rectangle stored as its left-bottom corner plus size, with y growing upward. Right and top are
/// derived from these values.
/// </summary>
public class PPlLBRect
{
    /// <summary>
    /// The left.
    /// </summary>
    private float _left;

    /// <summary>
    /// The bottom.
    /// </summary>
    private float _bottom;

    /// <summary>
    /// The width.
    /// </summary>
    private float _width;

    /// <summary>
    /// The height.
    /// </summary>
    private float _height;

    /// <summary>
    /// Initializes a new instance of the <see cref="PPlLBRect"/> class.
    /// </summary>
    /// <param name="left">Left.</param>
    /// <param name="bottom">Bottom.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public PPlLBRect(float left, float bottom, float width, float height)
    {
        _left = left;
        _bottom = bottom;
        _width = width;
        _height = height;
    }

    /// <summary>
    /// Gets or sets the left.
    /// </summary>
    /// <value>The left.</value>
    public float left
    {
        get { return _left; }
        set { _left = value; }
    }

    /// <summary>
    /// Gets or sets the right.
    /// </summary>
    /// <value>The right.</value>
    public float right
    {
        get { return _left + _width; }
        // Setting right changes the width and keeps left, so a lower right means a narrower rect.
        set { _width = value - _left; }
    }

    /// <summary>
    /// Gets or sets the bottom.
    /// </summary>
    /// <value>The bottom.</value>
    public float bottom
    {
        get { return _bottom; }
        set { _bottom = value; }
    }

    /// <summary>
    /// Gets or sets the top.
    /// </summary>
    /// <value>The top.</value>
    public float top
    {
        get { return _bottom + _height; }
        // Setting top changes the height and keeps bottom. ParkBubble lowers top by one row, so
        // the height shrinks by about 46.8 each time.
        set { _height = value - _bottom; }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public float width
    {
        get { return _width; }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <value>The height.</value>
    public float height
    {
        get { return _height; }
    }

    /// <summary>
    /// 是否在显示器内边距
    /// </summary>
    /// <param name="offset">Offset.</param>
    public bool IsInInnerOffset(float offset, float x, float y)
    {
        // The offset moves all four edges inward, and a negative offset moves them outward. Points
        // on an edge count as inside.
        return x >= _left + offset && x <= _left + _width - offset && y >= _bottom + offset && y <= _bottom + _height - offset;
    }

    /// <summary>
    /// Determines whether the hit is in a bounds.
    /// </summary>
    /// <returns><c>true</c> if this instance is in bounds the specified hit; otherwise, <c>false</c>.</returns>
    /// <param name="hit">Hit.</param>
    public bool IsInBounds(Vector3 hit)
    {
        var x = hit.x;
        var y = hit.y;
        return this.IsInInnerOffset(0, x, y);
    }
}
