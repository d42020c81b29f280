/*
 * Copies the slider value to the global AudioListener volume every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{

    public Slider slider;

    void Update()
    {
        AudioListener.volume = slider.value;
    }
}
