// Stand-in for Unity's UnityEngine.UI: the Slider that the health and evolution bars set.
using System;

namespace UnityEngine.UI;

public class Slider : MonoBehaviour
{
    private float _value;
    public float maxValue = 1f;

    public float value
    {
        get => _value;
        set => _value = Math.Clamp(value, 0f, maxValue);
    }
}
