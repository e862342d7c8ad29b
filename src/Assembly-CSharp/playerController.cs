/*
 * Drives the player cannon. Holding the mouse on it fires through GameController's bullet pool at
 * most once per fireSpeed seconds. lerpPlayer moves it 35 units forward in z and blocks shooting
 * until it arrives.
 */
using UnityEngine;

public class playerController : MonoBehaviour
{
    public GameObject gameController;


    public float factor;
    Vector3 lerpPos;
    bool flagToLerp;
    bool shootFlag;

    public float fireSpeed;
    private float nextFire = 0.0f;

    bool isMoving;

    // Update is called once per frame
    void Update()
    {
        if (flagToLerp == true&& isMoving==true)
        {

            transform.position = Vector3.Lerp(transform.position, lerpPos, Time.deltaTime * factor);
        }
        if (shootFlag && Time.time> nextFire && isMoving==false)
        {
            // Pushing nextFire ahead by fireSpeed caps the fire rate while the press is held.
            nextFire = Time.time + fireSpeed;

            Shoot();
        }
        // Arrival test: movement stops once z is within 0.15 below the target. Lerp approaches
        // from below without overshooting, so this band is reached.
        if (transform.position.z > (lerpPos.z - 0.15f))
        {

            if (transform.position.z  < lerpPos.z)
            {

               
                isMoving = false;
                
            }
        }
    }



    void Shoot()
    {
        if (isMoving==false && shootFlag)
        {
            GetComponent<Animator>().SetBool("Shoot", true);
            transform.GetChild(4).GetComponent<ParticleSystem>().Play();
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.Shoot);
            gameController.GetComponent<GameController>().SpwanBulletFromPool();
        }

    }

    private void OnMouseDown()
    {


        if (isMoving==false){

            shootFlag = true;
      
        }


    }
    private void OnMouseUp()
    {
        shootFlag = false;
        TurnAnimBoolOff();
    }

    public void lerpPlayer()
    {
        // Clears the held shot so firing doesn't resume on arrival; the player must press again,
        // since OnMouseDown ignores presses while moving.
        shootFlag = false;
        isMoving = true;
        lerpPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 35);
        flagToLerp = true;
    }

    public void TurnAnimBoolOff()
    {
        GetComponent<Animator>().SetBool("Shoot", false);
    }

}
