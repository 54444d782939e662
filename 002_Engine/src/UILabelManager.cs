/*
 * Assigns fonts to NGUI labels. UIGroupLabelData applies one font to its listed labels and skips
 * entries that are null or destroyed. UILabelManager can push its own font onto every active
 * UILabel in the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGroupLabelData
{
	public string GroupName;

	public UIFont Font;

	public List<UILabel> Labels = new List<UILabel>();

	public void UpdateLabels()
	{
		for (int i = 0; i < Labels.Count; i++)
		{
			if (Labels[i] != null)
			{
				Labels[i].font = Font;
			}
		}
	}
}

[Serializable]
public class UILabelManager : MonoBehaviour
{
	public bool ChangeAll;

	public UIFont Font;

	public List<UIGroupLabelData> LabelGroups = new List<UIGroupLabelData>();

	public void UpdateAll()
	{
		// Does nothing to any label when Font is unassigned.
		UILabel[] labels = UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[];
		foreach (UILabel label in labels)
		{
			if (Font != null)
			{
				label.font = Font;
			}
		}
	}

	public UIGroupLabelData GenerateNewGroup()
	{
		// Names the group from the current count, e.g. "Label Group 2" when two groups exist. The
		// new group is returned but not added to LabelGroups.
		return new UIGroupLabelData
		{
			GroupName = "Label Group " + LabelGroups.Count
		};
	}
}
