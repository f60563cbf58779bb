/*
 * Axis-aligned 2D boxes stored as min and max corners, built directly or from a BoxCollider2D in
 * world space, with overlap tests against another box or a point. Edges that only touch count as
 * overlapping.
 */
using UnityEngine;

/*
 * AABB (Axial Aligned Bounding Box).
 */
public class AABB {
  public AABB() { }

  public AABB( Vector2 min, Vector2 max ) {
    _min = min;
    _max = max;
  }

  /// <summary>
  /// Transforms the collider's center plus and minus half its size along each axis into world
  /// space; for example center (0,0) and size (2,4) on an unrotated, unscaled object at (5,1) gives
  /// min (4,-1) and max (6,3).
  /// </summary>
  public AABB( BoxCollider2D collider ) {
    Vector2 p = collider.center;
    Vector2 s = collider.size;

    Vector2 rX = new Vector2( s.x*0.5f, 0f );
    _max.x = collider.transform.TransformPoint(p+rX).x;
    _min.x = collider.transform.TransformPoint(p-rX).x;

    Vector2 rY = new Vector2( 0f, s.y*0.5f );
    _max.y = collider.transform.TransformPoint(p+rY).y;
    _min.y = collider.transform.TransformPoint(p-rY).y;
  }

  // Returns true AABB's collide
  public bool CollidingWith( AABB other ) {
    if ( (_min.x > other._max.x) || (_max.x < other._min.x) ||
        (_min.y > other._max.y) || (_max.y < other._min.y) )
      return false;
    return true;
  }

  // Returns true if the point is in the AABB
  public bool CollidingWith( Vector3 point ) {
    if ((_min.x > point.x) || (_max.x < point.x) ||
       (_min.y > point.y) || (_max.y < point.y))
    return false;
    return true;
  }

  /// <summary>
  /// True when the y ranges overlap, so the two boxes sit side by side whether or not their x
  /// ranges meet.
  /// </summary>
  public bool HorizontallyAligned( AABB other ) {
    if ((_min.y > other._max.y) || (_max.y < other._min.y))
      return false;
    return true;
  }

  public bool VerticallyAligned( AABB other ) {
    if ((_min.x > other._max.x) || (_max.x < other._min.x))
      return false;
    return true;
  }

  public Vector2 min {
    get {
      return _min;
    } set {
      _min = value;
    }
  }	

  public Vector2 max {
    get {
      return _max;
    } set {
      _max = value;
    }
  }

  private Vector2 _min;
  private Vector2 _max;
}
