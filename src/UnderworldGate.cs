using LitJson;

/// <summary>
/// One underworld area of the area list: its id, title and banner picture.
/// </summary>
public class UnderworldGate
{
	JsonData m_js;

	public UnderworldGate(JsonData js)
	{
		m_js = js;
	}

	public string AREA_ID { get { return m_js["area_id"].ToString(); } }
	public string TITLE { get { return m_js["title"].ToString(); } }
	public string BANNER { get { return m_js["banner"].ToString(); } }
}
