/*
 * Stand-in for the Amazon in-app purchasing plug-in's purchase receipt (Prime31 AmazonReceipt).
 */
public class AmazonReceipt
{
	public string sku;
}
