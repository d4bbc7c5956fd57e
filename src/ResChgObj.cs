/*
 * Pairs a movement vector with a new, empty GameObject created for each instance.
 */
using UnityEngine;

public class ResChgObj
{
    #region Attributes

    public Vector3 MovingVector;

    public GameObject Data;

    #endregion

    public ResChgObj(Vector3 VectorData)
    {
        MovingVector = VectorData;
        Data = new GameObject();
    }
}
