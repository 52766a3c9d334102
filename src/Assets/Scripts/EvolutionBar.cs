/*
 * Mirrors the player's evolution points on a UI slider, starting it full at the given maximum.
 */
using UnityEngine;
using UnityEngine.UI;
public class EvolutionBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxEvolution(int value)
    {
        slider.maxValue = value;
        slider.value = value;
    }

    public void SetEvolution(int value)
    {
        slider.value = value;
    }
    
    
}
