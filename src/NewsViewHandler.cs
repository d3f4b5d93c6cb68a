// News screen: one GangWarSlots_NewsUI row, cloned from a template row, per news item.
using UnityEngine;
using System.Collections.Generic;
using GenericMenus;

public class NewsViewHandler : GM_UIView
{
	private const float ROW_SPACING = 1f;

	/// <summary>
	/// Template row, inactive in the scene; its clones go under the same parent.
	/// </summary>
	[SerializeField]
	private GangWarSlots_NewsUI rowTemplate;
	[SerializeField]
	private TextMesh emptyText;

	private List<GameObject> rows = new List<GameObject>();

	public void Show(List<NewsBO> news)
	{
		foreach(GameObject row in rows)
			Destroy(row);
		rows.Clear();
		for(int i = 0; i < news.Count; i++)
		{
			GameObject row = (GameObject)Instantiate(rowTemplate.gameObject);
			row.name = "Row" + i;
			row.transform.parent = rowTemplate.transform.parent;
			row.transform.localPosition = rowTemplate.transform.localPosition - new Vector3(0f, i * ROW_SPACING, 0f);
			row.SetActive(true);
			row.GetComponent<GangWarSlots_NewsUI>().Setup(news[i]);
			rows.Add(row);
		}
		emptyText.text = news.Count == 0 ? "No news yet" : string.Empty;
		Show();
	}
}
