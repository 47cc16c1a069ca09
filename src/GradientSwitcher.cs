/*
 * Singleton that changes the scene's look. It fades the skybox material's three gradient colors
 * and a pillar material color to the next entry of shuffled lists, flashes a UI image, briefly
 * widens the camera's field of view and slows time. Switch and BackToFirst each start two
 * coroutines side by side, one for the sky and one for the pillar color, and _gradientIndex picks
 * the entry in both shuffled arrays. _switching blocks new switches until the pillar coroutine
 * ends, and _pullingCamera does the same for PullCamera.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Linq;

public class GradientSwitcher : MonoSingleton<GradientSwitcher>
{
    [Serializable]
    public struct Gradient
    {
        public Color TopColor;
        public Color MiddleColor;
        public Color BottomColor;

        /// <summary>
        /// Equality compares the three colors through the struct's default Equals; BackToFirst's
        /// loop and Distinct both rely on it.
        /// </summary>
        public static bool operator ==(Gradient g1, Gradient g2)
        {
            return g1.Equals(g2);
        }

        public static bool operator !=(Gradient g1, Gradient g2)
        {
            return !g1.Equals(g2);
        }
    }

    public Material PillarMaterial
    {
        get { return _pillarMaterial; }
    }

    [SerializeField]
    private Gradient[] _gradients;
    [SerializeField]
    private Color[] _pillarColors;
    [SerializeField]
    private Material _pillarMaterialTemplate;

    [Space(15), SerializeField]
    private float _switchTime = 0.5f;
    [SerializeField]
    private Image _flasher;

    [SerializeField, Range(0f, 1f)]
    private float _slowMoPct = 0.3f;
    [SerializeField]
    private float _slowMoDuration = 0.5f;
    [SerializeField]
    private AnimationCurve _switchEasing;

    private Material _pillarMaterial;

    private float _originalFixedDeltaTime;

    private Material _skyboxGradient;
    private float _currentTime;
    private int _gradientIndex;
    private Gradient[] _shuffledGradients;
    private Color[] _shuffledPillarColors;

    private Camera _camera;
    private float _cameraOriginalFOV;

    private bool _pullingCamera;
    private bool _switching;

    override protected void Awake()
    {
        base.Awake();

        _gradientIndex = 0;
        _skyboxGradient = RenderSettings.skybox;
        // The shuffle works in place and returns the same array, so _shuffledGradients and
        // _gradients refer to one array, and index 0 below is the shuffled first entry.
        _shuffledGradients = ShuffleArray(_gradients);
        _shuffledPillarColors = ShuffleColors(_pillarColors);

        _skyboxGradient.SetColor("_TopColor", _gradients[_gradientIndex].TopColor);
        _skyboxGradient.SetColor("_MiddleColor", _gradients[_gradientIndex].MiddleColor);
        _skyboxGradient.SetColor("_BottomColor", _gradients[_gradientIndex].BottomColor);

        _camera = Camera.main;
        _cameraOriginalFOV = _camera.fieldOfView;

        _originalFixedDeltaTime = Time.fixedDeltaTime;

        // Works on a copy, so the template material keeps its own color; PillarMaterial hands out
        // this copy.
        _pillarMaterial = new Material(_pillarMaterialTemplate);

        _pillarMaterial.SetColor("_Color", _pillarColors[0]);
    }
    
    public void BackToFirst()
    {
        // These are taken as copies before the reshuffle, which reorders the arrays in place and
        // would otherwise change what sits at _gradientIndex.
        Gradient currentGradient = _shuffledGradients[_gradientIndex];
        Color currentPillarColor = _shuffledPillarColors[_gradientIndex];

        _shuffledGradients = ShuffleArray(_gradients); //new random arrays
        // Shuffles again until the new first entry differs from the current one, so going back to
        // the start is visible; with fewer than two different entries no shuffle can do that.
        while(_gradients.Distinct().Count() > 1 && currentGradient == _shuffledGradients[0])
            _shuffledGradients = ShuffleArray(_gradients); //new random arrays if the first random one is too similiar
        
        _shuffledPillarColors = ShuffleColors(_pillarColors); //new random color array
        while(_pillarColors.Distinct().Count() > 1 && currentPillarColor == _shuffledPillarColors[0])
            _shuffledPillarColors = ShuffleColors(_pillarColors); //new random color array if the first random one is too similiar

        StartCoroutine(SwitchPillarColors(currentPillarColor, _shuffledPillarColors[0])); //start back to first gradient
        StartCoroutine(SwitchToColors(currentGradient.TopColor, currentGradient.MiddleColor, currentGradient.BottomColor, _shuffledGradients[0].TopColor, _shuffledGradients[0].MiddleColor, _shuffledGradients[0].BottomColor));

        _gradientIndex = 0; //reset gradient index
    }

    public void Switch()
    {
        // A second call while the flash or the pillar fade is still running is ignored;
        // SwitchPillarColors clears the flag when it ends.
        if (_switching)
            return;
        _switching = true;

        //flash + pillar color switch
        Color flashColor = _flasher.color;
        flashColor.a = 1f;
        _flasher.DOColor(flashColor, 0.1f).OnComplete(() =>
        {
            flashColor.a = 0f;
            _flasher.DOColor(flashColor, 0.15f).OnComplete(() =>
            {
                //Switch gradient
                int previousIndex = _gradientIndex;
                // Wraps to 0 after the last entry; with 4 gradients, index 3 moves on to 0.
                _gradientIndex++;
                if (_gradientIndex >= _shuffledGradients.Length)
                    _gradientIndex = 0;

                StartCoroutine(SwitchPillarColors(_shuffledPillarColors[previousIndex], _shuffledPillarColors[_gradientIndex]));
                StartCoroutine(SwitchToColors(_shuffledGradients[previousIndex].TopColor, _shuffledGradients[previousIndex].MiddleColor, _shuffledGradients[previousIndex].BottomColor, _shuffledGradients[_gradientIndex].TopColor, _shuffledGradients[_gradientIndex].MiddleColor, _shuffledGradients[_gradientIndex].BottomColor));
            });
        });
    }

    public void PullCamera()
    {
        if (_pullingCamera)
            return;
        _pullingCamera = true;

        //slowmotion
        SlowMotion();

        //camera fov change
        Sequence seq = DOTween.Sequence();

        // Widens to 74 degrees in 0.3 s, then eases back to the starting field of view over 2 s;
        // the guard lifts only after both steps are done.
        seq.Append(_camera.DOFieldOfView(74f, 0.3f).SetEase(Ease.InOutSine));
        seq.Append(_camera.DOFieldOfView(_cameraOriginalFOV, 2f).SetEase(Ease.InOutSine));
        seq.OnComplete(() =>
        {
            _pullingCamera = false;
        });
    }

    public void SlowMotion()
    {
        Sequence seq = DOTween.Sequence();

        // The target is derived from the current fixed step, e.g. 0.02 × 0.3 = 0.006, so physics
        // keeps the same steps per real second while time runs at 30%. A call during an active
        // slow motion scales the already reduced value, and the restore returns to the value saved
        // in Awake.
        float desiredFixedDeltaTime = Time.fixedDeltaTime * _slowMoPct;
        seq.Append(DOTween.To(() => Time.timeScale, (float x) => Time.timeScale = x, _slowMoPct, 0.05f));
        seq.Join(DOTween.To(() => Time.fixedDeltaTime, (float x) => Time.fixedDeltaTime = x, desiredFixedDeltaTime, 0.05f));
        // DOTween tweens follow Time.timeScale by default, so this hold lasts longer in real time;
        // 0.5 s at a scale of 0.3 is about 1.7 s.
        seq.AppendInterval(_slowMoDuration);
        seq.Append(DOTween.To(() => Time.timeScale, (float x) => Time.timeScale = x, 1f, 0.15f));
        seq.Join(DOTween.To(() => Time.fixedDeltaTime, (float x) => Time.fixedDeltaTime = x, _originalFixedDeltaTime, 0.15f));
        
    }

    IEnumerator SwitchToColors(Color fromTopColor, Color fromMiddleColor, Color fromBottomColor, Color toTopColor, Color toMiddleColor, Color toBottomColor)
    {
        float currentTime = 0;
        float normalizedTime;

        while (currentTime <= _switchTime)
        {
            normalizedTime = currentTime / _switchTime;

            _skyboxGradient.SetColor("_TopColor", Color.Lerp(fromTopColor, toTopColor, _switchEasing.Evaluate(normalizedTime)));
            _skyboxGradient.SetColor("_MiddleColor", Color.Lerp(fromMiddleColor, toMiddleColor, _switchEasing.Evaluate(normalizedTime)));
            _skyboxGradient.SetColor("_BottomColor", Color.Lerp(fromBottomColor, toBottomColor, _switchEasing.Evaluate(normalizedTime)));

            // Time.deltaTime is scaled, so slow motion stretches both color fades; a 0.5 s switch
            // at a time scale of 0.3 takes about 1.7 s of real time.
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Runs beside SwitchToColors, which keeps its own time instead of sharing _currentTime.
    /// </summary>
    IEnumerator SwitchPillarColors(Color fromColor, Color toColor)
    {
        // _currentTime is a field, so a second pillar fade started while one is running restarts
        // the shared count, and both then advance it.
        _currentTime = 0;
        float normalizedTime;

        while (_currentTime <= _switchTime)
        {
            normalizedTime = _currentTime / _switchTime;

            _pillarMaterial.SetColor("_Color", Color.Lerp(fromColor, toColor, _switchEasing.Evaluate(normalizedTime)));

            _currentTime += Time.deltaTime;
            yield return null;
        }

        _switching = false;
    }

    Gradient[] ShuffleArray(Gradient[] array)
    {
        // Shuffles in place by swapping each position, from the end down, with a random position
        // at or before it (Fisher–Yates), then returns the same array; an empty array comes back
        // unchanged.
        System.Random rng = new System.Random();
        int n = array.Length;
        while (n > 0)
        {
            int k = rng.Next(n);
            Gradient temp = array[k];
            array[k] = array[n - 1];
            array[n - 1] = temp;
            n--;
        }
        return array;
    }

    Color[] ShuffleColors(Color[] array)
    {
        // The same in-place shuffle as ShuffleArray, applied to colors.
        System.Random rng = new System.Random();
        int n = array.Length;
        while (n > 0)
        {
            int k = rng.Next(n);
            Color temp = array[k];
            array[k] = array[n - 1];
            array[n - 1] = temp;
            n--;
        }
        return array;
    }
}
