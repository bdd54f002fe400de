/*
 * Holds the shop's product list as a ScriptableObject asset. Each ShopProduct supplies the store
 * id, the list position and the coin amounts that MyIAPManager and ShopItem read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Serialization to configuration file
/// </summary>
public class ShopData : ScriptableObject {
    public const string RootConfigName = "shopData";
    public List<ShopProduct> products;
}

/// <summary>
/// All chashie items information
/// </summary>
[System.Serializable]
public class ShopProduct {
    public string ItemName;
    public int index;
    public string productId;
    public ProductType _ProductType;
    public int Coins;
    public int CoinsBonus;
    public string PromoText;
}
