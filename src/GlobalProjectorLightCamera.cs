/*
 * Relays the camera's OnPreCull and OnPostRender messages to two Action fields, calling each only
 * when it is assigned.
 */
using System;
using UnityEngine;

public class GlobalProjectorLightCamera : MonoBehaviour
{
    public Action PreCullCallback;
    public Action PostRenderCallback;

    void OnPreCull()
    {
        if (PreCullCallback != null)
            PreCullCallback();
    }

    void OnPostRender()
    {
        if (PostRenderCallback != null)
            PostRenderCallback();
    }
}
