/*
 * Persistent singleton that fetches a promo from a server and shows it when a requester asks, then
 * reports back to that requester. Start begins downloading a text reply that holds the image and
 * store links, then downloads the image and sets it as the panel's sprite; only after that can
 * ShowPromo open the panel. When the image is not ready, ShowPromo restarts the download and calls
 * the requester's OnPromoClosed at once. A click, a close and a not-ready request therefore all
 * end in that callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PromoManager : MonoBehaviour
{
    public static PromoManager Instance;

    private const string ServerUrl = "http://promo.example";

    private string _imageUrl;
    private string _storeUrl;

    [SerializeField] private GameObject _promoPanel;
    [SerializeField] private Image _promoImage;

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0 and saved immediately; it is set to true when the promo is
    /// clicked.
    /// </summary>
    public static bool PromoShown
    {
        get => PlayerPrefs.GetInt("PromoShown", 0) == 1;
        set
        {
            PlayerPrefs.SetInt("PromoShown", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    private bool _isImgLoaded;
    /// <summary>
    /// Assigned by ShowPromo and called by OnPromoHide, so ShowPromo must run before OnClickPromo
    /// or ClosePromo.
    /// </summary>
    private IShowPromo _lastRequester;

    void Awake()
    {
        if (!Instance) { Instance = this; DontDestroyOnLoad(this.gameObject); } else if (Instance != this) Destroy(this.gameObject);
    }

    private void Start()
    {
        TryLoadImg();
    }

    private void TryLoadImg()
    {
        // Stopping running coroutines first keeps repeated calls from running two downloads at
        // once.
        StopAllCoroutines();
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(DownloadList());
        }
    }

    private IEnumerator DownloadList()
    {
        var www = new WWW(ServerUrl);

        yield return www;

        // The server text is expected as "imageUrl,storeUrl"; without a comma (or a reply) nothing
        // loads, and the next ShowPromo tries again.
        var listContent = www.text;
        www.Dispose();
        var indexOfDivider = listContent.IndexOf(",");
        if (indexOfDivider < 0) yield break;
        // Only the first comma splits the reply: "a,b,c" gives the image link "a" and the store
        // link "b,c".
        _imageUrl = listContent.Remove(indexOfDivider);
        _storeUrl = listContent.Substring(indexOfDivider + 1);
        StartCoroutine(DownloadImage(_imageUrl));
    }

    private IEnumerator DownloadImage(string imageUrl)
    {
        var www = new WWW(imageUrl);
        
        yield return www;
        
        // The texture is created at the downloaded image's size and then filled. The sprite pivots
        // at its centre, and SetNativeSize sizes the Image to the texture's pixel dimensions.
        var loadedTexture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGBA32, false);
        www.LoadImageIntoTexture(loadedTexture);
        www.Dispose();
        _promoImage.sprite = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(0.5f, 0.5f));
        _promoImage.SetNativeSize();

        // ShowPromo checks this flag; it stays false until an image has been applied.
        _isImgLoaded = true;
    }

    public void OnClickPromo()
    {
        Application.OpenURL(_storeUrl);
        _promoPanel.SetActive(false);
        PromoShown = true;
        OnPromoHide();
        AnalyticManager.Instance.PromoClick();
    }

    public void ShowPromo(IShowPromo requester)
    {
        _lastRequester = requester;

        if (_isImgLoaded)
        {
            _promoPanel.SetActive(true);
        }
        else
        {
            TryLoadImg();
            OnPromoHide();
        }
    }

    public void ClosePromo()
    {
        _promoPanel.SetActive(false);
        OnPromoHide();
        AnalyticManager.Instance.PromoClose();
    }

    private void OnPromoHide()
    {
        _lastRequester.OnPromoClosed();
    }
}
