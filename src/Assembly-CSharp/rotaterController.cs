using UnityEngine;

public class rotaterController : MonoBehaviour
{

    public GameObject player;
    public int totalRotaterItems;
    // Start is called before the first frame update
    void Start()
    {
        // Counts segments under the first child, the same container that hitObject checks.
        totalRotaterItems = transform.gameObject.transform.GetChild(0).childCount;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
