/*
 * Plays the open sound whenever the popup is enabled, and hides the popup on Close.
 */
using UnityEngine;

public class ItemPopup : MonoBehaviour
{
    public AudioClip openSound;
    public SpriteText title;
    public SpriteText desc;

    void OnDestroy()
    {
        openSound = null;
        title = null;
        desc = null;
    }

    void OnEnable()
    {
        AudioManager.Instance.PlaySoundEffect(openSound);
    }

    public void Close()
    {
        // Deactivating means the next reactivation runs OnEnable again and replays the sound.
        gameObject.SetActive(false);
    }
}
