/*
 * Downloads an XML promo feed at startup and copies its settings into AdManager. It then shows a
 * cross-promotion menu ad and three mini-ad buttons built from the feed's images. Start fetches
 * the feed and either passes its text to ProcessXML or, on failure, goes straight to the next
 * scene through AdManager.Callnextscene. ProcessXML reads each app node's children by position,
 * downloads the icon and three mini-ad images one after another, and sets up PromoApp buttons with
 * the results. Closing the menu ad, by button or by timer, also moves on to the next scene.
 */
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
public class XMLMenu : MonoBehaviour
{
    [SerializeField] private string _link = "https://promo.example/Apps.xml";
    [SerializeField] private GameObject _promoButton;
    [SerializeField] private Transform _parent;
    [SerializeField] private GameObject _menuadd;
    [SerializeField] private GameObject _closemenuadbutton;

    /// <summary>
    /// Hides the menu ad and loads the next scene; Invoke also runs it when the icon flag is off or
    /// the icon download fails.
    /// </summary>
    public void closemenuad()
    {
        _menuadd.SetActive(false);

        AdManager.Instance.Callnextscene();
    }
    /// <summary>
    /// Shows the close button five seconds after the menu ad appears.
    /// </summary>
    IEnumerator CallClosebutton()
    {
        yield return new WaitForSeconds(5);
        _closemenuadbutton.SetActive(true);
    }


    IEnumerator Start()
    {
        // The request is disposed when Start finishes, after its text has been processed.
        using var request = UnityWebRequest.Get(_link);

        yield return request.SendWebRequest();

        // A connection failure or an HTTP error status skips the promo menu entirely.
        if (request.isNetworkError || request.isHttpError)
        {
            print("error");

            AdManager.Instance.Callnextscene();
        }
        else
        {
            // Yielding the nested enumerator runs ProcessXML to completion inside this coroutine
            // before the next line.
            yield return ProcessXML(request.downloadHandler.text);
            print("Loading Menu Ad");

        }
    }

    IEnumerator ProcessXML(string text)
    {
        var doc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the feed are not fetched.
        doc.XmlResolver = null;
        doc.Load(new StringReader(text));

        // Every app element under an apps element is processed in turn. Each one overwrites the
        // AdManager settings and the three mini-ad buttons, so the last node's values are the ones
        // kept.
        var nodes = doc.SelectNodes("//apps/app");

        foreach (XmlNode node in nodes)
        {
            // Children are taken by position, not by name. Each app must list link, icon link,
            // icon flag, rate level, rate text, ads flag, mini-ad flag, then three link/image
            // pairs, in that order.
            var link = node.FirstChild;
            var iconLink = link.NextSibling;
            var iconUse = iconLink.NextSibling;
            var Ratelvl = iconUse.NextSibling;
            var RateText = Ratelvl.NextSibling;
            var isadsopen = RateText.NextSibling;
            var isminiadopen = isadsopen.NextSibling;
            var mglink1 = isminiadopen.NextSibling;
            var mgimage1 = mglink1.NextSibling;
            var mglink2 = mgimage1.NextSibling;
            var mgimage2 = mglink2.NextSibling;
            var mglink3 = mgimage2.NextSibling;
            var mgimage3 = mglink3.NextSibling;

            AdManager.Instance.Adsinpagesnum = isadsopen.InnerText;
            AdManager.Instance.miniadnum = isminiadopen.InnerText;

            // A rate level that is not numeric makes TryParse write 0 into Ratelvlnum.
            int.TryParse(Ratelvl.InnerText, out AdManager.Instance.Ratelvlnum);
            AdManager.Instance.Ratetext = RateText.InnerText;

            //icon
            Sprite sprite = null;
            Sprite mgsprite1 = null;
            Sprite mgsprite2 = null;
            Sprite mgsprite3 = null;

            // Only an icon flag of "1" shows the menu ad; any other value schedules closemenuad in
            // 5 s instead.
            if (iconUse.InnerText == "1")
            {
                using (var request = UnityWebRequestTexture.GetTexture(iconLink.InnerText))
                {
                    yield return request.SendWebRequest();

                    if (request.isNetworkError || request.isHttpError)
                    {
                        print("error");
                        // A failed icon download also schedules closemenuad in 5 s, and sprite
                        // stays null for the button set up below.
                        Invoke("closemenuad", 5);
                    }
                    else
                    {
                        var tex = request.downloadHandler as DownloadHandlerTexture;

                        // Uses the whole texture, with a centred pivot and 100 pixels per unit.
                        sprite = Sprite.Create(tex.texture, new Rect(0, 0, tex.texture.width, tex.texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                        

                    }
                }
                // The close button appears only after five seconds, while the menu ad and its
                // promo button show at once.
                StartCoroutine(CallClosebutton());
                _menuadd.SetActive(true);
                Instantiate(_promoButton, _parent)
            .GetComponent<PromoApp>().Setup(sprite, link.InnerText);
            }
            else
            {

                Invoke("closemenuad", 5);
            }
            // The three mini-ad images are fetched one after another; a failed download leaves
            // that sprite null.
            using (var request = UnityWebRequestTexture.GetTexture(mgimage1.InnerText))
            {
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    print("isNetworkError");
                                   

                }
                else
                {
                    
                    var texmg = request.downloadHandler as DownloadHandlerTexture;
                    mgsprite1 = Sprite.Create(texmg.texture, new Rect(0, 0, texmg.texture.width, texmg.texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                    

                }
                   
            }
            using (var request = UnityWebRequestTexture.GetTexture(mgimage2.InnerText))
            {
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    print("isNetworkError");
                    

                }
                else
                {

                    var texmg = request.downloadHandler as DownloadHandlerTexture;
                    mgsprite2 = Sprite.Create(texmg.texture, new Rect(0, 0, texmg.texture.width, texmg.texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                    

                }

            }
            using (var request = UnityWebRequestTexture.GetTexture(mgimage3.InnerText))
            {
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    print("isNetworkError");

                }
                else
                {

                    var texmg = request.downloadHandler as DownloadHandlerTexture;
                    mgsprite3 = Sprite.Create(texmg.texture, new Rect(0, 0, texmg.texture.width, texmg.texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                    

                }

            }
            // Each mini-ad button is set up with its link whether or not its image loaded.
            AdManager.Instance.MiniadButton1.GetComponent<PromoApp>().Setup(mgsprite1, mglink1.InnerText);
            AdManager.Instance.MiniadButton2.GetComponent<PromoApp>().Setup(mgsprite2, mglink2.InnerText);
            AdManager.Instance.MiniadButton3.GetComponent<PromoApp>().Setup(mgsprite3, mglink3.InnerText);
            sprite = null;
            mgsprite1 = null;
            mgsprite2 = null;
            mgsprite3 = null;

        }
    }
}
