/*
 * Moves a transform along its local y, keeping its local x and z.
 */
using UnityEngine;

public static class ObjectHelper
{
    public static void TransformSetY(Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }
}
