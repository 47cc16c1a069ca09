using UnityEngine;
using System;
using System.Linq;


/// <summary>
/// Plain copy of a Quaternion's four fields that can be serialized and converted to and from
/// Quaternion implicitly.
/// </summary>
[Serializable]
public struct SerializableQuaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializableQuaternion"/> struct.
    /// </summary>
    /// <param name="rX">R x value.</param>
    /// <param name="rY">R y value.</param>
    /// <param name="rZ">R z value.</param>
    /// <param name="rW">R w value.</param>
    public SerializableQuaternion(float rX, float rY, float rZ, float rW)
    {
        x = rX;
        y = rY;
        z = rZ;
        w = rW;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="SerializableQuaternion"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="SerializableQuaternion"/>.</returns>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
    }

    /// <summary>
    /// Performs an implicit conversion from <see cref="SerializableQuaternion"/> to <see cref="UnityEngine.Quaternion"/>.
    /// </summary>
    /// <param name="rValue">The r value.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator Quaternion (SerializableQuaternion rValue)
    {
        // Copies the components exactly; the result is not normalized, so stored values must
        // already be a valid rotation.
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    /// <summary>
    /// Performs an implicit conversion from <see cref="UnityEngine.Quaternion"/> to <see cref="SerializableQuaternion"/>.
    /// </summary>
    /// <param name="rValue">The r value.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator SerializableQuaternion (Quaternion rValue)
    {
        // The reverse conversion also copies x, y, z and w one to one, so a round trip gives back
        // the same components.
        return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }
}
