using System.Collections;
using System.IO;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace RensaTo.Scripts
{
    [System.Serializable]
    public class AdText
    {
        public string keyword;
        public string destUrl;
    }

    public class AdController : MonoBehaviour
    {
        public GameObject Advertisment;

        public int BriraLioIdAndroid;
        public int BriraLioIdIos;

        public string DroidAdmobId;
        public string IosAdmobId;

        public AdPosition AdPosition;

        private AdText _adText;
        private BannerView _bannerView;

        // AES security
        private const string AesKey = "fRiIUbQNzTWqYrtKUH4fayWJHpVGq1Rd";
        private const string AesIvBase64 = "+s0xHQ9FfaxTuWeIlyzlFbf8oRv9q64wWzx9pfIrJdU=";

        #region Ad positions

        private readonly Vector2 _bannerAnchorPivotTop = new Vector2(0.5f, 1);
        private readonly Vector2 _bannerAnchorPivotTopLeft = new Vector2(0, 1);
        private readonly Vector2 _bannerAnchorPivotTopRight = new Vector2(1, 1);
        private readonly Vector2 _bannerAnchorPivotBottom = new Vector2(0.5f, 0);
        private readonly Vector2 _bannerAnchorPivotBottomLeft = new Vector2(0, 0);
        private readonly Vector2 _bannerAnchorPivotBottomRight = new Vector2(1, 0);
        private readonly Vector2 _bannerAnchorPivotCenter = new Vector2(0.5f, 0.5f);

        #endregion

        private bool _adInitialized = false;
        private bool _queueDisplayAd = true;

        private const string FeedBaseUrl = "http://ads.bannerfeed.example/?p=u&d=";

        private void Awake()
        {
            var www = new WWW(GetFeedUrl());
            StartCoroutine(RequestFeed(www));

            SetCustomAdPosition();
        }

        private IEnumerator RequestFeed(WWW www)
        {
            yield return www;

            if (www.error == null)
            {
                // Switch ON (and init) Ad
                try
                {
                    _adText = JsonUtility.FromJson<AdText>(www.text);
                }
                catch (System.ArgumentException)
                {
                    _adText = new AdText();
                }

                if (_adText.keyword != null && _adText.destUrl != null)
                {
                    var text = Advertisment.GetComponentInChildren<Text>();

                    string keyword = string.Empty;

                    if (_adText.keyword.Length > 105)
                    {
                        text.fontSize = 22;
                        keyword = Get2Lines(_adText.keyword);
                    }
                    else if (_adText.keyword.Length > 40 & _adText.keyword.Length <= 105)
                    {
                        text.fontSize = 26;
                        keyword = Get2Lines(_adText.keyword);
                    }
                    else if (_adText.keyword.Length > 30 && _adText.keyword.Length <= 40)
                    {
                        text.fontSize = 28;
                        keyword = _adText.keyword;
                    }
                    else if (_adText.keyword.Length <= 30)
                    {
                        text.fontSize = 32;
                        keyword = _adText.keyword;
                    }

                    text.text = keyword;
                    Advertisment.GetComponentInChildren<Button>().onClick.AddListener(
                        () => { LinkAdvertisment(_adText.destUrl); });

                    if (_queueDisplayAd)
                    {
                        Advertisment.SetActive(true);
                    }

                    _adInitialized = true;
                }
                else
                {
                    RequestBanner();
                }
            }
            else
            {
                RequestBanner();
            }
            www.Dispose();
        }

        #region API

        private string GetFeedUrl()
        {
            var queryString = EncryptAes(GetQueryStringParameter());
            var escapedQueryString = WWW.EscapeURL(queryString);

            return FeedBaseUrl + escapedQueryString;
        }

        private string GetQueryStringParameter()
        {
#if UNITY_IOS
            int gameId = BriraLioIdIos;
#else
            int gameId = BriraLioIdAndroid;
#endif

            var parameter = gameId + "|" + Application.productName.ToLower() + "|" + Network.player.ipAddress + "|" +
                            SystemInfo.deviceModel + "|" + SystemInfo.deviceUniqueIdentifier;

            return parameter;
        }

        #endregion

        #region Encryption

        private static string EncryptAes(string value)
        {
            var unencryptedBytes = Encoding.UTF8.GetBytes(value);
            return EncryptAes(unencryptedBytes);
        }

        private static string EncryptAes(byte[] value)
        {
            var keyBytes = Encoding.UTF8.GetBytes(AesKey);

            var aes = new System.Security.Cryptography.RijndaelManaged
            {
                KeySize = 256,
                BlockSize = 256,
                Mode = System.Security.Cryptography.CipherMode.CBC,
                Padding = System.Security.Cryptography.PaddingMode.Zeros
            };

            var encryptor = aes.CreateEncryptor(keyBytes, System.Convert.FromBase64String(AesIvBase64));
            using (var ms = new MemoryStream())
            using (var cs = new System.Security.Cryptography.CryptoStream(ms, encryptor,
                System.Security.Cryptography.CryptoStreamMode.Write))
            {
                cs.Write(value, 0, value.Length);
                cs.FlushFinalBlock();
                cs.Close();
                ms.Close();

                return System.Convert.ToBase64String(ms.ToArray());
            }
        }

        #endregion

        private string Get2Lines(string text)
        {
            // Pokud jsou tam jen slova bez mezer - neřešit zalomení
            if (text.IndexOf(' ') == -1) return text;

            int middlePoint = text.Length / 2;
            int rightSpace = text.Substring(middlePoint).IndexOf(' ') + middlePoint;
            int leftSpace = text.Substring(0, middlePoint).LastIndexOf(' ');

            // Porovnat bližší mezeru
            if (rightSpace >= middlePoint && rightSpace - middlePoint < middlePoint - leftSpace)
            {
                if (text[rightSpace].Equals(' '))
                    text = text.Remove(rightSpace, 1);

                return text.Insert(rightSpace, "\n");
            }
            else
            {
                if (text[leftSpace].Equals(' '))
                    text = text.Remove(leftSpace, 1);

                return text.Insert(leftSpace, "\n");
            }
        }

        private void LinkAdvertisment(string destUrl)
        {
            if (!IsWebUrl(destUrl)) return;

            Application.OpenURL(destUrl);
        }

        private static bool IsWebUrl(string url)
        {
            System.Uri uri;
            return System.Uri.TryCreate(url, System.UriKind.Absolute, out uri) &&
                   (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
        }

        public void RequestBanner()
        {
#if UNITY_IOS
            var adUnitId = IosAdmobId;
#else
            var adUnitId = DroidAdmobId;
#endif

            // Create a 320x50 banner at the configured position.
            _bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition);

            // Create an empty ad request.
            var request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            _bannerView.LoadAd(request);

            ShowBanner();
        }

        public void DestroyBanner()
        {
            if (_bannerView != null) _bannerView.Destroy();
            else
                Destroy(transform.parent.gameObject);
        }

        public void HideBanner()
        {
            if (_bannerView != null) _bannerView.Hide();
            else
            {
                if (!_adInitialized)
                {
                    _queueDisplayAd = false;
                }
                Advertisment.SetActive(false);
            }
        }

        public void ShowBanner()
        {
            if (_bannerView != null) _bannerView.Show();
            else
            {
                Advertisment.SetActive(true);
            }
        }

        public void SetCustomAdPosition()
        {
            Vector2 adPosition;
            if (AdPosition == AdPosition.Top)
            {
                adPosition = _bannerAnchorPivotTop;
            }
            else if (AdPosition == AdPosition.TopLeft)
            {
                adPosition = _bannerAnchorPivotTopLeft;
            }
            else if (AdPosition == AdPosition.TopRight)
            {
                adPosition = _bannerAnchorPivotTopRight;
            }
            else if (AdPosition == AdPosition.Bottom)
            {
                adPosition = _bannerAnchorPivotBottom;
            }
            else if (AdPosition == AdPosition.BottomLeft)
            {
                adPosition = _bannerAnchorPivotBottomLeft;
            }
            else if (AdPosition == AdPosition.BottomRight)
            {
                adPosition = _bannerAnchorPivotBottomRight;
            }
            else
            {
                adPosition = _bannerAnchorPivotCenter;
            }

            Advertisment.GetComponent<RectTransform>().anchorMin = adPosition;
            Advertisment.GetComponent<RectTransform>().anchorMax = adPosition;
            Advertisment.GetComponent<RectTransform>().pivot = adPosition;
        }

        void OnDestroy()
        {
            DestroyBanner();
        }
    }
}
