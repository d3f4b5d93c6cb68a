// Stands in for 2D Toolkit's UI layouts (tk2dUILayout, tk2dUILayoutContainer, tk2dUILayoutItem) and scrollable area (tk2dUIScrollableArea).
using System.Collections.Generic;
using UnityEngine;

public class tk2dUILayout : MonoBehaviour
{
}

// How a layout sits in its container.
public class tk2dUILayoutItem
{
	public tk2dUILayout layout;
	public bool fixedSize;

	public static tk2dUILayoutItem FixedSizeLayoutItem ()
	{
		tk2dUILayoutItem item = new tk2dUILayoutItem ();
		item.fixedSize = true;
		return item;
	}
}

// Holds layouts in order as children of its own object.
public class tk2dUILayoutContainer : tk2dUILayout
{
	List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem> ();

	public int ItemCount { get { return layoutItems.Count; } }

	public void AddLayoutAtIndex (tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		item.layout = layout;
		layoutItems.Insert (index, item);
		layout.transform.parent = transform;
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	// The layout container inside the scrolled content (set in the inspector).
	[SerializeField] tk2dUILayoutContainer contentLayoutContainer;

	public tk2dUILayoutContainer ContentLayoutContainer {
		get { return contentLayoutContainer; }
		set { contentLayoutContainer = value; }
	}
}
