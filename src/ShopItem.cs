/*
 * Shows one coin pack in the shop. MyIAPManager fills it after the store has initialised, and it
 * passes its stored product id on when bought.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Data for a single money purchase data
/// </summary>
public class ShopItem : MonoBehaviour {
    [SerializeField]
    private Text TextTitle;
    [SerializeField]
    private Text TextBonus;
    [SerializeField]
    private Text StorePrice;
    [SerializeField]
    private Text TextPromo;
    [SerializeField]
    private Image PromoFlag;

    public string productid;

    /// <summary>
    /// Filled texts for item
    /// </summary>
    /// <param name="shopid">ID</param>
    /// <param name="promotext">Promo text</param>
    /// <param name="titletext">Coins text</param>
    /// <param name="bonustext">Coins bonus text</param>
    public void FillTexts(string shopid, string promotext, string titletext, string bonustext) {
        productid = shopid;
        TextTitle.text = titletext;
        // For a bonus text of "20", the label reads "+20Bonus".
        TextBonus.text = "+"+ bonustext + "Bonus";
        TextPromo.text = promotext;
        // The promo flag shows only when the promo text is longer than one character, so an empty
        // text hides it.
        PromoFlag.enabled = promotext.Length > 1;
        // The price comes from the store's metadata, so this works only once MyIAPManager has its
        // product list.
        StorePrice.text = MyIAPManager.Instance.GetProduct(productid).metadata.localizedPriceString;
    }

    /// <summary>
    /// Product purchase
    /// </summary>
    public void BuyProduct() {
        MyIAPManager.Instance.PurchaseProductById(productid);
    }
}
