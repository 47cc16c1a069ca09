/*
 * Runs the themes menu: it refreshes the store on enable and returns to the title screen once its
 * disable transition ends.
 */
using UnityEngine;

public class ThemesScreenController : MenuController
{
    protected override void OnEnable()
    {
        base.OnEnable();
        MonoSingleton<StoreController>.Instance.UpdateStore();
    }

    public void ButtonBack()
    {
        Disable(() =>
        {
            MonoSingleton<CanvasController>.Instance.TransitionToTitleScreen();
        });
    }
}
