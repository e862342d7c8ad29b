/*
 * Pushes a pooled bullet forward when it is enabled and hands it back to the pool after half a
 * second or when a target calls DestoryTheBullet.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float speed;

    public GameController gameControllerScript;

    void OnEnable()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * speed);

        Invoke("DestoryTheBullet", 0.5f);
    }
    public void DestoryTheBullet()
    {
        CancelInvoke("DestoryTheBullet");
        gameControllerScript.PoolBackTheBullet(gameObject);
    }


}
