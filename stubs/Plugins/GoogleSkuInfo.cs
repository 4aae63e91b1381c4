/*
 * Stand-in for the Google Play in-app billing plug-in's product details (Prime31 GoogleSkuInfo).
 */
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
	public string priceCurrencyCode;
}
