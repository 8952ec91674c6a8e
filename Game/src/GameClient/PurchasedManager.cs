/*
 * A lazily created singleton holding the in-app purchase catalogue in three parallel ArrayLists of
 * product ids, coin amounts and prices, where one index across the three lists describes one
 * product. Init appends the built-in products in a fixed order, so a position from FindPosition
 * can be passed to the GetPos methods or used as an index into the three array properties.
 * FindShowPrice reads display prices from lProductList instead, and answers only while
 * bInitialized is set.
 */
namespace GameClient
{
using System;
using System.Collections;
using System.Collections.Generic;

internal class PurchasedManager
{
    public bool bHook;
    public bool bInitialized;
    /// <summary>
    /// Each entry is a boxed int, read back with an (int) cast.
    /// </summary>
    private ArrayList iapAmounts = new ArrayList();
    private ArrayList iapIDs = new ArrayList();
    /// <summary>
    /// Boxed ints that the readers turn into floats by formatting them as text and parsing that
    /// text.
    /// </summary>
    private ArrayList iapPrice = new ArrayList();
    /// <summary>
    /// Store product list that FindShowPrice searches; a null list is treated as no match.
    /// </summary>
    public List<StoreKitProduct> lProductList;
    private static PurchasedManager me = null;
    public string sUnit = "¥";

    /// <summary>
    /// Returns -1 when the id is absent; IndexOf compares by Equals, which for strings compares
    /// characters.
    /// </summary>
    public int FindPosition(string iapID)
    {
        return this.iapIDs.IndexOf(iapID);
    }

    /// <summary>
    /// Returns the price text of the first product whose identifier equals iapID, or null when not
    /// initialized, when there is no list, or when no product matches.
    /// </summary>
    public string FindShowPrice(string iapID)
    {
        if (this.bInitialized)
        {
            if (this.lProductList != null)
            {
                foreach (StoreKitProduct product1 in this.lProductList)
                {
                    if (iapID == product1.productIdentifier)
                    {
                        return product1.price;
                    }
                }
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// position must lie within the list or ArrayList throws ArgumentOutOfRangeException, and the
    /// entry must be a boxed int or the cast throws.
    /// </summary>
    public int GetPosIapAmount(int position)
    {
        return (int) this.iapAmounts[position];
    }

    public string GetPosIapID(int position)
    {
        return (string) this.iapIDs[position];
    }

    /// <summary>
    /// Concatenating with an empty string formats the boxed value as text, which float.Parse reads
    /// back; a stored 30 gives 30f.
    /// </summary>
    public float GetPosIapPrice(int position)
    {
        return float.Parse(string.Empty + this.iapPrice[position]);
    }

    /// <summary>
    /// Adds entries only while bInitialized is false, and adds each product's id, amount and price
    /// together so index i matches across the three lists.
    /// </summary>
    public void Init()
    {
        if (!this.bInitialized)
        {
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins1");
            this.iapAmounts.Add(100);
            this.iapPrice.Add(10);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins2");
            this.iapAmounts.Add(330);
            this.iapPrice.Add(30);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins3");
            this.iapAmounts.Add(0x4b0);
            this.iapPrice.Add(100);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins4");
            this.iapAmounts.Add(260);
            this.iapPrice.Add(200);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins5");
            this.iapAmounts.Add(0x1b58);
            this.iapPrice.Add(500);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins6");
            this.iapAmounts.Add(0x3a98);
            this.iapPrice.Add(0x3e8);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins7");
            this.iapAmounts.Add(0x186a0);
            this.iapPrice.Add(0x1388);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins8");
            this.iapAmounts.Add(7);
            this.iapPrice.Add(10);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins9");
            this.iapAmounts.Add(40);
            this.iapPrice.Add(50);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins10");
            this.iapAmounts.Add(180);
            this.iapPrice.Add(200);
            this.iapIDs.Add("com.elnora.androidassaultcorps.coins11");
            this.iapAmounts.Add(500);
            this.iapPrice.Add(500);
        }
    }

    /// <summary>
    /// Only sets bHook the first time it is called.
    /// </summary>
    public void installHook()
    {
        if (!this.bHook)
        {
            this.bHook = true;
        }
    }

    public void removeHook()
    {
    }

    public bool PurchaseOre(string iapID)
    {
        if (!this.bInitialized)
        {
            return false;
        }
        return false;
    }

    public bool PurchaseOre(int _idx)
    {
        if (!this.bInitialized)
        {
            return false;
        }
        return false;
    }

    public void Put(string iapID, int iapAmount)
    {
        this.iapIDs.Add(iapID);
        this.iapAmounts.Add(iapAmount);
    }

    /// <summary>
    /// Builds a new array on each read, so callers can change it without changing the catalogue.
    /// </summary>
    public string[] GetIapIDs
    {
        get
        {
            string[] strArray1 = new string[this.iapIDs.Count];
            for (int num1 = 0; num1 < this.iapIDs.Count; num1++)
            {
                strArray1[num1] = (string) this.iapIDs[num1];
            }
            return strArray1;
        }
    }

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static PurchasedManager instance
    {
        get
        {
            if (me == null)
            {
                me = new PurchasedManager();
            }
            return me;
        }
    }

    /// <summary>
    /// Applies the same text round trip as GetPosIapPrice to each entry in list order.
    /// </summary>
    public float[] GetIapPrice
    {
        get
        {
            float[] numArray2 = new float[this.iapPrice.Count];
            for (int num1 = 0; num1 < this.iapPrice.Count; num1++)
            {
                numArray2[num1] = float.Parse(string.Empty + this.iapPrice[num1]);
            }
            return numArray2;
        }
    }

    /// <summary>
    /// Builds a new array on each read; each entry must be a boxed int or the cast throws
    /// InvalidCastException.
    /// </summary>
    public int[] GetIapAmounts
    {
        get
        {
            int[] numArray2 = new int[this.iapAmounts.Count];
            for (int num1 = 0; num1 < this.iapAmounts.Count; num1++)
            {
                numArray2[num1] = (int) this.iapAmounts[num1];
            }
            return numArray2;
        }
    }
}
}
