/*
 * Builds a short-lived UI object for each notification. createAt places a new child of the panel
 * at the notified screen point, and an NGUI tween moves it. The finishing tween destroys it, so
 * the panel keeps no references between effects.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The animation panel.
/// </summary>
public class AnimationMediator : BaseMediator
{
    public new const string NAME = "AnimationPanel";

    public AnimationMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "12-02", "12-03" };
    }

    /// <summary>A collected map drop (DropItemMediator): "12-02" flies its icon (BridgeProxy.DROP_ITEM_*) from its
    /// screen point to the HUD's coin counter; "12-03" shows its PopText there, rising and fading out.</summary>
    public override void HandleNotification(INotification notification)
    {
        if (notification.Name == "12-02")
        {
            GameObject fly = createAt("FlyItem", (Vector3)notification.Body);
            UISprite sprite = fly.AddComponent<UISprite>();
            // Type 0 draws the coin sprite and type 1 butter; any other type uses the sprite name
            // the bridge holds for the drop.
            sprite.spriteName = m_pxBridge.DROP_ITEM_TYPE == 0 ? "coin" : m_pxBridge.DROP_ITEM_TYPE == 1 ? "butter" : m_pxBridge.DROP_ITEM_SPRITE_NAME;
            Transform target = GameFacade.Instance.GetUI("HudUI").transform.Find("txtCoin");
            // The final true makes the target a world position, which matches the txtCoin position
            // read above.
            TweenPosition.Begin(fly, 0.5f, target.position, true).SetOnFinished(delegate { UnityEngine.Object.Destroy(fly); });
        }
        else
        {
            // Every notification other than "12-02" is treated as carrying a PopText.
            PopText pop = notification.Body as PopText;
            GameObject text = createAt("PopText", pop._screenPos);
            UILabel label = text.AddComponent<UILabel>();
            label.text = pop._text;
            label.color = pop._color;
            // The text moves 60 units up in local space over the same time the alpha tween takes
            // to reach 0. Only the alpha tween destroys the object.
            TweenPosition.Begin(text, pop._fadeOutTime, text.transform.localPosition + new Vector3(0f, 60f, 0f));
            TweenAlpha.Begin(text, pop._fadeOutTime, 0f).SetOnFinished(delegate { UnityEngine.Object.Destroy(text); });
        }
    }

    protected GameObject createAt(string name, Vector3 screenPos)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = m_viewObject.transform;
        // Assigning a parent keeps the world scale, so local scale is reset to one afterwards to
        // take the panel's scale.
        go.transform.localScale = Vector3.one;
        go.transform.position = m_pxBridge.UI_CAMERA.ScreenToWorldPoint(screenPos);
        return go;
    }

    public override void OnRegister()
    {
        initUI(false, false);
        initProxy();
    }
}
