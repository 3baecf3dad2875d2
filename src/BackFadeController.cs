/*
 * Fades an Image's alpha up or down over time after StartFadeIn or StartFadeOut is called. Update
 * moves the alpha a little each frame until it reaches 0 or maxAlpha, and then clears the active
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;//работа с юайными файлами

[RequireComponent(typeof(Sprite))]
public class BackFadeController : MonoBehaviour
{
    /// <summary>
    /// When set, the alpha the Image starts with becomes the fade-in ceiling and overrides
    /// maxAlpha.
    /// </summary>
    public bool initialIsMax;
    /// <summary>
    /// Alpha change per second: at 0.3, a full 0 to 1 fade takes about 3.3 seconds.
    /// </summary>
    public float fadeSpeedPercents = 0.3f;
    public float maxAlpha = 1;
    float initialAlpha;
    Image image;
    float currentAlha;
    bool fadeIn, fadeOut;
    void Start()
    {
        image = GetComponent<Image>();
        initialAlpha = image.color.a;
        // Fades start from the Image's current alpha rather than jumping to 0 or max.
        currentAlha = initialAlpha;
        if (initialIsMax)
        {
            maxAlpha = initialAlpha;
        }
    }
    void Update()
    {
        if (fadeIn || fadeOut)
        {
            float delta = Time.deltaTime * fadeSpeedPercents;
            if (fadeOut)
            {
                delta = -delta;
            }
            incFade(delta);
            updateFade();
        }
    }
    void updateFade()
    {
        Color c = image.color;
        c.a = currentAlha;
        image.color = c;
    }
    /// <summary>
    /// With out updating
    /// </summary>
    void incFade(float delta)
    {
        // The alpha is clamped to [0, maxAlpha], and reaching either end stops the fade in that
        // direction.
        currentAlha += delta;
        if (currentAlha > maxAlpha)
        {
            currentAlha = maxAlpha;
            fadeIn = false;
        }
        if (currentAlha < 0)
        {
            currentAlha = 0;
            fadeOut = false;
        }
    }
    public void StartFadeIn()
    {
        // Setting one flag clears the other, so a fade in progress reverses from its current
        // alpha.
        fadeIn = true;
        fadeOut = false;
        Debug.Log(gameObject.name + " - START fade IN");
    }
    public void StartFadeOut()
    {
        fadeIn = false;
        fadeOut = true;
        Debug.Log(gameObject.name + " - START fade OUT");
    }

}
