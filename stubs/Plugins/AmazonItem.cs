/*
 * Stand-in for the Amazon in-app purchasing plug-in's product details (Prime31 AmazonItem).
 */
public class AmazonItem
{
	public string sku;
	public string title;
	public string description;
	public string price;
}
