using UnityEngine;

public class PoolPosFixer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Pins the object to its parent's origin every frame.
        transform.localPosition = new Vector3();
    }
}
