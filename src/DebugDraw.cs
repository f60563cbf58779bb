/*
 * Draws a BoxCollider2D outline as a gizmo by scaling the collider's center offset and size by the
 * object's lossy scale. For example, a center x of 0.5 with scale x 2 shifts the box 1 unit.
 */
using UnityEngine;

public static class DebugDraw {
    public static void DrawBoxCollider2D(BoxCollider2D box, Color color)
    {
        Gizmos.color = color;
        var obj = box.gameObject;
        Vector3 centerPos = obj.transform.position;
        centerPos.x += box.center.x * obj.transform.lossyScale.x;
        centerPos.y += box.center.y * obj.transform.lossyScale.y;
        var rectSize = new Vector3(0, 0);
        rectSize.x = obj.transform.lossyScale.x * box.size.x;
		rectSize.y = obj.transform.lossyScale.y * box.size.y;
        Gizmos.DrawWireCube(centerPos, rectSize);
    }
}
