using UnityEngine;
using UnityEngine.Video;

public class VideoTutorialUI : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private VideoPlayer videoPlayer;

    public void ShowVideo(VideoClip clip)
    {
        if (clip == null)
            return;

        panel.SetActive(true);
        videoPlayer.clip = clip;
        videoPlayer.Play();
    }
}
