using UnityEngine;
using UnityEngine.UI;

public class ModesButton : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Sprite[] modeSprites;

    public void SwitchMode(int mode)
    {
        image.sprite = modeSprites[mode];
    }
}
