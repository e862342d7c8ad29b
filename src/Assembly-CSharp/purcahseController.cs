using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;//Need this for usage of EventSystem (UI) Input
using UnityEngine.UI;

/// <summary>
/// Buying deducts from the saved total score and marks the item owned. Pressing an owned item
/// equips it.
/// </summary>
public class purcahseController : MonoBehaviour
{
    //  Basically every Item in shop has a canvas
    //  oN Purchase press it sets all the playerprefs
    //  as we have id for all the Item , The send button can find the correct
    //  player prefs from set of playerprefs
    public GameObject canonStore;
    public GameObject roadStore;
    public UIManager UiManagerScript;

    public GameObject gameCanonObject;
    public GameObject NotEnoughCoinPanel;
    public Renderer TubeObj;
    public List<Material> materialList;
    // Start is called before the first frame update
    void Start()
    {
        setPreGameStatus();
    }

    public void updateCanonStatus()
    {
        //  Get all item details from playerprefs of all items
        //  Update them
        //  Sets when the shop opens
        //  For every Canon
        foreach (Transform obj in canonStore.transform)
        {
            // A canon's id must equal its sibling index, because the equipped-item lookup below
            // indexes children by id.
            int id = obj.GetComponent<ItemInfo>().id;
            string type = obj.GetComponent<ItemInfo>().type;

            if (prefsManager.GetItemStatus(type,id) == 1)
            {
                //  Check For last used Canon
                if (prefsManager.GetLastUsedCanon() == id)
                {
                    // The status label is child 0 of the item's child 1.
                    obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Used";
                }
                else
                {
                    obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Not used";
                }
            }
            else
            {
                obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = obj.GetComponent<ItemInfo>().itemPrice.ToString();
            }

        }
    }
    public void updateRoadStatus()
    {
        //  Get all item details from playerprefs of all items
        //  Update them
        //  Sets when the shop opens
        //  For every Road
        foreach (Transform obj in roadStore.transform)
        {
            int id = obj.GetComponent<ItemInfo>().id;
            string type = obj.GetComponent<ItemInfo>().type;

            if (prefsManager.GetItemStatus(type,id) == 1)
            {
                //  Check For last used Road
                if (prefsManager.GetLastUsedRoadTexture() == id)
                {
                    obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Used";
                }
                else
                {
                    obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Not used";
                }
            }
            else
            {
                obj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = obj.GetComponent<ItemInfo>().itemPrice.ToString();
            }

        }
    }

    public void PurcahseItem()
    {
        // The pressed button must be a direct child of an item carrying ItemInfo.
        GameObject pressedButton = EventSystem.current.currentSelectedGameObject;

        int itemPrice = pressedButton.transform.parent.GetComponent<ItemInfo>().itemPrice;
        int itemID = pressedButton.transform.parent.GetComponent<ItemInfo>().id;

        string type = pressedButton.transform.parent.GetComponent<ItemInfo>().type;
        // 0 means not owned, and an item that was never stored also reads 0.
        if (prefsManager.GetItemStatus(type, itemID) == 0)
        {
            //  Check For Score Between

            if (prefsManager.GetTotalSocre() >= itemPrice)
            {
                //   Purchase Item
                //  Set Player Prefs  For Item stasus
                //  Decrease score from total score
                //  Update text
                prefsManager.SetItemStatus(type, itemID);
                prefsManager.SetTotalScore(prefsManager.GetTotalSocre() - itemPrice);
                UiManagerScript.updateGameScore();
                pressedButton.transform.GetChild(0).gameObject.transform.GetComponent<Text>().text = "Used";

                print("tpye is " + type);
                // Any type other than Turrent is handled as a road.
                if(type == "Turrent")
                {
                    //  Disable last Used
                    gameCanonObject.transform.GetChild(gameObject.GetComponent<GameController>().canonId).gameObject.SetActive(false);

                    //  Turn Off Text Last Time Used
                    gameObject.GetComponent<GameController>().canonId = itemID;
                   
                    // Read before SetlastUsedCanon below, so it still points at the previously
                    // equipped canon's store entry.
                    GameObject lastUsedCanonItem = pressedButton.transform.parent.parent.GetChild(prefsManager.GetLastUsedCanon()).gameObject;

                    lastUsedCanonItem.transform.GetChild(1).GetChild(0).gameObject.transform.GetComponent<Text>().text = "Not Used";

                    //  Enable This Item
                    gameCanonObject.transform.GetChild(gameObject.GetComponent<GameController>().canonId).gameObject.SetActive(true);
                    
                    prefsManager.SetlastUsedCanon(itemID);
                    
                }else
                {
                    print("Enter in Else");
                    
                    // itemID indexes materialList, so road ids must lie in 0..Count-1.
                    TubeObj.material = materialList[itemID];
                    
                    prefsManager.SetlastUsedRoadTexture(itemID);

                    gameObject.GetComponent<GameController>().roadId = itemID;
                }
            }
            else
            {
                // With too little score nothing is changed and only the panel is shown.
                NotEnoughCoinPanel.SetActive(true);
            }
        }
        else if (type != "Turrent")
        {
            // Owned road: equip it without charging.
            TubeObj.material = materialList[itemID];
            prefsManager.SetlastUsedRoadTexture(itemID);
            gameObject.GetComponent<GameController>().roadId = itemID;
            pressedButton.transform.GetChild(0).gameObject.transform.GetComponent<Text>().text = "Used";
        }
        else
        {
            //  Disable last Used
            gameCanonObject.transform.GetChild(gameObject.GetComponent<GameController>().canonId).gameObject.SetActive(false);
            // Fetched before the new id is saved, for the same reason as in the purchase branch.
            GameObject lastUsedCanonItem = pressedButton.transform.parent.parent.GetChild(prefsManager.GetLastUsedCanon()).gameObject;

            gameObject.GetComponent<GameController>().canonId = itemID;
            gameCanonObject.transform.GetChild(gameObject.GetComponent<GameController>().canonId).gameObject.SetActive(true);
            prefsManager.SetlastUsedCanon(itemID);
            //  Set False for last used Canon
            lastUsedCanonItem.transform.GetChild(1).GetChild(0).gameObject.transform.GetComponent<Text>().text = "Not Used";
         
          
          //  Set Current Canon
            pressedButton.transform.GetChild(0).gameObject.transform.GetComponent<Text>().text = "Used";
          
        }
      
    }

    /// <summary>
    /// Restores the equipped canon and road on start. With no saves both read index 0.
    /// </summary>
    void setPreGameStatus()
    {
        //  For Enabling Used Asset
        gameCanonObject.transform.GetChild(prefsManager.GetLastUsedCanon()).gameObject.SetActive(true);
        TubeObj.material = materialList[prefsManager.GetLastUsedRoadTexture()];
    }
   
}
