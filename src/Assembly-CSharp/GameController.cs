/*
 * Sets up a level run and serves the other scripts during play. Awake seeds saved progress on
 * first launch or reads it back, picks how many rotators this level has, shows the level numbers,
 * selects the first color, turns on a random environment and spawns the first rotator. Color
 * buttons then change bulletColor, the player's shots take bullets from the pool and tint them,
 * and BulletController returns them through PoolBackTheBullet. As each rotator is cleared,
 * hitObject calls SpwanRotater and updateLevelBar, and the static TotalRotator it shares with
 * hitObject decides when the level is won.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;//Need this for usage of EventSystem (UI) Input
using UnityEngine.UI;//For Text
public class GameController : MonoBehaviour
{
    public Color AfterHitColor;
    /// <summary>
    /// Rotators still to be spawned this level. It is static so hitObject can read it, and each
    /// SpwanRotater call lowers it by one.
    /// </summary>
    public static int TotalRotator = 0;
    public List<Color> colorList;
    public GameObject bullet;
    public GameObject bulletPool;
    public GameObject BulletParent;
    public GameObject playerObj;
    public GameObject currentLevelObj;
    public int totalPrefabNo;
    public Text levelNoTxt;
    public Text NextLevelNoTxt;
    

    public GameObject FirstColor;

    public int canonId;

    public int roadId;

    public GameObject Envoirements;
    private int spwandRotator;
    private Color bulletColor;
    int levelNo;

    private Vector3 lastRotatorPos;
    private float rotatorSpwanFactor = 0.5f;
    GameObject lastSelectedColor;

    public Image LevelFillBar;
    bool firstRotater;
    public static bool ViberationFlag;
    void Awake()
    {
       
        firstRotater = true;
        spwandRotator = 0;
        // GetGameStatus only tests that the key exists, so this branch runs only while
        // SetGameStatus has never been called.
        if (prefsManager.GetGameStatus() == false)
        {
            //  Set first launch
            //  Set Level to 1
            //  Set All statuses
            prefsManager.SetGameStatus();
            prefsManager.SetLevelNo(1);
            prefsManager.SetLastRotator(1);
            prefsManager.SetlastUsedCanon(0);
            prefsManager.SetItemStatus("Turrent", 0);
            prefsManager.SetItemStatus("Road", 0);
            prefsManager.SetlastUsedRoadTexture(0);
            canonId = 0;
            roadId = 0;
            TotalRotator = prefsManager.GetLastRotator();
        }
        else
        {
            canonId = prefsManager.GetLastUsedCanon();
            // Below 5 saved rotators, the count comes from the level number. Level 6 gives 6*0.5+1
            // = 4. Convert.ToInt32 rounds half to even, so level 3 gives 2.5, which becomes 2.
            if (prefsManager.GetLastRotator() < 5)
            {
                TotalRotator = System.Convert.ToInt32((prefsManager.GetLevelNo() * rotatorSpwanFactor) + 1);
            }else
            {
                TotalRotator = prefsManager.GetLastRotator();
            }

        }

        levelNoTxt.text = prefsManager.GetLevelNo().ToString();
        NextLevelNoTxt.text = (prefsManager.GetLevelNo() + 1).ToString();

        levelNo = 0;
        // Spawned rotators are parented under the first child of GameLevels, and hitObject reads
        // this object back through GetLevelObj.
        currentLevelObj = GameObject.Find("GameLevels").gameObject.transform.GetChild(levelNo).gameObject;
        // The first color starts selected, and its Image is switched on to mark it as the active
        // choice.
        bulletColor = FirstColor.GetComponent<ColorCode>().ColorValue;
        FirstColor.transform.gameObject.GetComponent<Image>().enabled = true;
        lastSelectedColor = FirstColor;
        OnEnvoirnment();
        SpwanRotater();

    }

    //  OnUsed Button Press , Get Color
  
    public void SetColorByButton()
    {

        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
        lastSelectedColor.transform.gameObject.GetComponent<Image>().enabled = false;

        // Relies on the pressed button being the EventSystem's current selection and carrying a
        // ColorCode component.
        GameObject currentSelected = EventSystem.current.currentSelectedGameObject.gameObject;
        
        bulletColor = currentSelected.GetComponent<ColorCode>().ColorValue;
        
        lastSelectedColor = currentSelected;
        lastSelectedColor.transform.gameObject.GetComponent<Image>().enabled = true;
        
    }

    public void SpwanBulletFromPool()
    {
        
        //  Get The Bullet From Pool And Activate it
        GameObject bullet = bulletPool.transform.GetChild(0).gameObject;

        bullet.transform.parent = BulletParent.transform;
        bullet.GetComponent<Renderer>().material.color = bulletColor;
        // Activating the bullet runs BulletController.OnEnable, which applies the force and
        // schedules its return.
        bullet.SetActive(true);
    }

    public GameObject GetLevelObj()
    {
        return currentLevelObj;
    }

    public void SpwanRotater()
    {

        //  Spwan a random Rotater prefab from Resources

        int no = Random.Range(0, totalPrefabNo);
        // Int Random.Range excludes the upper bound, so prefabs named 0 to totalPrefabNo-1 must
        // exist under this Resources path.
        string path = "prefabs/Rotater/"+no;
        GameObject rotater = Resources.Load<GameObject>(path);
        GameObject obj = Instantiate(rotater, currentLevelObj.transform);
        if (firstRotater == true)
        {
            firstRotater = false;
            obj.transform.localPosition = new Vector3(0.17f, 0f, -0.32f);
        }else
        {
            // Each later rotator is stacked 35 units below the previous one in the level object's
            // local space.
            obj.transform.localPosition = new Vector3(lastRotatorPos.x, lastRotatorPos.y-35f, lastRotatorPos.z);
        }

        lastRotatorPos = obj.transform.localPosition;
        TotalRotator--;
  }

    public void PoolBackTheBullet(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.parent = bulletPool.transform;
        obj.transform.localPosition = new Vector3(-0.043f, 1.17f, -3.59f);
        // Velocity is cleared so the next AddForce starts from rest.
        obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Reset to white; SpwanBulletFromPool sets the real color when the bullet is reused.
        obj.GetComponent<Renderer>().material.color = Color.white;
    }

    public void OnEnvoirnment()
    {

        // Picks child 0, 1 or 2, so exactly one of the first three environments is switched on.
        int num = Random.Range(0,3);
        Envoirements.transform.GetChild(num).gameObject.SetActive(true);
    }

    public void updateLevelBar()
    {
        // Uses the count before it is increased and the TotalRotator that hitObject's earlier
        // SpwanRotater call has already lowered. With TotalRotator at 2, the first call adds 0/2
        // and spwandRotator becomes 1.
        LevelFillBar.fillAmount += (spwandRotator/ (float)TotalRotator);
        spwandRotator += 1;
        }
}
