/*
 * Handles one colored target on a rotator. A bullet whose RGB matches turns the target to the hit
 * color, pops its scale and adds a point, while a mismatch shows game over. After a match,
 * CheckRotaterStatus scans the targets of the oldest rotator. Once all are hit, it either spawns
 * the next rotator, moves the player and advances the level bar, or, when no rotators remain,
 * saves the level and total score and shows the win panel. Every trigger entry then returns the
 * bullet to the pool.
 */
using UnityEngine;

public class hitObject : MonoBehaviour
{

    [SerializeField]
    private bool objIshitted;

    private GameController gameManagerScript;

    GameObject currentLevelObj;
    rotaterController rotaterScript;
    playerController playerScript;
    Color selfColor;

    bool popLerpOut;
    bool popLerpIn;
    Vector3 popOutVector;
    Vector3 popInVector;
    int lerpSpeed;
    // Start is called before the first frame update
    void Start()
    {
        lerpSpeed = 5;
        popOutVector = new Vector3(1.4f, 1.4f, 1.4f);
        popInVector = new Vector3(1f, 1f, 1f);

        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameController>();
        playerScript = GameObject.Find("Player").GetComponent<playerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (popLerpOut)
        {
            // Lerp by deltaTime*5 moves the scale a fraction of the way each frame, about 8% at 60
            // fps, so it approaches 1.4 without reaching it.
            transform.localScale = Vector3.Lerp(transform.localScale, popOutVector, Time.deltaTime * lerpSpeed);
        }
        // Switches from growing to shrinking once x lies between 1.25 and 1.4. Because Lerp never
        // passes 1.4, this band is always reached while growing.
        if (transform.localScale.x > (popOutVector.x - 0.15))
        {

            if (transform.localScale.x< popOutVector.x)
            {
                
                popLerpOut = false;
                popLerpIn = true;
            }
        }
        if (popLerpIn)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, popInVector, Time.deltaTime * lerpSpeed);
        }
        
    }

    

    void OnTriggerEnter(Collider collision)
    {
        // Once a target is hit, later bullets neither score on it nor trigger game over.
        if (objIshitted==false)
        {
            Color currentBulletColor = collision.gameObject.GetComponent<Renderer>().material.color;

            selfColor = gameObject.GetComponent<Renderer>().material.color;

            // Compares RGB hex strings, so alpha is ignored and colors only need to match at 8-bit
            // precision.
            if (ColorUtility.ToHtmlStringRGB(selfColor) == ColorUtility.ToHtmlStringRGB(currentBulletColor))
            {

                objIshitted = true;
                //   Lerp The Scale of the Current Item
                popLerpOut = true;
                //  Sound Effect and Viberation

                GDK_SFXController.Instance.PlaySingleSFX(SoundType.CountDown);

                if (GameController.ViberationFlag)
                {
                    MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
                }


                gameObject.GetComponent<Renderer>().material.color = gameManagerScript.AfterHitColor;

                UIManager.score += 1;

                gameManagerScript.gameObject.GetComponent<UIManager>().updateGameScore();
                // The level object is fetched here because nothing cached it in Start.
                currentLevelObj = GameObject.Find("GameManager").GetComponent<GameController>().GetLevelObj();
                //  Check for last rotater so that check if there is any rotater requires or not
                if (CheckRotaterStatus() == true)
                {
                    //  Spwan The New Rotater at the End of current level object

                    if (GameController.TotalRotator != 0)
                    {
                        gameManagerScript.SpwanRotater();
                        playerScript.lerpPlayer();
                        gameManagerScript.updateLevelBar();
                        // New rotators are instantiated as later children, so child 0 is the
                        // oldest one, the one just cleared.
                        Destroy(currentLevelObj.transform.GetChild(0).gameObject);
                    }
                    else
                    {
                        prefsManager.SetLevelNo(prefsManager.GetLevelNo() + 1);
                        // TotalRotator is 0 in this branch, so 0 is saved, and the next Awake
                        // falls back to the level-based rotator formula.
                        prefsManager.SetLastRotator(GameController.TotalRotator);
                        gameManagerScript.GetComponent<UIManager>().ShowWinPanel();
                        prefsManager.SetTotalScore(prefsManager.GetTotalSocre()+ UIManager.score);

                        if (GameController.ViberationFlag)
                        {
                            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Success);
                        }
                    }

                }
            }
            else
            {
                gameManagerScript.GetComponent<UIManager>().ShowGameOver();
                if (GameController.ViberationFlag)
                {
                    MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Failure);
                }
            }
        }


        collision.gameObject.GetComponent<BulletController>().DestoryTheBullet();
    }
     bool CheckRotaterStatus()
    {
        // Walks the targets under the oldest rotator's first child and returns true only if every
        // one is hit. A rotator with no targets counts as cleared.
        foreach (Transform obj in currentLevelObj.transform.GetChild(0).GetChild(0).transform)
        {
            if (obj.gameObject.GetComponent<hitObject>().objIshitted == false)
            {
                return false;
            }
        }

        return true;
    }
}
