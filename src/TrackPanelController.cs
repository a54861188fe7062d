/*
 * Shows one track's picture and a select button, and raises a static event carrying that track's
 * index when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackPanelController : BaseMonoBehaviour
{
    public delegate void TrackSelectionButtonClickEventHandler(int trackIndex);
    /// <summary>
    /// The no-op default lets Invoke run with no subscribers.
    /// </summary>
    public static event TrackSelectionButtonClickEventHandler TrackSelectionButtonClickEvent =
        (trackIndex) => { };

    public Image image;
    public Button selectButton;
    int trackIndex;

    public void Show(int trackIndex, Image image)
    {
        base.Show();

        // The index is stored so the click handler reports the track shown by the latest Show.
        this.trackIndex = trackIndex;
        // Removing the handler before adding it again keeps one subscription, so repeated Show
        // calls don't fire the event more than once per click.
        selectButton.onClick.RemoveListener(OnTrackButtonClickEvent);
        selectButton.onClick.AddListener(OnTrackButtonClickEvent);
        // Only the sprite is copied from the given Image, so this panel's own Image component
        // stays in place.
        this.image.sprite = image.sprite;
    }

    private void OnTrackButtonClickEvent()
    {
        TrackSelectionButtonClickEvent.Invoke(trackIndex);
    }
}
