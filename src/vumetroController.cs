/*
 * Animates a level meter by stepping through ten sprites on a 0.08-second tick of myTime. While
 * the "vumetroBg" sibling renderer is enabled, the level random-walks and stays mostly at 6 or
 * above. When that renderer is disabled, the level falls back one step per tick to 0. images needs
 * at least ten entries.
 */
using System;
using UnityEngine;

[Serializable]
public class vumetroController : MonoBehaviour
{
    public Sprite[] images;

    /// <summary>
    /// The renderer on this object, whose sprite is swapped at each tick.
    /// </summary>
    private SpriteRenderer sr;

    /// <summary>
    /// Sibling background renderer whose enabled state switches between the rising mode and the
    /// falling mode.
    /// </summary>
    private SpriteRenderer parentV;

    /// <summary>
    /// Index into images, kept between 0 and 9.
    /// </summary>
    private int currentImage;

    private float time = 0.08f;

    public virtual void Start()
    {
        sr = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        parentV = (SpriteRenderer)transform.parent.Find("vumetroBg").gameObject.GetComponent(typeof(SpriteRenderer));
    }

    public virtual void Update()
    {
        if (!parentV.enabled)
        {
            // In falling mode the meter only decreases and stops at index 0.
            if (currentImage > 0)
            {
                time -= myTime.deltaTime;
                if (time < 0)
                {
                    time = 0.08f;
                    currentImage--;
                    sr.sprite = images[currentImage];
                }
            }
            return;
        }
        time -= myTime.deltaTime;
        if (time < 0)
        {
            time = 0.08f;
            // Below 6 the level always rises; from 6 up each tick is a coin flip. From 9, a rise
            // gives 10, which is clamped back to 9 below.
            if (UnityEngine.Random.Range(0, 100) < 50 || currentImage < 6)
            {
                currentImage++;
            }
            else
            {
                currentImage--;
            }
            if (currentImage > 9)
            {
                currentImage = 9;
            }
            if (currentImage < 0)
            {
                currentImage = 0;
            }
            sr.sprite = images[currentImage];
        }
    }

    public virtual void Main()
    {
    }
}
