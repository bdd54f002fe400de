/*
 * Pages the shop's products in groups of three by moving Content sideways in steps of 1920 units,
 * one step per page. A press followed by a drag of more than swipeLength away from the target
 * turns the page once, and the buttons call Next and Previous directly. Whenever the content is
 * away from the target and not pressed, Update eases it there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scroll mechanics
/// </summary>
public class SingleScrollView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    /// <summary>
    /// Content holder
    /// </summary>
    public Transform Content;
    /// <summary>
    /// Buttons
    /// </summary>
    public Button PrevButton, NextButton;
    public Image PrevButtonImage, NextButtonImage;
    public ShopData _ShopData;

    /// <summary>
    /// Page beside the moving one
    /// </summary>
    private int pageIndex;
    private bool pressed;
    /// <summary>
    /// Target x of Content, starting from 0: page n has position -1920 × n, for example -3840 on
    /// page 2.
    /// </summary>
    private float position;
    /// <summary>
    /// Lerp factor that grows by deltaTime each frame and is reset to 0 whenever the page changes.
    /// </summary>
    private float perc;
    public int PageIndex {
        get { return pageIndex; }
    }

    private float swipeLength = 10f;
    private float itemGroupSize = 1920f;

    /// <summary>
    /// If next button is available
    /// </summary>
    public bool AbleToNext {
        get {
            // With seven products, (7 - 1) / 3 = 2, so pages 0 to 2 exist; with six products, the
            // result is 1. With no products, integer division gives 0, and Next stays unavailable.
            return pageIndex < (ReferenceController.Instance.ShopData_ScriptableObject.products.Count - 1) / 3;
        }
    }

    /// <summary>
    /// If the previous button is available
    /// </summary>
    public bool AbleToPrev {
        get {
            return pageIndex > 0;
        }
    }

    /// <summary>
    /// Init
    /// </summary>
    private void Awake() {
        UpdateButtons();
    }

    /// <summary>
    /// Animation Restart
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData) {
        pressed = true;
    }

    /// <summary>
    /// Releasing the call for next animation
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData) {
        pressed = false;
    }

    /// <summary>
    /// Go to next coin items
    /// </summary>
    public void Next() {
        perc = 0f;
        if (AbleToNext) {
            position -= itemGroupSize;
            pageIndex++;
            UpdateButtons();
        }
    }

    /// <summary>
    /// Go to previous coin items
    /// </summary>
    public void Previous() {
        perc = 0f;
        if (AbleToPrev) {
            position += itemGroupSize;
            pageIndex--;
            UpdateButtons();
        }
    }

    /// <summary>
    /// Available buttons
    /// </summary>
    private void UpdateButtons() {
        PrevButton.interactable = AbleToPrev;
        NextButton.interactable = AbleToNext;
        // Unavailable buttons are also hidden by giving them a clear colour.
        PrevButtonImage.color = PrevButton.interactable ? Color.white : Color.clear;
        NextButtonImage.color = NextButton.interactable ? Color.white : Color.clear;
    }

    /// <summary>
    /// animation call if new position is triggered
    /// </summary>
    private void Update() {
        float differenceOfPosition = Content.localPosition.x - position;
        if (pressed) {
            // Dragging right past the target by more than 10 units goes to the previous page, and
            // dragging left goes to the next. pressed is cleared, so one press turns at most one
            // page.
            if (differenceOfPosition > swipeLength) {
                Previous();
                pressed = false;
            }
            else if (differenceOfPosition < -swipeLength) {
                Next();
                pressed = false;
            }
        }

        // Vector3.Lerp clamps its factor at 1, and perc grows each frame, so the content reaches
        // the target at most about one second after a page change.
        if (System.Math.Abs(differenceOfPosition) > 0 && !pressed) {
            perc += Time.deltaTime;
            Content.localPosition = Vector3.Lerp(Content.localPosition,
                new Vector3(position, Content.localPosition.y, Content.localPosition.z), perc);
        }
    }
}
