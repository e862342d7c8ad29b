using UnityEngine;

public class ShopItemRotator : MonoBehaviour
{
    public float rotateSpeed;
    // Update is called once per frame
    void Update()
    {
        // Degrees per frame, so the spin speed follows the frame rate.
        transform.Rotate(0, rotateSpeed, 0);
    }
}
