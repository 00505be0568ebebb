/*
 * Starts and ends a session and fades the background, sand and fog colours. Awake applies the
 * default colours at once and makes them the target. SetTargetColour restarts the fade, which
 * Update advances each frame until timeMax seconds pass. StartGame shows an ad and starts fish and
 * particles, and EndGame stops them.
 */
using UnityEngine;

public class GameOptions : MonoSingleton<GameOptions>
{

    public FishPooler fishPooler;
    public ParticlePooler particlePooler;
    public GameObject backgroundMaterial;
    public GameObject sandMaterial;
    public BackgroundSettings defaultBackground;
    public float timeMax = 0.5f;

    /// <summary>
    /// Seconds into the current fade; reset by SetTargetColour.
    /// </summary>
    private float currentTime = 0f;
    private Color32 targetColour = Color.black;
    private Color32 targetSandColour = Color.black;
    private Renderer backgroundRenderer;
    private Renderer sandRenderer;

    protected override void Awake()
    {
        base.Awake();
        backgroundRenderer = backgroundMaterial.GetComponent<Renderer>();
        sandRenderer = sandMaterial.GetComponent<Renderer>();
        SetColour(defaultBackground.colour, defaultBackground.sandColour);
        SetTargetColour(defaultBackground.colour, defaultBackground.sandColour);
    }

    public void StartGame()
    {
        MonoSingleton<Ads>.Instance.ShowAd();
        fishPooler.StartFish();
        particlePooler.StartParticles();
        MonoSingleton<GameSettings>.Instance.PlayUIClick();
    }


    public void EndGame()
    {
        fishPooler.EndFish();
        particlePooler.EndParticles();
        MonoSingleton<GameSettings>.Instance.PlayUIClick();
    }

    public void SetTargetColour(Color32 colour, Color32 sandColour)
    {
        targetColour = colour;
        targetSandColour = sandColour;
        currentTime = 0f;
    }

    private void SetColour(Color32 colour, Color32 sandColour)
    {
        backgroundRenderer.material.color = colour;
        sandRenderer.material.color = sandColour;
        // Fog follows the background colour.
        RenderSettings.fogColor = colour;
    }

    // Update is called once per frame
    public void Update()
    {
        // Color.black = not set
        if (targetColour == Color.black ||
            targetColour == backgroundRenderer.material.color)
            return;

        // Once the fade time has run out, nothing more happens until SetTargetColour resets the
        // timer.
        if (currentTime > timeMax)
            return;

        // Do a smooth colour change
        currentTime += Time.deltaTime;
        // Each frame lerps from the current colour, not the starting one, with a growing factor,
        // so most of the change happens early; with timeMax 0.5 the factor is 0.5 after 0.25 s and
        // reaches 1 at 0.5 s, landing on the target.
        float lerp = currentTime / timeMax;
        try
        {
            Color32 lerpColour = Color32.Lerp(backgroundRenderer.material.color, targetColour, lerp);
            Color32 lerpSandColour = Color32.Lerp(sandRenderer.material.color, targetSandColour, lerp);
            // Any exception during the fade is ignored for that frame.
            MonoSingleton<GameOptions>.Instance.SetColour(lerpColour, lerpSandColour);
        }
        catch
        {
        }
        
    }
}
