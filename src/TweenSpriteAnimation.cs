/*
 * An NGUI tweener that steps a UISprite through the sprite names in Frames. The tween factor picks
 * the frame, and the sprite is resized pixel-perfect on each change. The sprite is looked up in
 * Awake; without one, frame reads null and writes are ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Sprite Animation")]
public class TweenSpriteAnimation : UITweener
{
    public string[] Frames;

    public string frame
    {
        get
        {
            if (NGUISprite != null)
                return NGUISprite.spriteName;
            return null;
        }
        set
        {
            if (NGUISprite != null)
            {
                NGUISprite.spriteName = value;
                NGUISprite.MakePixelPerfect();
            }
        }
    }

    UISprite NGUISprite;

    void Awake()
    {
        NGUISprite = gameObject.GetComponent<UISprite>();
        // Show the first frame when frames are already assigned at wake time.
        if (Frames != null)
            frame = Frames[0];
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        int framesCount = Frames.Length;
        int frameIndex = 0;

        if (isFinished)
            frameIndex = framesCount - 1;
        else
            frameIndex = Mathf.FloorToInt(factor * framesCount);

        frame = Frames[frameIndex];
    }

    static public TweenSpriteAnimation Begin(GameObject go, float duration, string[] frames)
    {
        TweenSpriteAnimation comp = UITweener.Begin<TweenSpriteAnimation>(go, duration);
        comp.Frames = frames;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

}
