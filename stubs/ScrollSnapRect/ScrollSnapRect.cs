// Stand-in for the ScrollSnapRect UI helper (paging of a ScrollRect) with this game's additions (Images, ImagesRectTrans, StartDelayed).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The pages are the children of the ScrollRect's content; going to a page sets the scroll position at once (no easing, no drag).
public class ScrollSnapRect : MonoBehaviour
{
    public ScrollRect _scrollRectComponent;
    public int startingPage;
    // Game addition: each page's Image (pages without one are skipped) and RectTransform, filled when the pages are set up.
    public List<Image> Images = new List<Image>();
    public List<RectTransform> ImagesRectTrans = new List<RectTransform>();

    int currentPage;
    bool setUp, rescan;

    // The content's children at this moment.
    public int PageCount { get { Transform content = Content(); return content == null ? 0 : content.childCount; } }

    void Awake()
    {
        // The helper requires a ScrollRect on its object.
        if (_scrollRectComponent == null) _scrollRectComponent = GetComponent<ScrollRect>() ?? gameObject.AddComponent<ScrollRect>();
    }

    // Called once the pages exist (HomeScreenFuel fills them first): counts the pages and shows the starting page.
    public void StartDelayed()
    {
        if (_scrollRectComponent == null) Awake();
        Scan();
        setUp = true;
        SetPage(startingPage);
    }

    // Re-enabling the object picks up pages added or removed meanwhile, once this frame's destroys are done.
    void OnEnable() { if (setUp) rescan = true; }
    void Update()
    {
        if (!rescan) return;
        rescan = false;
        Scan();
        SetPage(currentPage);
    }

    public void NextScreen() { SetPage(currentPage + 1); }
    public void PreviousScreen() { SetPage(currentPage - 1); }

    void Scan()
    {
        Images.Clear();
        ImagesRectTrans.Clear();
        Transform content = Content();
        for (int i = 0; i < PageCount; i++)
        {
            Transform page = content.GetChild(i);
            Image image = page.GetComponent<Image>();
            if (image != null) Images.Add(image);
            if (page is RectTransform rect) ImagesRectTrans.Add(rect);
        }
    }

    Transform Content()
    {
        if (_scrollRectComponent != null && _scrollRectComponent.content != null) return _scrollRectComponent.content;
        return transform.childCount > 0 ? transform.GetChild(0) : null;
    }

    void SetPage(int page)
    {
        int pageCount = PageCount;
        currentPage = Mathf.Clamp(page, 0, Mathf.Max(0, pageCount - 1));
        if (_scrollRectComponent == null) return;
        float position = pageCount > 1 ? (float)currentPage / (pageCount - 1) : 0f;
        if (_scrollRectComponent.horizontal) _scrollRectComponent.horizontalNormalizedPosition = position;
        else _scrollRectComponent.verticalNormalizedPosition = 1f - position;
        _scrollRectComponent.StopMovement();
    }
}
