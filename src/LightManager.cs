/*
 * Fades the ambient light toward a target colour from ColorLists and sets the platform outline
 * colour to that target at once; ChangeTargetColor picks a new random target and plays the fade
 * sound, and ResetColorToOriginal snaps back to the first entry.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{

    public SoundsManager soundManager;
    public Material platformMaterial;

    Color currentLightColor;
    Color outLinePlatformMaterialColor;
    public Color targetColor;
    
    float lerpValue;

    public Color32[] ColorLists = new Color32[6];

    public float ColorFadeTime = 2f;

    void Start()
    {
        RenderSettings.ambientLight = ColorLists[0];
        targetColor = ColorLists[0];
        currentLightColor = RenderSettings.ambientLight;
        platformMaterial.SetColor("_OutlineColor", targetColor);
    }

    void Update()
    {
        currentLightColor = RenderSettings.ambientLight;

        if (targetColor != currentLightColor)
        {
            ShiftColor(targetColor);
        }
        else
        {
            lerpValue = 0f;
        }

    }

    void ShiftColor(Color targetCol)
    {
        // Each frame lerps from the already moved colour, so the fade eases out; Color.Lerp clamps
        // at 1, so by ColorFadeTime seconds it lands on the target.
        lerpValue += Time.deltaTime / ColorFadeTime;
        RenderSettings.ambientLight = Color.Lerp(currentLightColor, targetCol, lerpValue);
    }

    public void ChangeTargetColor()
    {
        // Draws only while the target equals the current light, so a call during a running fade
        // keeps the old target.
        while (targetColor == currentLightColor)
        {
            targetColor = ColorLists[Random.RandomRange(0, ColorLists.Length)];
        }

        platformMaterial.SetColor("_OutlineColor", targetColor);

        soundManager.ColorFade_Sound();
    }

    public void ResetColorToOriginal()
    {
        targetColor = ColorLists[0];
        RenderSettings.ambientLight = targetColor;
        currentLightColor = RenderSettings.ambientLight;
        platformMaterial.SetColor("_OutlineColor", targetColor);
    }
    
}
