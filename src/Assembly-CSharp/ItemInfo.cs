/*
 * Shop item data: id, price and type string, read by purchase code.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    public int id;
    public int itemPrice;
    public string type;

    void Start()
    {
    }
}
