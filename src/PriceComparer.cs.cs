/*
 * Pairs an item id with an integer price, and supplies a non-generic IComparer that orders
 * ItemForBuying objects by ascending price.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PriceComparer : ItemForBuying, IComparer
{

    public int Compare(object x, object y)
    {
        // Both arguments are cast directly, so an argument of any other type throws
        // InvalidCastException.
        ItemForBuying itemOne = (ItemForBuying)x;
        ItemForBuying itemTwo = (ItemForBuying)y;

        return itemOne.price.CompareTo(itemTwo.price);
    }

}

public class ItemForBuying
{
    public int id;
    public int price;

    public ItemForBuying()
    {

    }

    public ItemForBuying(int id, int price)
    {
        this.id = id;
        this.price = price;
    }
}
