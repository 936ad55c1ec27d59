/*
 * Shows the current paytable's pages as a book with one page visible at a time. On Start it clones
 * each page prefab under bookRoot and a matching dot under dotGrid. Arrow clicks, wired in Awake,
 * move the index by one. SetPage clamps the index, activates only that page and its dot, and hides
 * whichever arrow would move past either end.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 * This displays a gameobject is multiple "pages". It can be thought of as
 * a book with nicely formatted documentaion or game tips. Only one page is
 * visible at a time. Good for an in-game help.
 */
public class HelpDisplayBook : MonoBehaviour 
{	
  /// <summary>
  /// Keeps a page and its dot together so that showing or hiding a page always updates its dot in
  /// the same call.
  /// </summary>
  class PagePair
  {
    public UIToggleState m_pageDot;
    public GameObject m_page;
    
    public PagePair(GameObject page, UIToggleState dot)
    {
      m_page = page;
      m_pageDot = dot;
    }
    
    public void SetActive(bool isActive)
    {
      NGUITools.SetActiveSelf(m_page, isActive);
      m_pageDot.ToggleStatus(isActive);
    }
  }
  
  //List of pages and related page dots.
  List<PagePair> bookPages = new List<PagePair>();
  
  int currentPageIndex;
  
  [Header("Page Creation")]
  [SerializeField]
  UIToggleState pageDotPrefab;
  
  [SerializeField]
  GameObject bookRoot;
  
  [SerializeField]
  UIGrid dotGrid;

  [Header("Page Arrow Buttons")]
  [SerializeField]
  GameObject arrowLeft;
  [SerializeField]
  GameObject arrowRight;
  
  void Awake()
  {
    UIEventListener.Get(arrowLeft).onClick += PageLeft;
    UIEventListener.Get(arrowRight).onClick += PageRight;
  }
  
  void Start()
  {
    LoadPages();
  }
  
  public int BookPagesCount { get { return bookPages.Count; } }
  
  public void PageLeft(GameObject sender)
  {
    SetPage(currentPageIndex - 1);
  }
    
  public void PageRight(GameObject sender)
  {
    SetPage(currentPageIndex + 1);
  }

  void SetPage(int index, bool force = false)
  {
    if (index < 0)
      index = 0;

    // With no pages, the first clamp gives 0 and this one gives -1. Neither page loop nor arrow
    // shows anything, and the index stays at -1.
    if (index > bookPages.Count - 1)
      index = bookPages.Count - 1;

    // currentPageIndex starts at 0, so LoadPages passes force to avoid returning here on the first
    // SetPage(0). Without it, every cloned page would stay in its prefab's active state.
    if (currentPageIndex == index && !force)
    {
      return;
    }

    for (int i = 0; i < bookPages.Count; i++)
    {
      bookPages[i].SetActive(index == i);
    }

    currentPageIndex = index;
    
    // The left arrow shows only past the first page, and the right arrow only before the last
    // page. With one page, both are hidden.
    NGUITools.SetActiveSelf(arrowLeft, currentPageIndex > 0);
    NGUITools.SetActiveSelf(arrowRight, currentPageIndex < bookPages.Count - 1);
  }
  
  void LoadPages()
  {
    PaytableDefinition paytable = PaytableDefinition.Current;
    
    if (paytable != null)
    {
      for (int i = 0; i < paytable.pages.Length; i++)
      {
        // Pages and dots are added in the same order, so list index i matches page_i and dot_i. If
        // there is no current paytable, no pages are created.
        GameObject page = NGUITools.AddChild(bookRoot, paytable.pages[i]);
        page.name ="page_" + i;
        UIToggleState pageDot = NGUITools.AddChild(dotGrid.gameObject, pageDotPrefab.gameObject).GetComponent<UIToggleState>();
        pageDot.gameObject.name = "dot_" + i;
        bookPages.Add(new PagePair(page, pageDot));
      }
    }
    // Asks the grid to lay out the newly added dots.
    dotGrid.repositionNow = true;
    SetPage(0, true);
  }
}
