using UnityEngine;
using System;
using System.Linq;


/// <summary>
/// Plain copy of a Vector3's three fields that can be serialized and converted to and from Vector3
/// implicitly.
/// </summary>
[Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializableVector3"/> struct.
    /// </summary>
    /// <param name="rX">R x value.</param>
    /// <param name="rY">R y value.</param>
    /// <param name="rZ">R z value.</param>
    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="SerializableVector3"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="SerializableVector3"/>.</returns>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}]", x, y, z);
    }

    /// <summary>
    /// Performs an implicit conversion from <see cref="SerializableVector3"/> to <see cref="UnityEngine.Vector3"/>.
    /// </summary>
    /// <param name="rValue">The r value.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator Vector3 (SerializableVector3 rValue)
    {
        // Copies the components exactly, so a round trip through this struct gives back the same
        // vector.
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    /// <summary>
    /// Performs an implicit conversion from <see cref="UnityEngine.Vector3"/> to <see cref="SerializableVector3"/>.
    /// </summary>
    /// <param name="rValue">The r value.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator SerializableVector3 (Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}
