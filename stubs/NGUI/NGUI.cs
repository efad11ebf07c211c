// Stand-in for NGUI (UI widgets and tweens): only the members the game's scripts call, written
// from those calls. Nothing is drawn; widgets hold their values.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

// The alpha is a plain float, not clamped.
public class UITexture : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIDragObject : MonoBehaviour
{
}

public class UI2DSprite : MonoBehaviour
{
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }
}

public class TweenScale : MonoBehaviour
{
}

// Moves its object between from and to over duration seconds of frames. Transforms here have
// only a world position, so worldSpace changes nothing.
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    float factor;
    int direction;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenPosition>();
        }
        tween.from = go.transform.position;
        tween.to = pos;
        tween.duration = duration;
        tween.factor = 0f;
        tween.PlayForward();
        return tween;
    }

    public void PlayForward()
    {
        direction = 1;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1;
        enabled = true;
    }

    void Update()
    {
        factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
        transform.position = Vector3.Lerp(from, to, factor);
        enabled = factor > 0f && factor < 1f;
    }
}
