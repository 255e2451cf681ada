using DG.Tweening;
using UnityEngine;

/// <summary>
/// Fades a renderer's material colour in and out with DOTween. A new fade on the same renderer
/// kills the running one and goes on from the current alpha, so quick open and close calls do
/// not fight.
/// </summary>
public static class FadeController
{
    public static void FadeIn(GameObject target, float duration, Color color)
    {
        FadeIn(target.GetComponent<Renderer>(), duration, color);
    }

    public static void FadeOut(GameObject target, float duration)
    {
        FadeOut(target.GetComponent<Renderer>(), duration);
    }

    /// <summary>
    /// Fades up to the material's own colour at full alpha.
    /// </summary>
    public static void FadeIn(Renderer renderer, float duration)
    {
        Color color = renderer.material.color;
        color.a = 1f;
        FadeIn(renderer, duration, color);
    }

    /// <summary>
    /// Takes the colour at once and tweens only the alpha, to color.a. A renderer that was off is
    /// turned on and starts from alpha 0.
    /// </summary>
    public static void FadeIn(Renderer renderer, float duration, Color color)
    {
        Material material = renderer.material;
        DOTween.Kill(renderer);
        material.color = new Color(color.r, color.g, color.b, renderer.enabled ? material.color.a : 0f);
        renderer.enabled = true;
        DOTween.ToAlpha(() => material.color, c => material.color = c, color.a, duration).SetTarget(renderer);
    }

    /// <summary>
    /// Leaves the renderer on at alpha 0; callers that need it off turn it off themselves.
    /// </summary>
    public static void FadeOut(Renderer renderer, float duration)
    {
        Material material = renderer.material;
        DOTween.Kill(renderer);
        DOTween.ToAlpha(() => material.color, c => material.color = c, 0f, duration).SetTarget(renderer);
    }
}
