using UnityEngine;

/// <summary>
/// Color that a UI swatch hands to bullets when it is selected.
/// </summary>
public class ColorCode : MonoBehaviour
{
    public Color ColorValue;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
