/*
 * Toggles either sound or music through AudioManager, chosen by isSound, and keeps the button
 * image in step by listening to that channel's change event instead of changing the sprite on
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeButton : MonoBehaviour
{
    [SerializeField] private bool isSound;
    [SerializeField] private Sprite sprEnabled;
    [SerializeField] private Sprite sprDisabled;

    private void Start()
    {
        if (isSound)
        {
            AudioManager.Instance.OnSoundEnabledChanged += SetSprite;
            // The current state is applied once here; later changes arrive through the event.
            SetSprite(AudioManager.Instance.SoundOn);
            GetComponent<Button>().onClick.AddListener(SetSoundEnabled);
        }
        else
        {
            AudioManager.Instance.OnMusicEnabledChanged += SetSprite;
            SetSprite(AudioManager.Instance.MusicOn);
            GetComponent<Button>().onClick.AddListener(SetMusicEnabled);
        }
    }

    /// <summary>
    /// Unsubscribes from the same event chosen in Start, so the manager keeps no handler of a
    /// destroyed button.
    /// </summary>
    private void OnDestroy()
    {
        if (isSound)
        {
            AudioManager.Instance.OnSoundEnabledChanged -= SetSprite;
        }
        else
        {
            AudioManager.Instance.OnMusicEnabledChanged -= SetSprite;
        }
    }

    private void SetMusicEnabled()
    {
        // Only flips the setting; the sprite follows through OnMusicEnabledChanged.
        AudioManager.Instance.SetMusicEnable(!AudioManager.Instance.MusicOn);
    }

    private void SetSoundEnabled()
    {
        AudioManager.Instance.SetSoundEnable(!AudioManager.Instance.SoundOn);
    }

    private void SetSprite(bool enabled)
    {
        // Looks up the Image on each call, and it must sit on the same object as the Button.
        GetComponent<Image>().sprite = enabled ? sprEnabled : sprDisabled;
    }
}
