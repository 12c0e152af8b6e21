/*
 * One row of the achievement list, showing an image and a title and marking whether the
 * achievement is reached by the image's opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Text _text;

    public void Initialize(Sprite image, string title, bool isReached)
    {
        _image.sprite = image;
        _text.text = title;
        SetState(isReached);
    }

    public void SetState(bool isReached)
    {
        var c = _image.color;
        // Only the alpha changes, so any tint set on the image keeps its colour; reached rows are
        // fully opaque and others are half transparent.
        c.a = isReached ? 1 : 0.5f;
        _image.color = c;
    }
}
