/*
 * Spins its object each frame about one axis while Rotate is set. Setting SelectedAxis or
 * ReverseRotation rebuilds the axis vector at once.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public enum Axis { x, y, z };

    private Axis _selectedAxis = Axis.z;
    private Vector3 _rotationVector = Vector3.forward;

    public bool Rotate = false;
    public float RotationSpeed = 2f;
    private bool _reverseRotation = false;

    public Axis SelectedAxis
    {
        get
        {
            return _selectedAxis;
        }
        set
        {
            _selectedAxis = value;
            UpdateRotationAxis();
        }
    }
    public bool ReverseRotation
    {
        get
        {
            return _reverseRotation;
        }
        set
        {
            _reverseRotation = value;
            UpdateRotationAxis();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateRotationAxis();
    }

    // Update is called once per frame
    void Update()
    {
        // Rotates by RotationSpeed degrees per frame, not per second, so speed 2 is 120 degrees a
        // second at 60 fps and half that at 30.
        if (Rotate)
            transform.Rotate(_rotationVector * RotationSpeed);
    }

    private void UpdateRotationAxis()
    {
        switch (_selectedAxis)
        {
            case Axis.x:
                _rotationVector = Vector3.right;
                break;
            case Axis.y:
                _rotationVector = Vector3.up;
                break;
            case Axis.z:
                _rotationVector = Vector3.forward;
                break;
        }

        // Reversing flips the sign of the unit axis, so the angle per frame keeps its size.
        if (_reverseRotation)
            _rotationVector *= -1;
    }
}
