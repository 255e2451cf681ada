/*
 * Mutable record of one purchase: shop type, price in micros, identifiers and two flags.
 */
using System;
using OnePF;

public class PurchaseData{
	public Payment.ShopType Type;
	public string CurrencyCode;
	public int PriceInMicros;
	public string TransactionID;
	public string Sku;
	public string Token;
	public bool Checked;
	public bool Valid;
}
