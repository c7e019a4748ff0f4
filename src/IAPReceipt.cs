/*
 * Plain data record for one store purchase; ApplyPurchase matches receipts by orderId or
 * purchaseToken.
 */
using UnityEngine;

public class IAPReceipt
{
    public string sku;
    public long purchaseTime;
    public string orderId;    
    public IAPProvider provider;
    public string purchaseToken;
    public int purchaseState;
    public IAPReceipt(){}
    public IAPReceipt(IAPProvider provider) { this.provider = provider; }
}
