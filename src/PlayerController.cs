using UnityEngine;

/// <summary>
/// The bike: rides forward while the game is playing and flips backwards while the screen is held;
/// each full turn counts as a trick, and landing upside down is a crash.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public delegate void PlayerEvent();
    public static event PlayerEvent OnCrash;
    public static event PlayerEvent OnPickup;
    public static event PlayerEvent OnRequestGameStart;

    [SerializeField]
    private float _speed = 30f;
    /// <summary>
    /// Degrees a second while the screen is held.
    /// </summary>
    [SerializeField]
    private float _flipSpeed = 360f;

    private Rigidbody _rigidbody;

    /// <summary>
    /// Degrees turned since the last counted turn.
    /// </summary>
    private float _turned;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Subscribed while enabled, so a new race never starts upside down.
    /// </summary>
    private void OnEnable()
    {
        GameController.OnReset += GameReset;
    }

    private void OnDisable()
    {
        GameController.OnReset -= GameReset;
    }

    private void Update()
    {
        if (!MonoSingleton<GameController>.Instance.Playing)
        {
            _rigidbody.velocity = Vector3.zero;
            if (Input.GetMouseButtonDown(0) && OnRequestGameStart != null)
                OnRequestGameStart();
            return;
        }

        _rigidbody.velocity = Vector3.forward * _speed;

        if (Input.GetMouseButton(0))
        {
            float step = _flipSpeed * Time.deltaTime;
            transform.Rotate(Vector3.right * -step);
            _turned += step;
            while (_turned >= 360f)
            {
                _turned -= 360f;
                MonoSingleton<RotationManager>.Instance.RotationCounter();
            }
        }
    }

    /// <summary>
    /// A landing: upside down it is a crash, otherwise the trick ends.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (!MonoSingleton<GameController>.Instance.Playing)
            return;

        if (transform.up.y < 0f)
        {
            if (OnCrash != null)
                OnCrash();
        }
        else
        {
            _turned = 0f;
            MonoSingleton<RotationManager>.Instance.ResetRotation();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!MonoSingleton<GameController>.Instance.Playing)
            return;

        if (other.gameObject.CompareTag("Finish"))
        {
            MonoSingleton<GameController>.Instance.RaceEnd();
        }
        else if (other.gameObject.CompareTag("Pickup"))
        {
            if (OnPickup != null)
                OnPickup();
        }
    }

    /// <summary>
    /// Upright and still, with no turn counted.
    /// </summary>
    public void GameReset()
    {
        transform.rotation = Quaternion.identity;
        _rigidbody.velocity = Vector3.zero;
        _turned = 0f;
        MonoSingleton<RotationManager>.Instance.ResetRotation();
    }
}
