/*
 * Pairs a camera anchor transform with a local offset; Init renames the transform, reparents it
 * and places it at that offset under the parent.
 */
using UnityEngine;

internal struct CameraPosition
{
    public Vector3 Position
    {
        get { return position; }
        set { position = value; }
    }

    public Transform XForm
    {
        get { return xForm; }
        set { xForm = value; }
    }

    public void Init(string camName, Vector3 pos, Transform transform, Transform parent)
    {
        position = pos;
        xForm = transform;
        xForm.name = camName;
        xForm.parent = parent;
        xForm.localPosition = Vector3.zero;
        xForm.localPosition = position;
    }

    private Vector3 position;
    private Transform xForm;
}
