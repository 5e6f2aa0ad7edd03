/*
 * Minimal panel: OnEnter opens it in the small slot, Exit closes it.
 */
using UnityEngine;
public class PanelSkin : PanelBase
{
    public override void OnEnter()
    {
        SystemPorting.OpenSmall(true);
        base.OnEnter();
    }
    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
