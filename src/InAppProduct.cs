using LitJson;

/// <summary>
/// A diamond pack of the store: its product id, the diamonds it gives and its shown price.
/// </summary>
public class InAppProduct
{
	JsonData m_js;

	public InAppProduct(JsonData js)
	{
		m_js = js;
	}

	public string PRODUCT { get { return m_js["product"].ToString(); } }
	public int DIAMOND { get { return int.Parse(m_js["diamond"].ToString()); } }
	public string PRICE { get { return m_js["price"].ToString(); } }
}
