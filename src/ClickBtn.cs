/*
 * Fires onClick only when the button is enabled, no click is already running, and the touch ID
 * isn't -3.
 */
using UnityEngine;

public class ClickBtn : UIButton
{
    protected override void OnClick()
    {
        if (current == null && isEnabled && UICamera.currentTouchID != -3)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
