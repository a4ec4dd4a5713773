/*
 * Snaps a horizontal ScrollRect's content to the nearest of several panels and highlights the
 * matching indicator circle. Start records each panel's target offset. FixedUpdate picks the
 * nearest panel while canSearch is on, limits inertia, and eases the content toward that panel
 * when no drag is active and it is moving slowly. Scrolling is the hook for drag start and end.
 */
using UnityEngine;
using UnityEngine.UI;

public class snapScrolling : MonoBehaviour
{
    [Range(1, 15)]
    public int pansCount;

    [Range(100, 1000)]
    public float panOffset;

    [Range(0, 20f)]
    public float snapSpeed;
    public GameObject[] Panels;
    Vector2[] panPos;
    RectTransform contentRect;
    Vector2 contentVector;
    public ScrollRect scrollRect;

    public int selectedPanID;
    public bool isScrolling;
    float distance;
    public Image[] circles;
    public Sprite[] circleColor;
    public bool canSearch;

    private void Start()
    {
        canSearch = true;
        contentRect = gameObject.GetComponent<RectTransform>();
        contentVector.x = 0;
        contentRect.anchoredPosition = contentVector;
        // The content offset that centres panel i is the negative of that panel's local position.
        // Panel 0's entry stays at zero, matching the content's start at x 0.
        panPos = new Vector2[pansCount];
        for (int i = 0; i < pansCount; i++)
        {
            if (i == 0)
            {
                continue;
            }
            panPos[i] = -Panels[i].transform.localPosition;
        }
    }

    private void FixedUpdate()
    {
        if (canSearch)
        {
            // With canSearch off, selectedPanID keeps the value set from outside, and the content
            // snaps to that panel instead.
            float nearestPan = float.MaxValue;
            for (int i = 0; i < pansCount; i++)
            {
                distance = Mathf.Abs(contentRect.anchoredPosition.x - panPos[i].x);
                if (distance < nearestPan)
                {
                    nearestPan = distance;
                    selectedPanID = i;
                }
                circles[i].sprite = circleColor[0];
            }
        }
        circles[selectedPanID].sprite = circleColor[1];
        float scrollVelocity = Mathf.Abs(scrollRect.velocity.x);

        // Inertia is turned off once speed drops below 400 without a drag, or when the content
        // leaves the range -1620 to 540; Scrolling(true) turns it back on.
        if (scrollVelocity < 400 && !isScrolling)
        {
            scrollRect.inertia = false;
        }
        if (contentRect.localPosition.x > 540 || contentRect.localPosition.x < -1620)
        {
            scrollRect.inertia = false;
        }
        if (isScrolling || scrollVelocity > 400)
        {
            return;
        }
        // The SmoothStep fraction is snapSpeed times the fixed step, for example 10 × 0.02 = 0.2
        // per step, so the content closes in gradually. contentVector.y is never set and stays 0.
        contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, panPos[selectedPanID].x, snapSpeed * Time.fixedDeltaTime);
        contentRect.anchoredPosition = contentVector;
    }

    public void Scrolling(bool scroll)
    {
        isScrolling = scroll;
        if (scroll)
        {
            scrollRect.inertia = true;
        }
    }
}
