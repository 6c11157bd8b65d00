// Stand-in for Prime31's Google IAB data types: GooglePurchase (a purchase the store reports) and
// GoogleSkuInfo (a product's details).
public class GooglePurchase
{
	internal GooglePurchase(string productId, string orderId, string originalJson, string signature)
	{
		this.productId = productId;
		this.orderId = orderId;
		this.originalJson = originalJson;
		this.signature = signature;
	}

	/// <summary>
	/// Only four of Prime31's purchase fields; the purchase state and token appear only inside
	/// originalJson.
	/// </summary>
	public string productId { get; private set; }
	public string orderId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, originalJson: {2}", productId, orderId, originalJson);
	}
}

public class GoogleSkuInfo
{
	internal GoogleSkuInfo(string productId, string title, string description, string price)
	{
		this.productId = productId;
		this.title = title;
		this.description = description;
		this.price = price;
	}

	public string productId { get; private set; }
	public string title { get; private set; }
	public string description { get; private set; }
	public string price { get; private set; }

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}", productId, title, price);
	}
}
