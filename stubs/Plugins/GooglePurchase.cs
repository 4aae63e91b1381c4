/*
 * Stand-in for the Google Play in-app billing plug-in's purchase record (Prime31 GooglePurchase).
 */
public class GooglePurchase
{
	public string productId;
}
