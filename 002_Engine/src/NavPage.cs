/*
 * Reports a page view to analytics each time the object is enabled, passing Section, or null when
 * Section is null or empty.
 */
using System;
using UnityEngine;

public class NavPage : MonoBehaviour
{
    public string Page;

    public string Section;

    private AnalyticsManager _analyticsManager;

    void OnEnable()
    {
        if (_analyticsManager == null)
        {
            _analyticsManager = FindObjectOfType<AnalyticsManager>();
        }
        if (_analyticsManager != null)
        {
            if(!String.IsNullOrEmpty(Section))
            {
                _analyticsManager.NavigatePage(Page, Section);
            }
            else
            {
                _analyticsManager.NavigatePage(Page, null);
            }
        }
    }
}
