using UnityEngine;

public class ColorCode : MonoBehaviour
{
    public Color ColorValue;

    public ColorCode ()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
