/*
 * Promo loader that shows itself. On Start, if the network is reachable, it downloads the same
 * kind of comma-separated reply, then the image, and opens the panel once the image is applied.
 * Clicking opens the store link, hides the panel and logs a click; closing hides it and logs a
 * close. Unlike PromoManager it keeps no shown flag and notifies no requester.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PromoManagerScript : MonoBehaviour
{
    private const string ServerUrl = "http://promo.example";

    private string _imageURL;
    private string _storeUrl;

    public GameObject PromoPanel;
    public Image PromoImage;

    void Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(DownloadList());
        }
    }

    private IEnumerator DownloadList()
    {
        var www = new WWW(ServerUrl);

        yield return www;

        var listContent = www.text;
        www.Dispose();
        // The expected format is the image URL, a comma, and then the store URL; without it the
        // banner stays hidden.
        var indexOfDivider = listContent.IndexOf(",");
        if (indexOfDivider < 0) yield break;
        _imageURL = listContent.Remove(indexOfDivider);
        // Everything after the first comma becomes the store link; "a,b,c" gives the image link
        // "a" and the store link "b,c".
        _storeUrl = listContent.Substring(indexOfDivider + 1);
        StartCoroutine(DownloadImage(_imageURL));
    }

    private IEnumerator DownloadImage(string imageUrl)
    {
        var www = new WWW(imageUrl);
        
        yield return www;
        
        var loadedTexture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGBA32, false);
        www.LoadImageIntoTexture(loadedTexture);
        www.Dispose();
        PromoImage.sprite = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(0.5f, 0.5f));
        PromoImage.SetNativeSize();

        // The automatic opening happens only after the sprite has been set, so the panel does not
        // open with an empty image this way.
        ShowPromo();
    }

    public void OnClickPromo()
    {
        // Without a finished list download the store link is still unset here.
        Application.OpenURL(_storeUrl);
        PromoPanel.SetActive(false);
        AnalyticManager.Instance.PromoClick();
    }

    public void ShowPromo()
    {
        PromoPanel.SetActive(true);
    }

    public void ClosePromo()
    {
        PromoPanel.SetActive(false);
        AnalyticManager.Instance.PromoClose();
    }
}
